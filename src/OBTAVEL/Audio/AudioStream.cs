using UnityEngine;

namespace OBTAVEL.Audio
{
    /// <summary>
    /// One AudioSource that plays one sound at a time.
    /// </summary>
    public class AudioStream
    {
        internal readonly AudioSource source;
        /// <summary>The play that holds the stream; null while it is free.</summary>
        internal PlayingSound sound;

        public AudioStream(AudioSource source)
        {
            this.source = source;
        }

        internal void Stop() => sound?.Stop();
    }
}
