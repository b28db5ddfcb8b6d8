/*
 * Stands in for DOTween's tween types: Tween (timing, delay, loops, ease, callbacks), Tweener,
 * Sequence and TweenParams. A tween waits out its delay, captures its start value when it starts
 * (speed-based tweens then turn their speed into a duration), and then applies the eased value
 * every step. It fires OnStart once, OnUpdate each step, OnStepComplete at each loop end, and
 * OnComplete at the end. A tween whose target is a destroyed engine object is killed,
 * and so is one whose step throws, with a warning. A Sequence steps the children that run at its
 * current time, and each of its loops plays them again from their start values. As documented for
 * DOTween, children can only be added before the Sequence starts; later additions do nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        public float timeScale = 1f;

        internal object id;
        internal object target;
        internal float delay;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.OutQuad;
        internal AnimationCurve easeCurve;
        internal bool speedBased;
        internal bool fixedUpdate;
        internal bool isSequenced;
        internal bool playing = true;
        internal bool started;
        internal bool startupDone;
        internal bool complete;
        internal bool killed;
        internal float elapsedDelay;
        internal float elapsed;
        internal int completedLoops;
        internal TweenCallback onStart, onUpdate, onStepComplete, onComplete;

        /// <summary>Captures start values.</summary>
        internal virtual void Startup()
        {
        }

        /// <summary>Runs Startup once, before the tween's first step or when asked.</summary>
        internal void EnsureStartup()
        {
            if (!startupDone)
            {
                startupDone = true;
                Startup();
            }
        }

        /// <summary>Applies the state at time pos (0..duration) of loop number loop.</summary>
        internal abstract void ApplyAt(float pos, int loop);

        /// <summary>Delay plus all loops, as a Sequence lays its children out.</summary>
        internal float FullDuration
        {
            get { return delay + duration * Math.Max(loops, 1); }
        }

        internal void Advance(float deltaTime)
        {
            if (killed || !playing)
            {
                return;
            }
            if (target is UnityEngine.Object && (UnityEngine.Object)target == null)
            {
                Kill(false);
                return;
            }
            float dt = deltaTime * timeScale;
            if (elapsedDelay < delay)
            {
                elapsedDelay += dt;
                if (elapsedDelay < delay)
                {
                    return;
                }
                dt = elapsedDelay - delay;
                elapsedDelay = delay;
            }
            try
            {
                Goto(elapsed + dt);
            }
            catch (Exception e)
            {
                Debug.LogWarning("DOTween: a tween was killed because its step failed: " + e);
                Kill(false);
            }
        }

        /// <summary>Moves to time e after the delay, firing the callbacks passed on the way.</summary>
        internal void Goto(float e)
        {
            EnsureStartup();
            if (!started)
            {
                started = true;
                if (onStart != null) onStart();
            }
            bool done = false;
            int loop;
            float pos;
            if (duration <= 0f)
            {
                loop = Math.Max(loops, 1) - 1;
                pos = 0f;
                done = true;
            }
            else
            {
                loop = (int)(e / duration);
                pos = e - loop * duration;
                if (loops >= 0 && loop >= loops)
                {
                    loop = loops - 1;
                    pos = duration;
                    done = true;
                }
            }
            while (completedLoops < loop)
            {
                ApplyAt(duration, completedLoops);
                completedLoops++;
                if (onStepComplete != null) onStepComplete();
            }
            elapsed = e;
            ApplyAt(pos, loop);
            if (onUpdate != null) onUpdate();
            if (done && !complete)
            {
                complete = true;
                if (onStepComplete != null) onStepComplete();
                if (onComplete != null) onComplete();
                if (!isSequenced)
                {
                    Kill(false);
                }
            }
        }

        /// <summary>Eased progress 0..1 at pos of a loop (reversed on odd Yoyo loops).</summary>
        internal float Progress(float pos, int loop)
        {
            float p = duration <= 0f ? 1f : Math.Max(0f, Math.Min(1f, pos / duration));
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                p = 1f - p;
            }
            return Evaluate(ease, easeCurve, p);
        }

        internal void Complete()
        {
            if (killed || complete)
            {
                return;
            }
            if (loops < 0)
            {
                loops = completedLoops + 1;
            }
            elapsedDelay = delay;
            Goto(duration * loops);
        }

        /// <summary>Goes back to the start values, before the delay, and pauses there.</summary>
        internal void Rewind()
        {
            if (startupDone)
            {
                ApplyAt(0f, 0);
            }
            elapsed = elapsedDelay = 0f;
            completedLoops = 0;
            complete = false;
            playing = false;
        }

        internal void Kill(bool andComplete)
        {
            if (killed)
            {
                return;
            }
            if (andComplete)
            {
                Complete();
            }
            if (killed)
            {
                return;
            }
            killed = true;
            playing = false;
        }

        /// <summary>The DOTween ease families: In, Out and InOut forms of one curve each.</summary>
        internal static float Evaluate(Ease ease, AnimationCurve curve, float t)
        {
            if (ease == Ease.INTERNAL_Custom)
            {
                return curve != null ? curve.Evaluate(t) : t;
            }
            if (ease < Ease.InSine || ease > Ease.InOutBack)
            {
                return t;
            }
            int family = (ease - Ease.InSine) / 3;
            switch ((ease - Ease.InSine) % 3)
            {
                case 0: return EaseIn(family, t);
                case 1: return 1f - EaseIn(family, 1f - t);
                default: return t < 0.5f ? EaseIn(family, 2f * t) / 2f : 1f - EaseIn(family, 2f - 2f * t) / 2f;
            }
        }

        private static float EaseIn(int family, float t)
        {
            switch (family)
            {
                case 0: return 1f - (float)Math.Cos(t * Math.PI / 2);
                case 5: return t <= 0f ? 0f : (float)Math.Pow(2, 10 * t - 10);
                case 6: return 1f - (float)Math.Sqrt(Math.Max(0f, 1f - t * t));
                case 7: return 2.70158f * t * t * t - 1.70158f * t * t;
                default: return (float)Math.Pow(t, family + 1);
            }
        }

        internal static Vector3 Lerp(Vector3 a, Vector3 b, float p)
        {
            return new Vector3(a.x + (b.x - a.x) * p, a.y + (b.y - a.y) * p, a.z + (b.z - a.z) * p);
        }
    }

    public abstract class Tweener : Tween
    {
        internal Tweener()
        {
            DOTween.Add(this);
        }
    }

    public sealed class Sequence : Tween
    {
        private readonly List<KeyValuePair<float, Tween>> children = new List<KeyValuePair<float, Tween>>();
        private float lastAppendAt;
        private int appliedLoop;

        internal Sequence()
        {
            ease = Ease.Linear;
            DOTween.Add(this);
        }

        internal Sequence Insert(float at, Tween t, bool isAppend)
        {
            if (started || isSequenced || t == null || t.isSequenced)
            {
                return this;
            }
            DOTween.tweens.Remove(t);
            t.isSequenced = true;
            children.Add(new KeyValuePair<float, Tween>(at, t));
            if (isAppend)
            {
                lastAppendAt = at;
            }
            duration = Math.Max(duration, at + t.FullDuration);
            return this;
        }

        internal Sequence Append(Tween t)
        {
            return Insert(duration, t, true);
        }

        internal Sequence Join(Tween t)
        {
            return Insert(lastAppendAt, t, false);
        }

        internal Sequence AppendInterval(float interval)
        {
            if (!started && !isSequenced)
            {
                duration += interval;
            }
            return this;
        }

        internal override void ApplyAt(float pos, int loop)
        {
            if (loop != appliedLoop)
            {
                appliedLoop = loop;
                foreach (var c in children)
                {
                    c.Value.complete = false;
                    c.Value.completedLoops = 0;
                }
            }
            // Only the children running at this time are stepped; finished ones keep their end state.
            float t = Progress(pos, loop) * duration;
            foreach (var c in children)
            {
                Tween child = c.Value;
                float local = t - c.Key - child.delay;
                if (!child.killed && !child.complete && local >= 0f)
                {
                    child.Goto(local);
                }
            }
        }
    }

    /* What AppendCallback puts in a Sequence: no value, only its callback at its place in time. */
    internal sealed class CallbackTween : Tween
    {
        internal CallbackTween(TweenCallback callback)
        {
            onComplete = callback;
        }

        internal override void ApplyAt(float pos, int loop)
        {
        }
    }

    public class TweenParams
    {
        internal bool speedBased;
        internal Ease ease = Ease.OutQuad;
        internal AnimationCurve easeCurve;
        internal TweenCallback onComplete;
        internal TweenCallback<int> onWaypointChange;

        public TweenParams SetSpeedBased(bool isSpeedBased = true)
        {
            speedBased = isSpeedBased;
            return this;
        }

        public TweenParams SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        public TweenParams SetEase(AnimationCurve animCurve)
        {
            ease = Ease.INTERNAL_Custom;
            easeCurve = animCurve;
            return this;
        }

        public TweenParams OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        public TweenParams OnWaypointChange(TweenCallback<int> action)
        {
            onWaypointChange = action;
            return this;
        }
    }
}
