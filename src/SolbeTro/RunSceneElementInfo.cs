/*
 * Holds one placed scene element as parsed from group data, plus static helpers that parse a
 * group's text into these records, copy a record list and sort records by positionX.
 * ExplainContentStr feeds the section caches, CloneItemList gives each group its own copies, and
 * QuickSort puts the lists in the ascending order the spawner relies on.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;


//定义元素的详细参数。
namespace SolbeTro
{
    /// <summary>
    /// One element of a group. pos, rotate and scale are local to parent, the group object the
    /// element is spawned under, and positionX is the absolute X used for sorting and distance
    /// checks.
    /// </summary>
    public class RunSceneElementInfo
    {
        public string prefabName; //链接cvs中的pool标识符

        public Vector3 pos;
        public Quaternion rotate;
        public Vector3 scale;

        /// <summary>
        /// Free-form text handed to ItemOtherInfo when an item is spawned; it is empty when the
        /// data has no fifth field.
        /// </summary>
        public string otherInfo;

        public float positionX;//用于排序
        public Transform parent;
        /// <summary>
        /// Set to the record's list position when its road piece is spawned, so the spawner can
        /// tell the first road of a section from the last.
        /// </summary>
        public int index;
    }


    public class RunScenEelementInfoMgr
    {


        /// <summary>
        /// Builds new record objects field by field, so edits to the copies never reach the source
        /// list. parent is shared by reference, since Transform is a reference type, and index is
        /// not copied.
        /// </summary>
        public static List<RunSceneElementInfo> CloneItemList(List<RunSceneElementInfo> list)
        {
            List<RunSceneElementInfo> newInfo = new List<RunSceneElementInfo>();
            for (int i = 0; i < list.Count; i++)
            {
                RunSceneElementInfo original = new RunSceneElementInfo();
                original.prefabName = list[i].prefabName;
                original.pos = list[i].pos;
                original.rotate = list[i].rotate;
                original.scale = list[i].scale;
                original.otherInfo = list[i].otherInfo;
                original.positionX = list[i].positionX;
                original.parent = list[i].parent;
                newInfo.Add(original);
            }
            return newInfo;

        }
        /// <summary>
        /// Parses text of the form prefab^x*y*z^qx*qy*qz*qw^sx*sy*sz^other, with records separated
        /// by '|'. Rotation and scale may be empty or written in identity form, and a missing scale
        /// or other field gives scale one and an empty otherInfo. Each record needs at least three
        /// fields, or indexing throws. Example: "Coin^1*2*3^" yields prefab Coin at (1,2,3) with
        /// identity rotation and scale (1,1,1).
        /// </summary>
        public static List<RunSceneElementInfo> ExplainContentStr(string strContent)
        {
            List<RunSceneElementInfo> itemInfoList = new List<RunSceneElementInfo>();

            string[] itemInfoArr = strContent.Split('|');

            for (int i = 0; i < itemInfoArr.Length; i++)
            {
                string[] items = itemInfoArr[i].Split('^');

                RunSceneElementInfo itemInfo = new RunSceneElementInfo();
                itemInfo.prefabName = items[0];//预设名称

                string[] posXYZStr = items[1].Split('*');
                Vector3 tempPos = new Vector3(float.Parse(posXYZStr[0], CultureInfo.InvariantCulture), float.Parse(posXYZStr[1], CultureInfo.InvariantCulture), float.Parse(posXYZStr[2], CultureInfo.InvariantCulture));
                itemInfo.pos = tempPos;

                Quaternion qua;
                if (items[2] == string.Empty || items[2] == "0.0* 0.0* 0.0* 1.0")
                {
                    qua = new Quaternion(0, 0, 0, 1);
                }
                else
                {
                    string[] quaternion = items[2].Split('*');
                    qua = new Quaternion(float.Parse(quaternion[0], CultureInfo.InvariantCulture), float.Parse(quaternion[1], CultureInfo.InvariantCulture), float.Parse(quaternion[2], CultureInfo.InvariantCulture), float.Parse(quaternion[3], CultureInfo.InvariantCulture));
                }
                itemInfo.rotate = qua;

                if (items.Length >= 4)
                {
                    Vector3 tempScale;
                    if (items[3] == string.Empty || items[3] == "1.0* 1.0* 1.0")
                    {
                        tempScale = new Vector3(1, 1, 1);
                    }
                    else
                    {
                        string[] scale = items[3].Split('*');
                        tempScale = new Vector3(float.Parse(scale[0], CultureInfo.InvariantCulture), float.Parse(scale[1], CultureInfo.InvariantCulture), float.Parse(scale[2], CultureInfo.InvariantCulture));
                    }
                    itemInfo.scale = tempScale;
                }
                else
                {
                    itemInfo.scale = new Vector3(1, 1, 1);
                }
              
                if (items.Length >= 5)
                {
                    itemInfo.otherInfo = items[4];
                }
                else
                {
                    itemInfo.otherInfo = string.Empty;
                }
                // positionX and parent are filled in later by ElementGroupMgr, once the group
                // origin is known.
                itemInfo.positionX = 0;
                itemInfo.parent = null;

                itemInfoList.Add(itemInfo);
            }
            return itemInfoList;
        }



        /// <summary>
        /// Sorts the range left..right in place by ascending positionX; pass 0 and Count-1 to sort
        /// a whole list. An empty list gives right -1, so nothing happens. Equal values do not keep
        /// their order.
        /// </summary>
        public static void QuickSort(List<RunSceneElementInfo> unsort, int left, int right)
        {
            if (left < right)
            {
                int mid = Partition(unsort, left, right);
                QuickSort(unsort, left, mid - 1);
                QuickSort(unsort, mid + 1, right);
            }
        }
        /// <summary>
        /// Takes the first record as the pivot and fills holes from alternate ends. A value from
        /// the right that is smaller than the pivot moves into the left hole, a value from the left
        /// that is larger moves into the right hole, and the pivot lands where the ends meet.
        /// Example with X [5,8,2]: 2 moves to slot 0, 8 to slot 2 and the pivot 5 to slot 1, giving
        /// [2,5,8] and returning 1.
        /// </summary>
        private static int Partition(List<RunSceneElementInfo> oriList, int begin, int end)
        {
            RunSceneElementInfo tempInfo = oriList[begin];
            float pivot = oriList[begin].positionX;
            while (begin < end)
            {
                while (begin < end && pivot <= oriList[end].positionX) end--;
                oriList[begin] = oriList[end];
                while (begin < end && pivot >= oriList[begin].positionX) begin++;
                oriList[end] = oriList[begin];
            }
            oriList[begin] = tempInfo;
            return begin;
        }
    }
}
