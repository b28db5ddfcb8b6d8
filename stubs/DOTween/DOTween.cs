/*
 * Stands in for DOTween (DG.Tweening): the static entry point, its enums and callbacks, and the
 * hidden driver. The first tween created makes a DontDestroyOnLoad GameObject "[DOTween]" whose
 * component advances every live tween by Time.deltaTime in Update (UpdateType.Fixed tweens by
 * Time.fixedDeltaTime in FixedUpdate), scaled by the tween's own timeScale.
 * Kill/Pause/Play by id or target act on the tweens that are not nested in a Sequence.
 */
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);

    /// <summary>
    /// This stub lacks DOTween's Elastic, Bounce and Flash eases, so code that names them does not
    /// compile against it.
    /// </summary>
    public enum Ease
    {
        Unset, Linear,
        InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc, InBack, OutBack, InOutBack,
        INTERNAL_Custom
    }

    public enum LoopType { Restart, Yoyo, Incremental }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Ignore, Full3D, TopDown2D, Sideways2D }
    public enum UpdateType { Normal, Late, Fixed, Manual }

    [Flags]
    public enum AxisConstraint { None = 0, X = 2, Y = 4, Z = 8, W = 16 }

    public static class DOTween
    {
        /// <summary>Root tweens (not nested in a Sequence) that are alive.</summary>
        internal static readonly List<Tween> tweens = new List<Tween>();
        private static DOTweenComponent driver;

        internal static void Add(Tween t)
        {
            if (driver == null)
            {
                GameObject go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                driver = go.AddComponent<DOTweenComponent>();
            }
            tweens.Add(t);
        }

        internal static void Update(float deltaTime, bool fixedStep)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.killed && t.fixedUpdate == fixedStep)
                {
                    t.Advance(deltaTime);
                }
            }
            tweens.RemoveAll(t => t.killed);
        }

        public static TweenerCore<float> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new TweenerCore<float>(getter, setter, endValue, duration,
                (a, b, p) => a + (b - a) * p, (a, b) => Math.Abs(b - a));
        }

        public static TweenerCore<int> To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return new TweenerCore<int>(getter, setter, endValue, duration,
                (a, b, p) => (int)Math.Round(a + (b - a) * p), (a, b) => Math.Abs(b - a));
        }

        public static TweenerCore<Vector2> To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return new TweenerCore<Vector2>(getter, setter, endValue, duration,
                (a, b, p) => new Vector2(a.x + (b.x - a.x) * p, a.y + (b.y - a.y) * p),
                (a, b) => (float)Math.Sqrt((b.x - a.x) * (b.x - a.x) + (b.y - a.y) * (b.y - a.y)));
        }

        public static TweenerCore<Vector3> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return new TweenerCore<Vector3>(getter, setter, endValue, duration, Tween.Lerp, (a, b) => (b - a).magnitude);
        }

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        /// <summary>Kills the root tweens with this id or target; returns how many.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            int n = 0;
            foreach (Tween t in Matching(targetOrId))
            {
                t.Kill(complete);
                n++;
            }
            return n;
        }

        public static int Pause(object targetOrId)
        {
            int n = 0;
            foreach (Tween t in Matching(targetOrId))
            {
                if (t.playing)
                {
                    t.playing = false;
                    n++;
                }
            }
            return n;
        }

        public static int Rewind(object targetOrId)
        {
            int n = 0;
            foreach (Tween t in Matching(targetOrId))
            {
                t.Rewind();
                n++;
            }
            return n;
        }

        public static int Play(object targetOrId)
        {
            int n = 0;
            foreach (Tween t in Matching(targetOrId))
            {
                if (!t.playing && !t.complete)
                {
                    t.playing = true;
                    n++;
                }
            }
            return n;
        }

        private static List<Tween> Matching(object targetOrId)
        {
            return tweens.FindAll(t => !t.killed && targetOrId != null
                && (ReferenceEquals(t, targetOrId) || ReferenceEquals(t.target, targetOrId) || (t.id != null && t.id.Equals(targetOrId))));
        }
    }

    /// <summary>The hidden driver: advances the tweens with the player loop's time.</summary>
    public class DOTweenComponent : MonoBehaviour
    {
        /// <summary>
        /// There is no LateUpdate here. Tweens set to UpdateType.Late advance in Update, unlike
        /// DOTween, which runs them in LateUpdate. UpdateType.Manual tweens also advance every
        /// frame, where DOTween leaves them for DOTween.ManualUpdate, which this stub does not
        /// have.
        /// </summary>
        void Update()
        {
            DOTween.Update(Time.deltaTime, false);
        }

        void FixedUpdate()
        {
            DOTween.Update(Time.fixedDeltaTime, true);
        }
    }
}
