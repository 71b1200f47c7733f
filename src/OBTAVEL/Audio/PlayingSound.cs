/*
 * Plays a list of clips in turn on one AudioStream, each followed by its interval, and repeats the
 * list while loop is set. The constructor sums the total length. Begin then claims the stream by
 * setting stream.sound to this play and runs the sequence as a coroutine on
 * AudioControllerBase.runner. Stop, Volume, Pitch and Apply act only while stream.sound still
 * points to this play, so once another play takes the stream, this one leaves its source alone.
 * The volume on the source is the play's own volume times its group's.
 */
using System;
using System.Collections;
using UnityEngine;

namespace OBTAVEL.Audio
{
    /// <summary>
    /// A started play: its clips one after another on one stream, with the pauses after them.
    /// As a float it is the whole play's length in seconds.
    /// </summary>
    public class PlayingSound
    {
        readonly AudioClip[] clips;
        readonly float[] intervals;
        readonly AudioStreamContainer group;
        readonly bool loop, ignore_pause;
        readonly Action on_complete;
        readonly float length;
        float volume, pitch;
        AudioStream stream;
        AudioClip current;
        MonoBehaviour runner;
        Coroutine routine;

        internal PlayingSound(AudioClip[] clips, float[] intervals, AudioStreamContainer group, float volume, float pitch, bool loop, bool ignore_pause, Action on_complete)
        {
            this.clips = clips;
            this.intervals = intervals;
            this.group = group;
            this.volume = volume;
            this.pitch = pitch;
            this.loop = loop;
            this.ignore_pause = ignore_pause;
            this.on_complete = on_complete;

            for (int i = 0; i < clips.Length; i++)
            {
                // With clips of 2 and 1 seconds, pitch 2 and intervals {0.5}, length is 1 + 0.5 +
                // 0.5 = 2 seconds; a null clip adds only its interval.
                if (clips[i] != null)
                    length += clips[i].length / pitch;
                if (i < intervals.Length)
                    length += intervals[i];
            }
        }

        public float Length() => length;

        public float GetStream(out AudioStream stream)
        {
            stream = this.stream;
            return length;
        }

        public static implicit operator float(PlayingSound sound) => sound.Length();

        /// <summary>The clip playing now.</summary>
        public AudioClip Clip() => current;

        /// <summary>Stops the play; its completion is not called.</summary>
        public void Stop()
        {
            if (!IsOn())
                return;
            if (runner != null)
                runner.StopCoroutine(routine);
            // Clearing sound first marks the stream as free; the stopped coroutine never reaches
            // on_complete.
            stream.sound = null;
            if (stream.source != null)
                stream.source.Stop();
        }

        /// <summary>The play's own volume, under its group's.</summary>
        public void Volume(float volume)
        {
            this.volume = volume;
            Apply();
        }

        public void Pitch(float pitch)
        {
            this.pitch = pitch;
            if (IsOn() && stream.source != null)
                stream.source.pitch = pitch;
        }

        internal bool IsPlaying(string snd_name) => IsOn() && stream.source != null && stream.source.isPlaying && current != null && current.name == snd_name;

        internal void Apply()
        {
            if (!IsOn() || stream.source == null)
                return;
            stream.source.volume = volume * group.Volume;
            stream.source.mute = group.IsMuted();
        }

        internal void Begin(AudioStream stream)
        {
            this.stream = stream;
            stream.sound = this;
            var source = stream.source;
            source.pitch = pitch;
            source.ignoreListenerPause = ignore_pause;
            Apply();
            runner = AudioControllerBase.runner;
            routine = runner.StartCoroutine(Run(source));
        }

        bool IsOn() => stream != null && stream.sound == this;

        IEnumerator Run(AudioSource source)
        {
            do
            {
                for (int i = 0; i < clips.Length; i++)
                {
                    if (clips[i] != null)
                    {
                        current = clips[i];
                        source.clip = current;
                        // Only a single looping clip loops on the source itself. The coroutine
                        // then ends at once, so on_complete is never called and the stream stays
                        // taken.
                        source.loop = loop && clips.Length == 1;
                        source.Play();
                        if (source.loop)
                            yield break;
                        while (source != null && source.isPlaying)
                            yield return null;
                        // A destroyed source ends the play without releasing the stream or calling
                        // on_complete.
                        if (source == null)
                            yield break;
                    }
                    float wait = i < intervals.Length ? intervals[i] : 0f;
                    if (wait > 0f)
                        yield return ignore_pause ? (object)new WaitForSecondsRealtime(wait) : new WaitForSeconds(wait);
                }
            } while (loop && length > 0f);

            stream.sound = null;
            on_complete?.Invoke();
        }
    }
}
