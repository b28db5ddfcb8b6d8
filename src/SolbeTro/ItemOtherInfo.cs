/*
 * Applies the fifth field of a level-layout record (RunSceneElementInfo.otherInfo) to the item
 * just spawned from it, before the item's Init. The field carries the points of a PathProp's path,
 * local to the prop, as x*y*z vectors separated by ';': the first is where the path starts, the
 * last where it ends, and all of them are the path. Items of other kinds take nothing from it.
 * Example: "0*0*0;4*3*0;8*0*0" starts the path at the prop, rises to (4,3,0) and ends at (8,0,0).
 */
using UnityEngine;
using System.Globalization;

namespace SolbeTro
{
    public class ItemOtherInfo : Singleton<ItemOtherInfo>
    {
        public void SetOtherInfoOfTrans(Transform trans, string otherInfo)
        {
            // Asked as ItemBase, the item's kind is looked up as the spawner itself looks it up.
            PathProp pathProp = trans.GetComponent<ItemBase>() as PathProp;
            if (pathProp == null)
            {
                return;
            }

            string[] pointStrs = otherInfo.Split(';');
            Vector3[] points = new Vector3[pointStrs.Length];
            for (int i = 0; i < pointStrs.Length; i++)
            {
                string[] xyz = pointStrs[i].Split('*');
                points[i] = new Vector3(float.Parse(xyz[0], CultureInfo.InvariantCulture), float.Parse(xyz[1], CultureInfo.InvariantCulture), float.Parse(xyz[2], CultureInfo.InvariantCulture));
            }
            pathProp.hangPath = points;
            pathProp.startPos = points[0];
            pathProp.endPos = points[points.Length - 1];
        }
    }
}
