// Stand-in for the Unity engine (UnityEngine.Playables, UnityEngine.Timeline): a director that plays a timeline's clips over time, starting each clip's behaviour when reached and pausing it when left. Written from what the game calls.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Timeline;

namespace UnityEngine.Playables
{
    public enum PlayState { Paused, Playing }

    public interface IPlayableAsset
    {
        Playable CreatePlayable(PlayableGraph graph, GameObject owner);
    }

    public abstract class PlayableAsset : ScriptableObject, IPlayableAsset
    {
        public abstract Playable CreatePlayable(PlayableGraph graph, GameObject owner);
    }

    public class PlayableBehaviour
    {
        public virtual void OnBehaviourPlay(Playable playable, FrameData info) { }
        public virtual void OnBehaviourPause(Playable playable, FrameData info) { }
    }

    public struct FrameData { }

    public struct PlayableGraph { }

    /// <summary>A handle on a running behaviour.</summary>
    public struct Playable
    {
        internal PlayableBehaviour behaviour;
        public static Playable Null => default;
        public bool IsNull() => behaviour == null;
    }

    public struct ScriptPlayable<T> where T : class, new()
    {
        T behaviour;
        public static ScriptPlayable<T> Create(PlayableGraph graph, int inputCount = 0) => new ScriptPlayable<T> { behaviour = new T() };
        public T GetBehaviour() => behaviour;
        public static implicit operator Playable(ScriptPlayable<T> p) => new Playable { behaviour = p.behaviour as PlayableBehaviour };
    }

    public class PlayableDirector : Behaviour
    {
        static readonly List<PlayableDirector> all = new List<PlayableDirector>();
        public PlayableAsset playableAsset;
        public bool playOnAwake = true;
        public double time;
        public PlayState state { get; private set; }
        public double duration => (playableAsset as TimelineAsset)?.duration ?? 0;
        bool started;
        readonly Dictionary<TimelineClip, Playable> running = new Dictionary<TimelineClip, Playable>();

        public PlayableDirector() => all.Add(this);

        public void Play()
        {
            started = true;
            if (state == PlayState.Playing) return;
            state = PlayState.Playing;
            Evaluate(time, time);
        }
        void Halt()
        {
            if (state != PlayState.Playing) return;
            state = PlayState.Paused;
            foreach (var p in running.Values.ToList()) p.behaviour.OnBehaviourPause(p, new FrameData());
            running.Clear();
        }
        public void Stop() { Halt(); time = 0; }

        internal static void Reset() => all.Clear();

        /// <summary>Advances every playing director; one on an active object with playOnAwake starts on its first frame.</summary>
        internal static void Tick(float dt)
        {
            all.RemoveAll(d => d == null);
            foreach (var d in all.ToList())
            {
                if (!d.isActiveAndEnabled) { d.Halt(); continue; }
                if (!d.started && d.playOnAwake && d.playableAsset != null) d.Play();
                if (d.state != PlayState.Playing) continue;
                double from = d.time; d.time += dt;
                d.Evaluate(from, d.time);
                if (d.time >= d.duration) d.Stop();
            }
        }

        // A clip runs while its span [start, end) meets the played interval [from, to]; clips crossed within one frame start and end in it.
        void Evaluate(double from, double to)
        {
            if (!(playableAsset is TimelineAsset timeline)) return;
            foreach (var clip in timeline.GetOutputTracks().SelectMany(t => t.GetClips()))
            {
                bool met = clip.start <= to && clip.end > from, inside = clip.start <= to && clip.end > to;
                if (met && !running.ContainsKey(clip) && clip.asset is IPlayableAsset a)
                {
                    Playable p = a.CreatePlayable(new PlayableGraph(), gameObject);
                    if (p.IsNull()) continue;
                    running[clip] = p;
                    p.behaviour.OnBehaviourPlay(p, new FrameData());
                }
                if (!running.TryGetValue(clip, out var r)) continue;
                if (!inside) { running.Remove(clip); r.behaviour.OnBehaviourPause(r, new FrameData()); }
            }
        }
    }
}

namespace UnityEngine.Timeline
{
    using UnityEngine.Playables;

    public class TimelineClip
    {
        public double start, duration;
        public double end => start + duration;
        public Object asset;
    }

    public abstract class TrackAsset : PlayableAsset
    {
        readonly List<TimelineClip> clips = new List<TimelineClip>();
        public IEnumerable<TimelineClip> GetClips() => clips;
        /// <summary>A new clip of a fresh T at the end of the track, 5 s long.</summary>
        public TimelineClip CreateClip<T>() where T : ScriptableObject, IPlayableAsset
        {
            var c = new TimelineClip { start = clips.Count == 0 ? 0 : clips.Max(x => x.end), duration = 5, asset = ScriptableObject.CreateInstance<T>() };
            clips.Add(c); return c;
        }
        public override Playable CreatePlayable(PlayableGraph graph, GameObject owner) => Playable.Null;
    }

    public class TimelineAsset : PlayableAsset
    {
        readonly List<TrackAsset> tracks = new List<TrackAsset>();
        public IEnumerable<TrackAsset> GetOutputTracks() => tracks;
        public T CreateTrack<T>(TrackAsset parent, string name) where T : TrackAsset, new()
        {
            var t = ScriptableObject.CreateInstance<T>(); t.name = name; tracks.Add(t); return t;
        }
        public double duration => tracks.SelectMany(t => t.GetClips()).Select(c => c.end).DefaultIfEmpty(0).Max();
        public override Playable CreatePlayable(PlayableGraph graph, GameObject owner) => Playable.Null;
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class TrackClipTypeAttribute : Attribute { public TrackClipTypeAttribute(Type clipClass) { } }

    [AttributeUsage(AttributeTargets.Class)]
    public class TrackColorAttribute : Attribute { public TrackColorAttribute(float r, float g, float b) { } }
}
