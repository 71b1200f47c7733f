// Stand-in for the Unity engine (UnityEngine.Playables, UnityEngine.Timeline): a director that plays a timeline's clips over time, starting each clip's behaviour when reached. Written from what the game calls.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Timeline;

namespace UnityEngine.Playables
{
    public abstract class PlayableAsset : ScriptableObject
    {
        public virtual Playable CreatePlayable(PlayableGraph graph, GameObject owner) => default;
    }

    public class PlayableBehaviour
    {
        public virtual void OnBehaviourPlay(Playable playable, FrameData info) { }
    }

    public struct FrameData { }

    public struct PlayableGraph { }

    /// <summary>A handle on a running behaviour.</summary>
    public struct Playable
    {
        internal PlayableBehaviour behaviour;
    }

    public struct ScriptPlayable<T> where T : PlayableBehaviour, new()
    {
        T behaviour;
        public static ScriptPlayable<T> Create(PlayableGraph graph) => new ScriptPlayable<T> { behaviour = new T() };
        public T GetBehaviour() => behaviour;
        public static implicit operator Playable(ScriptPlayable<T> p) => new Playable { behaviour = p.behaviour };
    }

    /// <summary>Plays its timeline from its first frame (play on awake) to the timeline's end.</summary>
    public class PlayableDirector : Behaviour
    {
        static readonly List<PlayableDirector> all = new List<PlayableDirector>();
        public PlayableAsset playableAsset;
        double time;
        readonly HashSet<TimelineClip> reached = new HashSet<TimelineClip>();

        public PlayableDirector() => all.Add(this);

        internal static void Reset() => all.Clear();

        /// <summary>Advances every enabled director; a clip's behaviour plays when the director reaches the clip's start.</summary>
        internal static void Tick(float dt)
        {
            all.RemoveAll(d => d == null);
            foreach (var d in all.ToList())
            {
                if (!d.isActiveAndEnabled || !(d.playableAsset is TimelineAsset timeline) || d.time >= timeline.duration) continue;
                d.time += dt;
                foreach (var clip in timeline.tracks.SelectMany(t => t.clips))
                    if (clip.start <= d.time && d.reached.Add(clip) && clip.asset is PlayableAsset a)
                    {
                        Playable p = a.CreatePlayable(new PlayableGraph(), d.gameObject);
                        p.behaviour?.OnBehaviourPlay(p, new FrameData());
                    }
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
        internal double end => start + duration;
        public Object asset;
    }

    public abstract class TrackAsset : PlayableAsset
    {
        internal readonly List<TimelineClip> clips = new List<TimelineClip>();
        /// <summary>A new clip of a fresh T at the end of the track, 5 s long.</summary>
        public TimelineClip CreateClip<T>() where T : PlayableAsset
        {
            var c = new TimelineClip { start = clips.Count == 0 ? 0 : clips.Max(x => x.end), duration = 5, asset = CreateInstance<T>() };
            clips.Add(c); return c;
        }
    }

    public class TimelineAsset : PlayableAsset
    {
        internal readonly List<TrackAsset> tracks = new List<TrackAsset>();
        public T CreateTrack<T>(TrackAsset parent, string name) where T : TrackAsset, new()
        {
            var t = CreateInstance<T>(); t.name = name; tracks.Add(t); return t;
        }
        internal double duration => tracks.SelectMany(t => t.clips).Select(c => c.end).DefaultIfEmpty(0).Max();
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class TrackClipTypeAttribute : Attribute { public TrackClipTypeAttribute(Type clipClass) { } }

    [AttributeUsage(AttributeTargets.Class)]
    public class TrackColorAttribute : Attribute { public TrackColorAttribute(float r, float g, float b) { } }
}
