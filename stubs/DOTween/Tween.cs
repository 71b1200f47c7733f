// Stand-in for DOTween (DG.Tweening): the tween core (Tween, Tweener, Sequence, DOTween, the ticking behaviour). Written from what the game calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);

    public enum LoopType { Restart, Yoyo }

    /// <summary>A timed animation. Its position runs over delay, then loops x duration; it ticks on the engine's update.</summary>
    public abstract class Tween
    {
        internal float delay, delayDone, duration, position;
        internal int loops = 1, doneLoops, born;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool speedBased, unscaled, playing = true, killed, started, completed;
        internal object target;
        internal Sequence owner;
        internal TweenCallback onStart, onUpdate, onStepComplete, onComplete, onPause;

        protected Tween() => DOTween.Add(this);

        /// <summary>Captures the start values (when the tween starts, after its delay).</summary>
        internal virtual void Startup() { }
        /// <summary>Shows the tween at time t (0..duration) of loop number loop.</summary>
        internal abstract void Render(float t, int loop);
        /// <summary>Forward-only hook for sequences to fire callbacks passed between two positions.</summary>
        internal virtual void Passed(float from, float to) { }

        public bool IsActive() => !killed;
        public bool IsPlaying() => !killed && playing && !completed;

        public void Pause()
        {
            if (killed || !playing) return;
            playing = false;
            onPause?.Invoke();
        }

        public void Play()
        {
            if (killed || playing) return;
            playing = true;
        }

        public void Kill(bool complete = false)
        {
            if (complete) Complete();
            killed = true;
        }

        /// <summary>Jumps to the end (the end of the current loop when it loops forever) and completes.</summary>
        internal void Complete()
        {
            if (killed || completed) return;
            delayDone = delay;
            MoveTo(loops < 0 ? (doneLoops + 1) * duration : loops * duration, true);
        }

        /// <summary>Advances by dt (standalone tweens: the delay first).</summary>
        internal void Advance(float dt)
        {
            if (delayDone < delay) { delayDone += dt; if (delayDone < delay) return; dt = delayDone - delay; delayDone = delay; }
            MoveTo(position + dt, false);
        }

        internal void MoveTo(float to, bool forceEnd)
        {
            if (!started)
            {
                started = true;
                Startup();
                onStart?.Invoke();
                if (killed) return;
            }
            if (completed) return;
            float from = position;
            bool end;
            if (duration <= 0)
            {
                // Zero length: each advance is one whole loop (all of them when the count is finite).
                int steps = loops < 0 ? 1 : loops - doneLoops;
                for (int i = 0; i < steps && !killed; i++) { Render(0, doneLoops); Passed(0, 0); doneLoops++; onStepComplete?.Invoke(); }
                end = loops >= 0 || forceEnd;
            }
            else
            {
                float total = loops < 0 ? float.PositiveInfinity : loops * duration;
                if (forceEnd) total = to;
                if (to > total) to = total;
                // Each loop boundary passed: show that loop's end, then step callbacks.
                while (!killed && (doneLoops + 1) * duration <= to)
                {
                    Render(duration, doneLoops);
                    Passed(from - doneLoops * duration, duration);
                    from = ++doneLoops * duration;
                    position = from;
                    onStepComplete?.Invoke();
                }
                if (killed) return;
                position = to;
                end = to >= total;
                if (!end) { Render(to - doneLoops * duration, doneLoops); Passed(from - doneLoops * duration, to - doneLoops * duration); }
            }
            if (killed) return;
            onUpdate?.Invoke();
            if (end && !killed)
            {
                completed = true;
                onComplete?.Invoke();
                if (owner == null) Kill();
            }
        }

        /// <summary>Back to the start of the first loop, with the start values shown.</summary>
        internal void Reset()
        {
            position = 0; doneLoops = 0; completed = false;
            if (started) Render(0, 0);
        }

        internal float Fraction(float t, int loop)
        {
            float f = duration > 0 ? t / duration : 1;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) f = 1 - f;
            return Easing.Evaluate(ease, f);
        }
    }

    /// <summary>A tween of one value from its start to an end value.</summary>
    public class Tweener : Tween
    {
        internal Action startup;
        internal Action<float> apply;
        internal Func<float> distance;

        internal override void Startup()
        {
            startup?.Invoke();
            // Speed-based: the duration given was a speed (units per second).
            if (speedBased) duration = duration > 0 ? distance() / duration : 0;
        }

        internal override void Render(float t, int loop) => apply(Fraction(t, loop));
    }

    /// <summary>Tweens and callbacks laid out on one timeline.</summary>
    public class Sequence : Tween
    {
        internal readonly List<(float at, Tween tween, TweenCallback call)> items = new List<(float, Tween, TweenCallback)>();
        int shownLoop;
        internal Sequence() { }

        /// <summary>Adds t after everything so far (its delay first).</summary>
        public Sequence Append(Tween t)
        {
            t.owner = this;
            items.Add((duration + t.delay, t, null));
            duration += t.delay + t.loops * t.duration;
            return this;
        }

        public Sequence AppendInterval(float interval) { duration += interval; return this; }
        public Sequence AppendCallback(TweenCallback callback) { items.Add((duration, null, callback)); return this; }

        internal override void Render(float t, int loop)
        {
            // A new loop starts: the children play again from their start.
            if (loop != shownLoop) { shownLoop = loop; foreach (var it in items) it.tween?.Reset(); }
            foreach (var (at, tw, _) in items)
                if (tw != null && !tw.killed && !tw.completed && t >= at) tw.MoveTo(t - at, false);
        }

        internal override void Passed(float from, float to)
        {
            foreach (var (at, _, call) in items)
                if (call != null && (duration <= 0 || (at >= from && at < to) || (at == duration && to == duration && from < to))) call();
        }
    }

    /// <summary>Global access to the running tweens.</summary>
    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static TweenTicker ticker;

        internal static void Add(Tween t)
        {
            if (ticker == null)
            {
                // A fresh world (or the first tween): tweens of the old one are gone with it.
                foreach (var old in tweens) old.killed = true;
                tweens.Clear();
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                ticker = go.AddComponent<TweenTicker>();
            }
            t.born = Time.frameCount;
            tweens.Add(t);
        }

        internal static void Tick(float scaled, float unscaled)
        {
            int count = tweens.Count;
            for (int i = 0; i < count && i < tweens.Count; i++)
            {
                var t = tweens[i];
                if (t.killed || t.owner != null || !t.playing || t.born == Time.frameCount) continue;
                // Safe mode: a tween whose target was destroyed dies quietly.
                if (t.target is UnityEngine.Object o && o == null) { t.killed = true; continue; }
                try { t.Advance(t.unscaled ? unscaled : scaled); }
                catch (Exception e) { Debug.LogWarning("DOTween: a tween callback threw and the tween was killed: " + e); t.killed = true; }
            }
            tweens.RemoveAll(t => t.killed || t.owner != null);
        }

        public static void KillAll()
        {
            foreach (var t in tweens) t.killed = true;
        }

        public static Sequence Sequence() => new Sequence();
    }

    /// <summary>The hidden behaviour that ticks the tweens each frame.</summary>
    internal class TweenTicker : MonoBehaviour
    {
        void Update() => DOTween.Tick(Time.deltaTime, Time.unscaledDeltaTime);
    }
}
