/*
 * Stands in for DOTween's extension classes, with the settings, controls and shortcuts the game
 * calls. Shortcut tweens take the component as their target, so DOKill/DOPause/DOPlay and
 * DOTween.Kill(target) reach them. The Blendable "By" shortcuts add only their own change per step,
 * so several can move one transform at once. The default ease is OutQuad, as in DOTween.
 * SetLookAt is kept but does not turn the target.
 */
using System;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetId<T>(this T t, object id) where T : Tween
        {
            t.id = id;
            return t;
        }

        public static T SetTarget<T>(this T t, object target) where T : Tween
        {
            t.target = target;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loopType = loopType;
            return t.SetLoops(loops);
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T SetSpeedBased<T>(this T t, bool isSpeedBased = true) where T : Tween
        {
            t.speedBased = isSpeedBased;
            return t;
        }

        public static T SetUpdate<T>(this T t, UpdateType updateType) where T : Tween
        {
            t.fixedUpdate = updateType == UpdateType.Fixed;
            return t;
        }

        /// <summary>
        /// This stub copies only speed-basing, ease, ease curve, OnComplete and OnWaypointChange
        /// from the params. DOTween's SetAs also copies id, target, loops, loop type, delay, update
        /// type and the other callbacks.
        /// </summary>
        public static T SetAs<T>(this T t, TweenParams p) where T : Tween
        {
            t.speedBased = p.speedBased;
            t.ease = p.ease;
            t.easeCurve = p.easeCurve;
            t.onComplete = p.onComplete;
            PathTweener path = t as PathTweener;
            if (path != null)
            {
                path.onWaypointChange = p.onWaypointChange;
            }
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onStart = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }

        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onStepComplete = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            return s.Append(t);
        }

        public static Sequence Join(this Sequence s, Tween t)
        {
            return s.Join(t);
        }

        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            // As in DOTween, a Join that follows joins the inserted tween.
            return s.Insert(atPosition, t, true);
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            return s.AppendInterval(interval);
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            return s.Append(new CallbackTween(callback));
        }

        /// <summary>
        /// lockRotation is ignored here. DOTween uses it to lock the axes along which a path tween
        /// is turned by SetLookAt.
        /// </summary>
        public static TweenerCore<Vector3> SetOptions(this TweenerCore<Vector3> t, bool closePath,
            AxisConstraint lockPosition = AxisConstraint.None, AxisConstraint lockRotation = AxisConstraint.None)
        {
            PathTweener path = t as PathTweener;
            if (path != null && !path.startupDone)
            {
                path.closePath = closePath;
                path.lockPosition = lockPosition;
            }
            return t;
        }

        public static TweenerCore<Vector3> SetLookAt(this TweenerCore<Vector3> t, float lookAhead)
        {
            return t;
        }
    }

    public static class TweenExtensions
    {
        public static void Complete(this Tween t)
        {
            t.Complete();
        }

        public static void Kill(this Tween t, bool complete = false)
        {
            t.Kill(complete);
        }

        public static void ForceInit(this Tween t)
        {
            if (!t.killed)
            {
                t.EnsureStartup();
            }
        }

        public static void GotoWaypoint(this Tween t, int waypointIndex, bool andPlay = false)
        {
            PathTweener path = t as PathTweener;
            if (path != null && !path.killed)
            {
                path.GotoWaypoint(waypointIndex, andPlay);
            }
        }
    }

    public static class ShortcutExtensions
    {
        internal static TweenerCore<float> Axis(object target, DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return DOTween.To(getter, setter, endValue, duration).SetTarget(target);
        }

        internal static TweenerCore<Vector3> Rotation(Transform target, bool local, Vector3 endValue, float duration, RotateMode mode)
        {
            // Fast turns each axis the short way; FastBeyond360 goes to the given angles as they are.
            Func<Vector3, Vector3, Vector3> end = (a, b) => mode == RotateMode.Fast
                ? new Vector3(a.x + DeltaAngle(a.x, b.x), a.y + DeltaAngle(a.y, b.y), a.z + DeltaAngle(a.z, b.z)) : b;
            // Only RotateMode.Fast is treated apart. WorldAxisAdd and LocalAxisAdd also go to
            // endValue as absolute angles here, whereas DOTween adds endValue to the current
            // rotation around world or local axes.
            return new TweenerCore<Vector3>(
                () => local ? target.localEulerAngles : target.eulerAngles,
                x =>
                {
                    if (local) target.localRotation = Quaternion.Euler(x);
                    else target.rotation = Quaternion.Euler(x);
                },
                endValue, duration, (a, b, p) => Tween.Lerp(a, end(a, b), p), (a, b) => (end(a, b) - a).magnitude).SetTarget(target);
        }

        private static float DeltaAngle(float from, float to)
        {
            float d = (to - from) % 360f;
            return d > 180f ? d - 360f : d < -180f ? d + 360f : d;
        }

        /// <summary>A relative tween from zero to byValue that hands on each step's change.</summary>
        internal static TweenerCore<Vector3> Blend(object target, Vector3 byValue, float duration, Action<Vector3> addChange)
        {
            Vector3 applied = Vector3.zero;
            return DOTween.To(() => Vector3.zero, x =>
            {
                addChange(x - applied);
                applied = x;
            }, byValue, duration).SetTarget(target);
        }

        internal static TweenerCore<Color> ColorTo(object target, DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return new TweenerCore<Color>(getter, setter, endValue, duration,
                (a, b, p) => new Color(a.r + (b.r - a.r) * p, a.g + (b.g - a.g) * p, a.b + (b.b - a.b) * p, a.a + (b.a - a.a) * p),
                null).SetTarget(target);
        }

        /// <summary>
        /// snapping is ignored by every shortcut in this stub that takes it, including the
        /// Blendable and anchor ones. DOTween rounds the tweened values to whole numbers when it is
        /// true.
        /// </summary>
        public static TweenerCore<Vector3> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.To(() => target.position, x => target.position = x, endValue, duration).SetTarget(target);
        }

        public static TweenerCore<float> DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, () => target.position.x, x =>
            {
                Vector3 v = target.position;
                v.x = x;
                target.position = v;
            }, endValue, duration);
        }

        public static TweenerCore<float> DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, () => target.position.y, y =>
            {
                Vector3 v = target.position;
                v.y = y;
                target.position = v;
            }, endValue, duration);
        }

        public static TweenerCore<Vector3> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.To(() => target.localPosition, x => target.localPosition = x, endValue, duration).SetTarget(target);
        }

        public static TweenerCore<float> DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, () => target.localPosition.x, x =>
            {
                Vector3 v = target.localPosition;
                v.x = x;
                target.localPosition = v;
            }, endValue, duration);
        }

        public static TweenerCore<float> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, () => target.localPosition.y, y =>
            {
                Vector3 v = target.localPosition;
                v.y = y;
                target.localPosition = v;
            }, endValue, duration);
        }

        public static TweenerCore<Vector3> DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(() => target.localScale, x => target.localScale = x, endValue, duration).SetTarget(target);
        }

        public static TweenerCore<Vector3> DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static TweenerCore<Vector3> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotation(target, false, endValue, duration, mode);
        }

        public static TweenerCore<Vector3> DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotation(target, true, endValue, duration, mode);
        }

        public static Tweener DOBlendableMoveBy(this Transform target, Vector3 byValue, float duration, bool snapping = false)
        {
            return Blend(target, byValue, duration, d => target.position += d);
        }

        public static Tweener DOBlendableLocalMoveBy(this Transform target, Vector3 byValue, float duration, bool snapping = false)
        {
            return Blend(target, byValue, duration, d => target.localPosition += d);
        }

        public static Tweener DOBlendableLocalRotateBy(this Transform target, Vector3 byValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Blend(target, byValue, duration, d =>
            {
                target.localRotation = mode == RotateMode.LocalAxisAdd
                    ? target.localRotation * Quaternion.Euler(d) : Quaternion.Euler(d) * target.localRotation;
            });
        }

        /// <summary>
        /// pathType, pathMode, resolution and gizmoColor are not passed on, and this applies to
        /// DOLocalPath too. DOTween uses them to curve a CatmullRom path, to orient along the path,
        /// to sample the curve and to draw it in the editor.
        /// </summary>
        public static TweenerCore<Vector3> DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            return new PathTweener(() => target.position, x => target.position = x, path, duration).SetTarget(target);
        }

        public static TweenerCore<Vector3> DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            return new PathTweener(() => target.localPosition, x => target.localPosition = x, path, duration).SetTarget(target);
        }

        public static TweenerCore<Color> DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return ColorTo(target, () => target.color, x => target.color = x, endValue, duration);
        }

        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }

        public static int DORewind(this Component target)
        {
            return DOTween.Rewind(target);
        }

        public static int DOPause(this Component target)
        {
            return DOTween.Pause(target);
        }

        public static int DOPlay(this Component target)
        {
            return DOTween.Play(target);
        }
    }

    public static class ShortcutExtensions46
    {
        public static TweenerCore<float> DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return ShortcutExtensions.Axis(target, () => target.anchoredPosition.x, x =>
            {
                Vector2 v = target.anchoredPosition;
                v.x = x;
                target.anchoredPosition = v;
            }, endValue, duration);
        }

        public static TweenerCore<Color> DOColor(this Graphic target, Color endValue, float duration)
        {
            return ShortcutExtensions.ColorTo(target, () => target.color, x => target.color = x, endValue, duration);
        }

        public static TweenerCore<float> DOFade(this Graphic target, float endValue, float duration)
        {
            return ShortcutExtensions.Axis(target, () => target.color.a, a =>
            {
                Color c = target.color;
                c.a = a;
                target.color = c;
            }, endValue, duration);
        }

        public static TweenerCore<float> DOFillAmount(this Image target, float endValue, float duration)
        {
            return ShortcutExtensions.Axis(target, () => target.fillAmount, x => target.fillAmount = x, endValue, duration);
        }
    }
}
