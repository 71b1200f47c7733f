using OBTAVEL.Audio;
using UnityEngine;

namespace OBTAVEL
{
    /// <summary>
    /// Plays sounds in stream groups. The streams are AudioSources on a DontDestroyOnLoad object,
    /// one child per group named after the group, made when first needed.
    /// </summary>
    public class AudioControllerBase
    {
        static AudioStreamContainer[] s_groups;
        static AudioRunner s_runner;

        /// <summary>
        /// One container per <see cref="StreamGroup" />, indexed by its value.
        /// </summary>
        protected static AudioStreamContainer[] groups
        {
            get
            {
                if (s_groups == null)
                {
                    s_groups = new AudioStreamContainer[System.Enum.GetValues(typeof(StreamGroup)).Length];
                    for (int i = 0; i < s_groups.Length; i++)
                        s_groups[i] = new AudioStreamContainer((StreamGroup)i);
                }
                return s_groups;
            }
        }

        /// <summary>
        /// A new run starts with the groups as saved.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        static void Init()
        {
            s_groups = null;
        }

        /// <summary>
        /// The object that holds the group objects and runs the plays.
        /// </summary>
        internal static AudioRunner runner
        {
            get
            {
                if (s_runner == null)
                {
                    var go = new GameObject("AudioController");
                    Object.DontDestroyOnLoad(go);
                    s_runner = go.AddComponent<AudioRunner>();
                }
                return s_runner;
            }
        }

        internal static AudioStreamContainer Container(StreamGroup group) => groups[(int)group];

        public static AudioHandler Play(string snd_name) => new AudioHandler(new[] { LocalizationManager.GetSound(snd_name) });
        public static AudioHandler Play(AudioClip clip) => new AudioHandler(new[] { clip });
        public static AudioHandler Play(AudioClip[] clips) => new AudioHandler(clips);
        public static AudioHandler Play(string[] snd_names)
        {
            var clips = new AudioClip[snd_names.Length];
            for (int i = 0; i < clips.Length; i++)
                clips[i] = LocalizationManager.GetSound(snd_names[i]);
            return new AudioHandler(clips);
        }

        /// <summary>
        /// Loops the named music in the MUSIC group, in place of what played there.
        /// </summary>
        public static void PlayMusic(string snd_name, float volume)
        {
            Play(snd_name).Group(StreamGroup.MUSIC).Volume(volume).Loop(true).Start();
        }

        /// <summary>
        /// Stops every group and drops its streams.
        /// </summary>
        public static void Release() => Release(false);

        /// <summary>
        /// Stops the groups and drops their streams.
        /// </summary>
        /// <param name="keep_music">Music-like groups (MUSIC, AMBIENT) play on when true</param>
        public static void Release(bool keep_music)
        {
            foreach (var group in groups)
                if (!(keep_music && group.IsMusicLike()))
                    group.Release();
        }

        /// <summary>
        /// Mutes or unmutes every group, and saves it.
        /// </summary>
        public static void MuteAllStreams(bool param)
        {
            foreach (var group in groups)
                group.Mute(param, true);
        }

        public static void SetMusicVolume(float volume)
        {
            foreach (var group in groups)
                if (group.IsMusicLike())
                    group.Volume = volume;
        }

        public static void SetSoundsVolume(float volume)
        {
            foreach (var group in groups)
                if (!group.IsMusicLike())
                    group.Volume = volume;
        }
    }
}
