/*
 * A camera path for the start-of-run fly-through (the child Path<roleId> of CameraMgr). Its
 * children, in order, are the waypoints, and events holds a UnityEvent per waypoint that CameraMgr
 * fires as the camera reaches it. GetPathPoints gives the waypoint positions, local to the path
 * when local is set and in world space otherwise.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace SolbeTro
{
    public class CameraPaths : MonoBehaviour
    {
        public List<UnityEvent> events = new List<UnityEvent>();

        public Vector3[] GetPathPoints(bool local)
        {
            Vector3[] points = new Vector3[transform.childCount];
            for (int i = 0; i < points.Length; i++)
            {
                Transform waypoint = transform.GetChild(i);
                points[i] = local ? waypoint.localPosition : waypoint.position;
            }
            return points;
        }
    }
}
