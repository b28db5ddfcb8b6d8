/*
 * Stands in for DOTween's DG.Tweening.Core: the getter/setter delegates, TweenerCore<T> (a tween of
 * one value from its value at start to an end value) and the path tweener behind DOPath and
 * DOLocalPath. A path starts at the target's position when the tween starts and runs through the
 * waypoints as straight segments at constant speed. Its waypoint index (0 is the start point) is
 * reported through OnWaypointChange when it changes.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public class TweenerCore<T> : Tweener
    {
        internal readonly DOGetter<T> getter;
        internal readonly DOSetter<T> setter;
        internal readonly T endValue;
        internal T startValue;
        private readonly Func<T, T, float, T> lerp;
        private readonly Func<T, T, float> distance;

        internal TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration,
            Func<T, T, float, T> lerp, Func<T, T, float> distance)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.lerp = lerp;
            this.distance = distance;
        }

        internal override void Startup()
        {
            startValue = getter();
            if (speedBased && distance != null)
            {
                // The duration given to a speed-based tween is its speed in units per second.
                duration = duration > 0f ? distance(startValue, endValue) / duration : 0f;
            }
        }

        internal override void ApplyAt(float pos, int loop)
        {
            setter(lerp(startValue, endValue, Progress(pos, loop)));
        }
    }

    internal sealed class PathTweener : TweenerCore<Vector3>
    {
        private readonly Vector3[] waypoints;
        internal bool closePath;
        internal AxisConstraint lockPosition;
        internal TweenCallback<int> onWaypointChange;
        private readonly List<Vector3> points = new List<Vector3>();
        private readonly List<float> lengths = new List<float>();
        private int waypoint = -1;

        internal PathTweener(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3[] waypoints, float duration)
            : base(getter, setter, waypoints.Length > 0 ? waypoints[waypoints.Length - 1] : Vector3.zero, duration, null, null)
        {
            this.waypoints = waypoints;
        }

        private float Total
        {
            get { return lengths[lengths.Count - 1]; }
        }

        internal override void Startup()
        {
            startValue = getter();
            points.Add(startValue);
            points.AddRange(waypoints);
            if (closePath)
            {
                points.Add(startValue);
            }
            lengths.Add(0f);
            for (int i = 1; i < points.Count; i++)
            {
                lengths.Add(lengths[i - 1] + (points[i] - points[i - 1]).magnitude);
            }
            if (speedBased)
            {
                duration = duration > 0f ? Total / duration : 0f;
            }
        }

        internal override void ApplyAt(float pos, int loop)
        {
            float d = Progress(pos, loop) * Total;
            int i = 0;
            while (i < points.Count - 2 && lengths[i + 1] <= d)
            {
                i++;
            }
            float seg = lengths[i + 1 < lengths.Count ? i + 1 : i] - lengths[i];
            Vector3 v = i + 1 < points.Count ? Lerp(points[i], points[i + 1], seg > 0f ? (d - lengths[i]) / seg : 1f) : points[i];
            Vector3 now = getter();
            if ((lockPosition & AxisConstraint.X) != 0) v.x = now.x;
            if ((lockPosition & AxisConstraint.Y) != 0) v.y = now.y;
            if ((lockPosition & AxisConstraint.Z) != 0) v.z = now.z;
            setter(v);
            int reached = d >= Total ? points.Count - 1 : i;
            if (reached != waypoint)
            {
                waypoint = reached;
                if (onWaypointChange != null) onWaypointChange(reached);
            }
        }

        /// <summary>Jumps to waypoint index (0 is the start point) and pauses unless andPlay.</summary>
        internal void GotoWaypoint(int index, bool andPlay)
        {
            EnsureStartup();
            index = Mathf.Clamp(index, 0, points.Count - 1);
            elapsedDelay = delay;
            Goto(Total > 0f ? duration * lengths[index] / Total : 0f);
            playing = andPlay && !killed;
        }
    }
}
