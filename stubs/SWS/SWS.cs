/*
 * Stands in for Simple Waypoint System (SWS). PathManager holds a path's waypoints and
 * GetPathPoints gives their positions. splineMove moves its transform along its PathManager's path
 * through a DOTween path tween. It starts at the first waypoint and covers the path in `speed`
 * seconds (TimeValue.time) or at `speed` units per second (TimeValue.speed). It loops as loopType
 * says: none, loop or pingPong. lookAhead and lockRotation are kept, but the mover does not turn.
 */
using DG.Tweening;
using UnityEngine;

namespace SWS
{
    public class PathManager : MonoBehaviour
    {
        public Transform[] waypoints = new Transform[0];

        public Vector3[] GetPathPoints(bool local = false)
        {
            Vector3[] points = new Vector3[waypoints.Length];
            for (int i = 0; i < waypoints.Length; i++)
            {
                points[i] = local ? waypoints[i].localPosition : waypoints[i].position;
            }
            return points;
        }
    }

    public class splineMove : MonoBehaviour
    {
        public enum TimeValue { time, speed }
        public enum LoopType { none, loop, pingPong }

        public PathManager pathContainer;
        public bool onStart;
        public PathType pathType = PathType.CatmullRom;
        public PathMode pathMode = PathMode.Full3D;
        public TimeValue timeValue = TimeValue.speed;
        public float speed = 5f;
        public LoopType loopType = LoopType.none;
        public float lookAhead;
        public AxisConstraint lockRotation;
        public Tweener tween;

        void Start()
        {
            if (onStart)
            {
                StartMove();
            }
        }

        public void StartMove()
        {
            Stop();
            if (pathContainer == null)
            {
                return;
            }
            Vector3[] points = pathContainer.GetPathPoints();
            if (points.Length == 0)
            {
                return;
            }
            transform.position = points[0];
            tween = transform.DOPath(points, speed, pathType, pathMode).SetEase(Ease.Linear)
                .SetSpeedBased(timeValue == TimeValue.speed);
            if (loopType != LoopType.none)
            {
                tween.SetLoops(-1, loopType == LoopType.pingPong ? DG.Tweening.LoopType.Yoyo : DG.Tweening.LoopType.Restart);
            }
        }

        public void Stop()
        {
            if (tween != null)
            {
                tween.Kill();
                tween = null;
            }
        }

        void OnDestroy()
        {
            Stop();
        }
    }
}
