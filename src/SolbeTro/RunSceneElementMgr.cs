/*
 * Streams a section's pieces into the scene as the player runs. Every eleventh physics step it
 * spawns records whose X has come within range ahead of the player and despawns pieces left far
 * enough behind. It reads the sorted record lists of the ElementGroupMgr that created it and walks
 * them with create and recycle indices, so each record spawns once. Spawned road pieces also add
 * their respawn and fly-down points to the Section, and the first and last road pieces place the
 * section's entry and exit colliders.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace SolbeTro
{
    public class RunSceneElementMgr : MonoBehaviour
    {
        public bool isMonsterSpace;
        RoadBase roadTemp;
        ElementGroupMgr roadMgr;
        ElementGroupMgr itemMgr;
        Section section;
        public List<Transform> roadList = new List<Transform>();
        public List<Transform> itemList = new List<Transform>();
        private Queue<RunSceneElementInfo> itemQueue = new Queue<RunSceneElementInfo>();
        private Queue<RunSceneElementInfo> roadQueue = new Queue<RunSceneElementInfo>();

        private Queue<Transform> RecycleItemQueue = new Queue<Transform>();
        private Queue<Transform> RecycleRoadQueue = new Queue<Transform>();
        public PathologicalGames.SpawnPool itemPool;
        public PathologicalGames.SpawnPool roadPool;
        public int roadCreateIndex = 0;
        public int roadRecycleIndex = 0;
        public int itemCreateIndex = 0;
        public int itemRecycleIndex = 0;
        private int check;
        /// <summary>
        /// The counter runs from 0 to 10 and then wraps, so the create and recycle passes run on
        /// one FixedUpdate in eleven.
        /// </summary>
        private void FixedUpdate()
        {
            if (check == 0)
            {
                CreateElementByDistance();
                RecycleElementByDistance();
            }
            check++;
            if (check > 10) { check = 0; }
        }
        /// <summary>
        /// Looks up the two pools by name from PoolManager and resets all lists and indices. Both
        /// manager fields point to the same ElementGroupMgr.
        /// </summary>
        public RunSceneElementMgr Init(ElementGroupMgr elementGroupMgr, Section section)
        {
            itemPool = PathologicalGames.PoolManager.Pools["ItemsPool"];
            roadPool = PathologicalGames.PoolManager.Pools["RoadPool"];
            roadMgr = elementGroupMgr;
            itemMgr = elementGroupMgr;
            this.section = section;
            itemList.Clear();
            roadList.Clear();
            itemCreateIndex = 0;
            roadCreateIndex = 0;
            itemRecycleIndex = 0;
            roadRecycleIndex = 0;
            return this;
        }
        /// <summary>
        /// Item records spawn once their positionX is less than 20 units ahead of the player's X,
        /// and roads once they are less than 100 ahead. With the player at x 50, an item at 69
        /// spawns and one at 70 waits. Each loop starts at its create index and stops at the first
        /// record out of range, which needs ascending lists.
        /// </summary>
        public void CreateElementByDistance()
        {
            //创建道具
            float baseItemGroupDistance = 20;
            float ItemGroupCreateX = RoleController.Instance.transform.position.x;

            float ItemGroupLimitDistance = ItemGroupCreateX + baseItemGroupDistance;
            for (int i = itemCreateIndex; i < itemMgr.itemInfoList.Count; i++)
            {
                if (itemMgr.itemInfoList[i].positionX < ItemGroupLimitDistance)
                {
                    itemCreateIndex++;
                    RunSceneElementInfo tempInfo = itemMgr.itemInfoList[i];
                    Transform itemTrans = itemPool.Spawn(tempInfo.prefabName);
                    // The parent is set before the local values, so pos, rotate and scale apply
                    // inside the group object.
                    itemTrans.parent = tempInfo.parent;
                    itemTrans.localPosition = tempInfo.pos;
                    itemTrans.localRotation = tempInfo.rotate;
                    itemTrans.localScale = tempInfo.scale;
                    itemTrans.gameObject.SetActive(true);
                    ItemOtherInfo.Instance.SetOtherInfoOfTrans(itemTrans, tempInfo.otherInfo);
                    itemTrans.GetComponent<ItemBase>().Init();
                    itemList.Add(itemTrans);
                }
                else { break; }
            }

            //创建轨道以及金币，分数等道具
            float baseRoadGroupDistance = 100;
            float roadGroupCreateX = RoleController.Instance.transform.position.x;

            float roadGroupLimitDistance = roadGroupCreateX + baseRoadGroupDistance;
            for (int i = roadCreateIndex; i < roadMgr.roadInfoList.Count; i++)
            {
                if (roadMgr.roadInfoList[i].positionX < roadGroupLimitDistance)
                {
                    roadCreateIndex++;
                    RunSceneElementInfo tempInfo = roadMgr.roadInfoList[i];
                    Transform roadTrans = roadPool.Spawn(tempInfo.prefabName);
                    // The list position is kept so DealRaod can tell whether this is the section's
                    // first or last road.
                    tempInfo.index = i;
                    roadTemp = roadTrans.GetComponent<RoadBase>();
                    roadTrans.parent = tempInfo.parent;
                    roadTrans.localPosition = tempInfo.pos;
                    roadTrans.localRotation = tempInfo.rotate;

                    // Pickups that are children of the road piece are initialized on every spawn,
                    // before the road is added to roadList and initialized itself.
                    ItemBase[] items = roadTrans.GetComponentsInChildren<ItemBase>();
                    foreach (var item in items)
                    {
                        item.Init();
                    }
                    roadList.Add(roadTrans);
                    roadTemp.Init();

                    //初始化复活点和半灵位置
                    if (roadTemp.roadSafeRebornPointList.Count > 0)
                    {
                        // Points are appended as each road spawns, so the section lists grow in
                        // spawn order.
                        section.roadSafeRebornPointList.AddRange(roadTemp.roadSafeRebornPointList);
                    }
                    if (roadTemp.flyDownPointList.Count > 0)
                    {
                        section.flyDownPointList.AddRange(roadTemp.flyDownPointList);
                    }
                    DealRaod(tempInfo.index);
                }
                else { break; }
            }
        }
        /// <summary>
        /// An item whose world X is more than 20 behind the player is despawned if it is still
        /// active, unless it carries PathProp or CameraAdjustUtil. Roads use 100, or 200 when
        /// GameInfo.isEnlargeSpace is set: with the player at 300 and the larger setting, a road at
        /// 99 goes back to the pool and one at 100 stays.
        /// </summary>
        public void RecycleElementByDistance()
        {
            //回收道具
            float baseItemGroupDistance = 20;
            float itemGroupRecycleX = RoleController.Instance.transform.position.x;
            float ItemGroupLimitDistance = itemGroupRecycleX - baseItemGroupDistance;
            for (int i = itemRecycleIndex; i < itemList.Count; i++)
            {
                if (itemList[i].position.x < ItemGroupLimitDistance)
                {
                    itemRecycleIndex = i;
                    if (itemList[i].gameObject.activeInHierarchy)
                    {
                        if (itemList[i].GetComponent<PathProp>() == null && itemList[i].GetComponent<CameraAdjustUtil>() == null)
                            itemPool.Despawn(itemList[i]);
                    }
                }
            }

            //回收轨道以及金币，分数等道具
            float baseRoadGroupDistance = 100;
            if (MonoSingletonBase<GameInfo>.Instance.isEnlargeSpace)
            {
                baseRoadGroupDistance = 200;
            }
            float roadGroupRecycleX = RoleController.Instance.transform.position.x;
            float roadGroupLimitDistance = roadGroupRecycleX - baseRoadGroupDistance;

            // Because of the break, only the road at roadRecycleIndex is checked on each pass, so
            // at most one road returns to the pool every eleven physics steps.
            for (int i = roadRecycleIndex; i < roadList.Count; i++)
            {
                if (roadList[i].position.x < roadGroupLimitDistance)
                {
                    roadRecycleIndex++;
                    if (roadList[i].gameObject.activeInHierarchy)
                        roadPool.Despawn(roadList[i]);
                }
                break;
            }
        }


        /// <summary>
        /// Direct pool returns, used by ElementGroupMgr.RecycleGroup.
        /// </summary>
        public void RecycleRoadElement(Transform element)
        {
            roadPool.Despawn(element);
        }
        public void RecycleItemElement(Transform element)
        {
            itemPool.Despawn(element);
        }

        /// <summary>
        /// On the first road it finds the EnterCollider sibling of the start point, sizes it, moves
        /// it SectionColDistance forward along X from the start and registers it on the current
        /// section list. On the last road it does the same backwards from the end point with
        /// LeaveCollider, and a one-road section gets both. roadList[curIndex] is the road just
        /// spawned, because roads are added in record order to a list that Init empties.
        /// </summary>
        void DealRaod(int curIndex)
        {
            if (curIndex == 0)
            {
                section.startPosition = roadList[0].GetComponent<RoadBase>().startPointTransform;
                section.enterCollider = GetChildByName(section.startPosition.parent, "EnterCollider");
                section.enterCollider.GetComponent<BoxCollider>().size = new Vector3(0.4f, 25, 40);
                section.enterCollider.localPosition = section.startPosition.localPosition + new Vector3(section.Info.SectionColDistance, 0, 0);
                SectionMgr.Instance.CurSectionList.enterCollderList.Add(section.enterCollider);
            }
            if (curIndex == roadMgr.roadInfoList.Count - 1)
            {
                section.endPosition = roadList[curIndex].GetComponent<RoadBase>().endPointTransform;
                section.leaveCollider = GetChildByName(section.endPosition.parent, "LeaveCollider");
                section.leaveCollider.GetComponent<BoxCollider>().size = new Vector3(0.5f, 25, 40);
                section.leaveCollider.localPosition = section.endPosition.localPosition - new Vector3(section.Info.SectionColDistance, 0, 0);
                SectionMgr.Instance.CurSectionList.leaveColliderList.Add(section.leaveCollider);
            }
        }

        /// <summary>
        /// Adds this object's local X to every positionX, then sorts. Call it once per Generate
        /// batch, since each call adds the offset again: with local x 300, a record at 12 becomes
        /// 312.
        /// </summary>
        public void ReSortElement(List<RunSceneElementInfo> infoList)
        {
            Vector3 parentPos = this.transform.localPosition;
            int count = infoList.Count;
            for (int i = 0; i < count; i++)
            {
                infoList[i].positionX += parentPos.x;
            }
            RunScenEelementInfoMgr.QuickSort(infoList, 0, count - 1);
        }
        /// <summary>
        /// Searches direct children only and returns the first name match, or null if none matches.
        /// </summary>
        Transform GetChildByName(Transform trans, string name)
        {
            for (int i = 0; i < trans.childCount; i++)
            {
                if (trans.GetChild(i).name == name)
                {
                    return trans.GetChild(i);
                }
            }
            return null;
        }
    }
}
