using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace OBTAVEL.Audio
{
    /// <summary>
    /// The streams of one group, with the group's volume and mute. The group's own AudioSources sit
    /// on an object named after the group.
    /// </summary>
    public class AudioStreamContainer
    {
        readonly StreamGroup group;
        readonly List<AudioStream> streams = new List<AudioStream>();
        GameObject holder;
        float volume = 1f;
        bool muted;

        string MuteKey => "audio_mute_" + group;

        internal AudioStreamContainer(StreamGroup group)
        {
            this.group = group;
            muted = PlayerPrefs.GetInt(MuteKey, 0) == 1;
        }

        public float Volume
        {
            get => volume;
            set
            {
                volume = value;
                Refresh();
            }
        }

        /// <summary>
        /// Mutes or unmutes the group: its sounds play on, unheard.
        /// </summary>
        /// <param name="save">Keep it in PlayerPrefs for the next run</param>
        public void Mute(bool param, bool save)
        {
            muted = param;
            Refresh();
            if (save)
            {
                PlayerPrefs.SetInt(MuteKey, param ? 1 : 0);
                PlayerPrefs.Save();
            }
        }

        public bool IsMuted() => muted;

        /// <summary>
        /// A solo group plays one sound at a time: a new one stops the others.
        /// </summary>
        public bool Solo => group == StreamGroup.MUSIC || group == StreamGroup.VOICE;

        public bool IsMusicLike() => group == StreamGroup.MUSIC || group == StreamGroup.AMBIENT;

        /// <returns>How many streams were stopped</returns>
        public int StopSound(string snd_name)
        {
            int count = 0;
            foreach (var stream in Live())
            {
                if (stream.sound != null && stream.sound.IsPlaying(snd_name))
                {
                    stream.Stop();
                    count++;
                }
            }
            return count;
        }

        public bool IsSoundPlaying(string snd_name) => Live().Any(s => s.sound != null && s.sound.IsPlaying(snd_name));

        /// <summary>
        /// Stops the group's sounds and drops its streams and their object.
        /// </summary>
        public void Release()
        {
            StopAll();
            streams.Clear();
            if (holder != null)
                Object.Destroy(holder);
            holder = null;
        }

        internal void StopAll()
        {
            foreach (var stream in Live())
                stream.Stop();
        }

        internal void Adopt(AudioStream stream)
        {
            if (!streams.Contains(stream))
                streams.Add(stream);
        }

        /// <summary>
        /// The group's stream on this source, made when the group has none, so a play on the
        /// source stops the one before it.
        /// </summary>
        internal AudioStream StreamOf(AudioSource source) => Live().FirstOrDefault(s => s.source == source) ?? new AudioStream(source);

        /// <summary>
        /// A stream of the group's own that plays nothing, made when there is none.
        /// </summary>
        internal AudioStream FreeStream()
        {
            var free = Live().FirstOrDefault(s => s.sound == null && s.source.gameObject == holder);
            if (free != null)
                return free;

            if (holder == null)
            {
                holder = new GameObject(group.ToString());
                holder.transform.SetParent(AudioControllerBase.runner.transform);
            }
            free = new AudioStream(holder.AddComponent<AudioSource>());
            streams.Add(free);
            return free;
        }

        void Refresh()
        {
            foreach (var stream in Live())
                stream.sound?.Apply();
        }

        List<AudioStream> Live()
        {
            streams.RemoveAll(s => s.source == null);
            return streams.ToList();
        }
    }
}
