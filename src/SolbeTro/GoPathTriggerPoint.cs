/*
 * The start point of a PathProp (its child StartPathTriggerPoint). InitPathPoints gathers the
 * path from the PathProp: its hangPath points, local to the prop. When the role enters, it is
 * sent along the path in world space over time seconds, flying on a FlyPathProp, hanging from
 * the balloon on a HangPathProp and sliding on any other. Once the path time has run (paused
 * with the game, as the role's path tween is) the role leaves the path and the prop goes back to
 * the pool.
 */
using System.Collections;
using UnityEngine;

namespace SolbeTro
{
    public class GoPathTriggerPoint : RoadTriggerPointBase
    {
        public float time;

        private PathProp pathProp;
        private Vector3[] localPoints;
        private GoPathAnimationType animType;

        public void InitPathPoints()
        {
            pathProp = GetComponentInParent<PathProp>();
            localPoints = pathProp.hangPath;

            if (pathProp is FlyPathProp)
            {
                animType = GoPathAnimationType.FlyProp;
            }
            else if (pathProp is HangPathProp)
            {
                animType = GoPathAnimationType.HangProp;
            }
            else
            {
                animType = GoPathAnimationType.Slide;
            }
        }

        public override void TriggerPointEnter(CharacterController character)
        {
            RoleController role = RoleController.Instance;
            if (role.isGoingPath)
            {
                return;
            }

            Vector3[] pathPoints = new Vector3[localPoints.Length];
            for (int i = 0; i < localPoints.Length; i++)
            {
                pathPoints[i] = pathProp.transform.TransformPoint(localPoints[i]);
            }
            role.GoPath(pathPoints, time, Vector3.zero, animType);

            // The end is timed on the role, which outlives this prop if it is recycled first.
            if (role.isGoingPath)
            {
                role.StartCoroutine(EndPathIE(role, pathProp));
            }
        }

        IEnumerator EndPathIE(RoleController role, PathProp prop)
        {
            float curTime = 0;
            while (curTime < time)
            {
                yield return new WaitForFixedUpdate();
                if (!MonoSingletonBase<GameInfo>.Instance.IsPause)
                {
                    curTime += Time.fixedDeltaTime;
                }
            }
            role.StopGoPath();
            prop.Reset();
        }
    }
}
