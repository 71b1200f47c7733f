using System;
using System.Collections.Generic;
using UnityEngine;

namespace OBTAVEL.Audio
{
    /// <summary>
    /// What to play and how, built by AudioController.Play(...) and started by <see cref="Start" />.
    /// </summary>
    public class AudioHandler
    {
        readonly AudioClip[] clips;
        readonly List<float> intervals = new List<float>();
        StreamGroup group = StreamGroup.FX;
        float volume = 1f, pitch = 1f;
        bool loop, ignore_pause;
        Action on_complete;
        AudioStream stream;
        AudioSource source;

        internal AudioHandler(AudioClip[] clips)
        {
            this.clips = clips;
        }

        public AudioHandler Group(StreamGroup group) { this.group = group; return this; }
        public AudioHandler Volume(float volume) { this.volume = volume; return this; }
        public AudioHandler Loop(bool loop) { this.loop = loop; return this; }
        public AudioHandler Pitch(float pitch) { this.pitch = pitch; return this; }
        public AudioHandler OnComplete(Action on_complete) { this.on_complete = on_complete; return this; }
        /// <summary>Plays through this stream instead of one of the group's own.</summary>
        public AudioHandler Stream(AudioStream stream) { this.stream = stream; return this; }
        /// <summary>Plays through this AudioSource instead of one of the group's own.</summary>
        public AudioHandler Source(AudioSource source) { this.source = source; return this; }
        /// <summary>Keeps playing while the game is paused (AudioListener.pause).</summary>
        public AudioHandler IgnorePause() { ignore_pause = true; return this; }

        /// <summary>
        /// The pause after each clip, by the clip's index; replaces those given before. Null sets none.
        /// </summary>
        public AudioHandler Intervals(float[] intervals)
        {
            this.intervals.Clear();
            return AddIntervals(intervals);
        }

        /// <summary>
        /// Appends pauses after the clips that have none yet.
        /// </summary>
        public AudioHandler AddIntervals(float[] intervals)
        {
            if (intervals != null)
                this.intervals.AddRange(intervals);
            return this;
        }

        /// <summary>
        /// Starts the play in its group. A solo group stops what else it plays first.
        /// </summary>
        /// <returns>The sound, whose length is the whole play's (clips over pitch, and the pauses)</returns>
        public PlayingSound Start()
        {
            var container = AudioControllerBase.Container(group);
            if (container.Solo)
                container.StopAll();

            var target = stream ?? (source != null ? container.StreamOf(source) : null);
            if (target == null)
                target = container.FreeStream();
            else
                container.Adopt(target);
            target.Stop();

            var sound = new PlayingSound(clips, intervals.ToArray(), container, volume, pitch, loop, ignore_pause, on_complete);
            sound.Begin(target);
            return sound;
        }
    }
}
