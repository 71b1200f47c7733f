// Stand-in for the Spine runtime (namespace Spine): the animation state with its tracks, queued entries and track entries. Written from what the game calls.
using System;
using System.Collections.Generic;

namespace Spine
{
    public delegate void TrackEntryDelegate(TrackEntry trackEntry);

    /// <summary>One clip playing (or queued) on a track.</summary>
    public class TrackEntry
    {
        /// <summary>Seconds after the start of the entry before it that this entry starts.</summary>
        internal float delay;

        internal TrackEntry(Animation animation, bool loop) { Animation = animation; Loop = loop; }

        public Animation Animation { get; }
        public bool Loop { get; set; }
        public float TrackTime { get; set; }

        /// <summary>Raised at the end of each loop, or once at the end of a clip that does not loop.</summary>
        public event TrackEntryDelegate Complete;

        internal void Advance(float delta)
        {
            float old = TrackTime, duration = Animation.Duration;
            TrackTime += delta;
            if (Complete == null) return;
            if (Loop && duration > 0)
                for (int i = (int)(old / duration); i < (int)(TrackTime / duration); i++) Complete(this);
            else if (old < duration && TrackTime >= duration) Complete(this);
        }
    }

    /// <summary>Tracks of clips: each track plays its current entry, then the entries queued after it.</summary>
    public class AnimationState
    {
        static readonly Animation Empty = new Animation("<empty>", 0);

        readonly SkeletonData data;
        // Per track: the current entry first, then the queued ones.
        readonly List<List<TrackEntry>> tracks = new List<List<TrackEntry>>();

        public AnimationState(SkeletonData data) => this.data = data;

        /// <summary>Replaces the track's current and queued entries.</summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop) => Set(trackIndex, Find(animationName), loop);

        /// <summary>Clears the track: it holds an empty clip and nothing queued.</summary>
        public TrackEntry SetEmptyAnimation(int trackIndex, float mixDuration) => Set(trackIndex, Empty, false);

        TrackEntry Set(int trackIndex, Animation animation, bool loop)
        {
            var track = Track(trackIndex);
            track.Clear();
            var entry = new TrackEntry(animation, loop);
            track.Add(entry);
            return entry;
        }

        /// <summary>
        /// Queues a clip after the last entry of the track: a delay of zero or less counts from the
        /// end of that entry's clip (for a looping one, the end of the loop it is in now), a positive
        /// one from its start.
        /// </summary>
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            var track = Track(trackIndex);
            var entry = new TrackEntry(Find(animationName), loop);
            if (track.Count > 0)
            {
                TrackEntry last = track[track.Count - 1];
                float d = last.Animation.Duration;
                if (delay <= 0) delay += last.Loop && d > 0 ? d * (1 + (int)(last.TrackTime / d)) : Math.Max(d, last.TrackTime);
                entry.delay = delay;
            }
            track.Add(entry);
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex) =>
            trackIndex < tracks.Count && tracks[trackIndex].Count > 0 ? tracks[trackIndex][0] : null;

        public void Update(float delta)
        {
            for (int i = 0; i < tracks.Count; i++)
            {
                var track = tracks[i];
                if (track.Count == 0) continue;
                track[0].Advance(delta);
                // The next entry starts once its delay has passed, with the time left over.
                while (track.Count > 1 && track[0].TrackTime >= track[1].delay)
                {
                    float over = track[0].TrackTime - track[1].delay;
                    track.RemoveAt(0);
                    track[0].Advance(over);
                }
            }
        }

        List<TrackEntry> Track(int trackIndex)
        {
            while (tracks.Count <= trackIndex) tracks.Add(new List<TrackEntry>());
            return tracks[trackIndex];
        }

        Animation Find(string name) =>
            data.FindAnimation(name) ?? throw new ArgumentException("Animation not found: " + name, nameof(name));
    }
}
