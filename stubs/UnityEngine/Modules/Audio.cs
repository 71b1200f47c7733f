// Stand-in for the Unity engine (UnityEngine): audio clips (length read from WAV data), sources that play a clip for its length over the pitch, the listener's pause. Nothing is heard. Written from what the game calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        /// <summary>A clip from WAV file bytes: the length is the data chunk's size over the format's bytes per second.</summary>
        internal static AudioClip FromWav(string name, byte[] data)
        {
            int byteRate = 0, dataSize = 0;
            for (int i = 12; i + 8 <= data.Length;)
            {
                string id = Encoding.ASCII.GetString(data, i, 4); int size = BitConverter.ToInt32(data, i + 4);
                if (id == "fmt ") byteRate = BitConverter.ToInt32(data, i + 16);
                else if (id == "data") { dataSize = Math.Min(size, data.Length - i - 8); break; }
                i += 8 + size + (size & 1);
            }
            return new AudioClip { name = name, length = byteRate > 0 ? (float)dataSize / byteRate : 0f };
        }
    }

    public static class AudioListener
    {
        /// <summary>Pauses every source that does not ignore the listener's pause.</summary>
        public static bool pause;
    }

    public class AudioSource : Behaviour
    {
        static readonly List<AudioSource> playing = new List<AudioSource>();
        public AudioClip clip;
        public bool loop, mute, ignoreListenerPause;
        float m_Volume = 1f;
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        public float pitch = 1f;
        /// <summary>The play position in seconds.</summary>
        public float time { get; set; }
        public bool isPlaying => playing.Contains(this);

        public void Play()
        {
            if (clip == null) return;
            time = 0;
            if (!playing.Contains(this)) playing.Add(this);
            Driver.RaiseSoundStarted(this);
        }
        public void Stop() { playing.Remove(this); time = 0; }

        internal static void Reset() { playing.Clear(); AudioListener.pause = false; }

        /// <summary>Advances every playing source; a finished one loops or stops; a disabled or destroyed one stops.</summary>
        internal static void Tick(float dt)
        {
            playing.RemoveAll(s => s == null);
            foreach (var s in playing.ToList())
            {
                if (!s.isActiveAndEnabled || s.clip == null) { s.Stop(); continue; }
                if (AudioListener.pause && !s.ignoreListenerPause) continue;
                s.time += dt * Mathf.Abs(s.pitch);
                float len = s.clip.length;
                if (s.time < len) continue;
                if (s.loop && len > 0) s.time %= len; else s.Stop();
            }
        }
    }
}
