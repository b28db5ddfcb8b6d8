/*
 * A road piece spawned from the "RoadPool" pool. Init runs on every spawn and reads the ObjSign
 * markers placed in the piece: of the two StartOrEndPostion markers the one further back along X
 * is where the piece starts and the other where it ends, and every RoadSafeRebornPoint marker is a
 * spot where the role can be set down safely after falling. The spawner hands these points on to
 * the Section. flyDownPointList has no marker of its own and stays empty.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SolbeTro
{
    public class RoadBase : MonoBehaviour
    {
        public Transform startPointTransform;
        public Transform endPointTransform;
        public List<Transform> roadSafeRebornPointList = new List<Transform>();
        public List<Transform> flyDownPointList = new List<Transform>();

        public void Init()
        {
            roadSafeRebornPointList.Clear();
            flyDownPointList.Clear();
            startPointTransform = null;
            endPointTransform = null;

            ObjSign[] signs = GetComponentsInChildren<ObjSign>(true);
            for (int i = 0; i < signs.Length; i++)
            {
                Transform point = signs[i].transform;
                if (signs[i].Type == ObjSign.SignType.RoadSafeRebornPoint)
                {
                    roadSafeRebornPointList.Add(point);
                }
                else if (startPointTransform == null)
                {
                    startPointTransform = point;
                }
                else if (point.position.x < startPointTransform.position.x)
                {
                    endPointTransform = startPointTransform;
                    startPointTransform = point;
                }
                else
                {
                    endPointTransform = point;
                }
            }
        }
    }
}
