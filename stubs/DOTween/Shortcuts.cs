// Stand-in for DOTween (DG.Tweening): tween settings, TweenParams, DOVirtual and the shortcut methods on engine objects. Written from what the game calls.
using System;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>Chained settings; each returns the tween it was called on.</summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        /// <summary>True: ticks on unscaled time (runs while Time.timeScale is 0).</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
        /// <summary>The duration given becomes a speed in units per second.</summary>
        public static T SetSpeedBased<T>(this T t) where T : Tween { t.speedBased = true; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

        /// <summary>Takes the loops, delay and callbacks kept in p.</summary>
        public static T SetAs<T>(this T t, TweenParams p) where T : Tween
        {
            t.loops = p.loops; t.loopType = p.loopType; t.delay = p.delay;
            t.onStart = p.onStart; t.onUpdate = p.onUpdate; t.onPause = p.onPause; t.onStepComplete = p.onStepComplete; t.onComplete = p.onComplete;
            return t;
        }
    }

    /// <summary>Settings kept apart, to be given to tweens with SetAs.</summary>
    public class TweenParams
    {
        internal int loops = 1;
        internal LoopType loopType;
        internal float delay;
        internal TweenCallback onStart, onUpdate, onPause, onStepComplete, onComplete;

        public TweenParams SetLoops(int loops, LoopType loopType) { this.loops = loops; this.loopType = loopType; return this; }
        public TweenParams SetDelay(float delay) { this.delay = delay; return this; }
        public TweenParams OnStart(TweenCallback action) { onStart = action; return this; }
        public TweenParams OnUpdate(TweenCallback action) { onUpdate = action; return this; }
        public TweenParams OnPause(TweenCallback action) { onPause = action; return this; }
        public TweenParams OnStepComplete(TweenCallback action) { onStepComplete = action; return this; }
        public TweenParams OnComplete(TweenCallback action) { onComplete = action; return this; }
    }

    /// <summary>Tweens of no object: delayed calls and plain values.</summary>
    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
            => new Tweener { delay = delay, unscaled = ignoreTimeScale, ease = Ease.Linear, apply = _ => { }, onComplete = callback };

        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
            => ShortcutExtensions.Make(null, duration, () => from, v => onVirtualUpdate(v), to);
    }

    public enum PathType { Linear, CatmullRom }
    /// <summary>How a path would orient its object; nothing here orients, so only the value the game names.</summary>
    public enum PathMode { Full3D }

    /// <summary>A path as a polyline (a Catmull-Rom curve is sampled) measured by length.</summary>
    internal class Path
    {
        readonly Vector3[] pts;
        readonly float[] at;
        internal readonly float length;

        internal Path(Vector3 start, Vector3[] waypoints, PathType type)
        {
            var wp = new Vector3[waypoints.Length + 1];
            wp[0] = start; waypoints.CopyTo(wp, 1);
            if (type == PathType.CatmullRom && wp.Length > 2)
            {
                const int n = 16;
                pts = new Vector3[(wp.Length - 1) * n + 1];
                for (int i = 0; i < wp.Length - 1; i++)
                {
                    Vector3 p0 = wp[Math.Max(i - 1, 0)], p1 = wp[i], p2 = wp[i + 1], p3 = wp[Math.Min(i + 2, wp.Length - 1)];
                    for (int k = 0; k < n; k++)
                    {
                        float u = (float)k / n, u2 = u * u, u3 = u2 * u;
                        pts[i * n + k] = 0.5f * (2 * p1 + (p2 - p0) * u + (2 * p0 - 5 * p1 + 4 * p2 - p3) * u2 + (3 * p1 - p0 - 3 * p2 + p3) * u3);
                    }
                }
                pts[pts.Length - 1] = wp[wp.Length - 1];
            }
            else pts = wp;
            at = new float[pts.Length];
            for (int i = 1; i < pts.Length; i++) at[i] = at[i - 1] + Vector3.Distance(pts[i - 1], pts[i]);
            length = at[pts.Length - 1];
        }

        /// <summary>The point at fraction f of the length (clamped to the ends).</summary>
        internal Vector3 At(float f)
        {
            float d = Mathf.Clamp01(f) * length;
            int i = 1;
            while (i < pts.Length - 1 && at[i] < d) i++;
            if (pts.Length == 1) return pts[0];
            float seg = at[i] - at[i - 1];
            return Vector3.LerpUnclamped(pts[i - 1], pts[i], seg > 0 ? (d - at[i - 1]) / seg : 1);
        }
    }

    /// <summary>The shortcuts: each tweens one real property of its object, from its value when the tween starts.</summary>
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration) => Make(t, duration, () => t.position, v => t.position = v, endValue);
        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration) => Make(t, duration, () => t.localPosition, v => t.localPosition = v, endValue);
        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration)
            => Make(t, duration, () => t.localPosition.x, x => { var p = t.localPosition; p.x = x; t.localPosition = p; }, endValue);
        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration)
            => Make(t, duration, () => t.localPosition.y, y => { var p = t.localPosition; p.y = y; t.localPosition = p; }, endValue);
        public static Tweener DOScale(this Transform t, float endValue, float duration) => Make(t, duration, () => t.localScale, v => t.localScale = v, Vector3.one * endValue);

        /// <summary>Turns to the given euler angles, the shortest way round on each axis.</summary>
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration)
        {
            Vector3 from = default, to = default;
            return new Tweener
            {
                target = t, duration = duration,
                startup = () => { from = t.eulerAngles; to = from + new Vector3(Delta(from.x, endValue.x), Delta(from.y, endValue.y), Delta(from.z, endValue.z)); },
                apply = f => t.eulerAngles = Vector3.LerpUnclamped(from, to, f),
                distance = () => Vector3.Distance(from, to),
            };
        }

        static float Delta(float a, float b)
        {
            float d = (b - a) % 360;
            return d > 180 ? d - 360 : d < -180 ? d + 360 : d;
        }

        /// <summary>Moves along the path from where the object is through the waypoints, at an even speed.</summary>
        public static Tweener DOPath(this Transform t, Vector3[] path, float duration, PathType pathType, PathMode pathMode)
        {
            Path p = null;
            return new Tweener
            {
                target = t, duration = duration,
                startup = () => p = new Path(t.position, path, pathType),
                apply = f => t.position = p.At(f),
                distance = () => p.length,
            };
        }

        public static Tweener DOFade(this SpriteRenderer r, float endValue, float duration)
            => Make(r, duration, () => r.color.a, a => { var c = r.color; c.a = a; r.color = c; }, endValue);
        public static Tweener DOColor(this SpriteRenderer r, Color endValue, float duration)
            => Make(r, duration, () => r.color, c => r.color = c, endValue);

        internal static Tweener Make(object target, float duration, Func<float> get, Action<float> set, float end)
            => Make(target, duration, get, set, end, Mathf.LerpUnclamped, (a, b) => Math.Abs(b - a));
        internal static Tweener Make(object target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end)
            => Make(target, duration, get, set, end, Vector3.LerpUnclamped, Vector3.Distance);
        internal static Tweener Make(object target, float duration, Func<Color> get, Action<Color> set, Color end)
            => Make(target, duration, get, set, end, Color.LerpUnclamped, null);

        internal static Tweener Make<V>(object target, float duration, Func<V> get, Action<V> set, V end, Func<V, V, float, V> lerp, Func<V, V, float> distance)
        {
            V start = default;
            return new Tweener
            {
                target = target, duration = duration,
                startup = () => start = get(),
                apply = f => set(lerp(start, end, f)),
                distance = () => distance(start, end),
            };
        }
    }
}
