using System;
using System.Collections.Generic;
using OBTAVEL.Audio;
using OBTAVEL.Logic;
using OBTAVEL.Playables;
using UnityEngine;
using UnityEngine.Timeline;

namespace OBTAVEL
{
    /// <summary>
    /// Controller for play multi-group audio stream
    /// </summary>
    public class AudioController : AudioControllerBase
    {
        /// <summary>
        /// Controller for play multi-group audio stream
        /// </summary>
        public AudioController() {}

        /// <summary>
        /// Sets streams volume
        /// </summary>
        /// <param name="volume">Target volume</param>
        /// <param name="group">Enumeration containing the streams group</param>
        [Obsolete]
        public static new void SetStreamsVolume(float volume, StreamGroup group) => SetStreamsVolume(group, volume);

        /// <summary>
        /// Switches audio adio between not muted and muted
        /// </summary>
        /// <param name="param">Unmute if true, mute if false</param>
        [Obsolete("Is deprecated. Use MuteStreams for specific group.")]
        public static void EnableMusic(bool param) => GetGroup(StreamGroup.MUSIC).Mute(!param, true);

        /// <summary>
        /// Must be renamed to GetGroupVolume
        /// </summary>
        [Obsolete("Renamed to GetGroupVolume")]
        public static new float GetStreamVolume(StreamGroup group) => GetGroupVolume(group);

        /// <summary>
        /// Release all OBTAVEL audio streams and related objects to mark them available for the garbage collector
        /// </summary>
        /// <param name="do_not_release">List of <see cref="StreamGroup" /> which should not be released</param>
        [Obsolete("Should use alternative Release methods instead.", true)]
        public new static void Release(List<StreamGroup> do_not_release) { }

        /// <summary>
        /// Sets sounds volume
        /// </summary>
        /// <param name="volume">Target volume</param>
        /// <param name="is_music">Shows whether the method is used for sounds, or for music</param>
        [Obsolete("You can use SetSoundVolume or SetMusicVolume methods instead.")]
        protected static new void SetStreamsVolume(float volume, bool is_music) { if (is_music) SetMusicVolume(volume); else SetSoundsVolume(volume); }

        /// <summary>
        /// Creates a custom stream.
        /// 
        /// Stream to be played later by user. New stream procedure: MyStream = GetCustomStream(SoundSource);
        /// </summary>
        /// <param name="src">Source for playing</param>
        /// <returns>AudioStream</returns>
        /// <remarks>This entity allows you to already start playing the required sound, or do it later (a little later). <b>After</b> calling Play() method with this stream entity, just call <see cref="OBTAVEL.Audio.AudioStream.Start" />() and it will be playing then.</remarks>
        [Obsolete("Deprecated. Use PlayingSound logic after AudioController.Play().Start() instead.")]
        public static AudioStream GetCustomStream(AudioSource src) => new AudioStream(src);

        /// <summary>
        /// All these overloads build the same handler chain and return what Start gives; the out
        /// forms also hand back the stream used.
        /// </summary>
        [Obsolete("Better use Play() method with " + nameof(AudioHandler))]
        public static float PlaySound(AudioClip clip, out AudioStream stream, StreamGroup group, float volume_override = 1f, bool loop = false, float pitch = 1f, Action on_complete = null) => Play(clip).Group(group).Volume(volume_override).Loop(loop).Pitch(pitch).OnComplete(on_complete).Start().GetStream(out stream);
        [Obsolete("Better use Play() method with " + nameof(AudioHandler))]
        public static float PlaySound(AudioClip clip, AudioStream custom_stream, StreamGroup group, float volume_override = 1f, bool loop = false, float pitch = 1f, Action on_complete = null) => Play(clip).Stream(custom_stream).Group(group).Volume(volume_override).Loop(loop).Pitch(pitch).OnComplete(on_complete).Start();
        [Obsolete("Better use Play() method with " + nameof(AudioHandler))]
        public static float PlaySound(AudioClip clip, AudioSource custom_src, StreamGroup group, float volume_override = 1f, bool loop = false, float pitch = 1f, Action on_complete = null) => Play(clip).Source(custom_src).Group(group).Volume(volume_override).Loop(loop).Pitch(pitch).OnComplete(on_complete).Start();
        /// <summary>
        /// Group is set before Source here, while the non-out form sets Source first.
        /// </summary>
        [Obsolete("Better use Play() method with " + nameof(AudioHandler))]
        public static float PlaySound(AudioClip clip, AudioSource custom_src, out AudioStream custom_stream, StreamGroup group, float volume_override = 1f, bool loop = false, float pitch = 1f, Action on_complete = null) => Play(clip).Group(group).Source(custom_src).Volume(volume_override).Loop(loop).Pitch(pitch).OnComplete(on_complete).Start().GetStream(out custom_stream);
        [Obsolete("Better use Play() method with " + nameof(AudioHandler))]
        public static float PlaySound(string snd_name, out AudioStream stream, StreamGroup group = StreamGroup.FX, float volume_override = 1f, bool loop = false, float pitch = 1f, Action on_complete = null) => Play(snd_name).Group(group).Volume(volume_override).Loop(loop).Pitch(pitch).OnComplete(on_complete).Start().GetStream(out stream);
        [Obsolete("Better use Play() method with " + nameof(AudioHandler))]
        public static float PlaySound(string snd_name, AudioStream custom_stream, StreamGroup group = StreamGroup.FX, float volume_override = 1f, bool loop = false, float pitch = 1f, Action on_complete = null) => Play(snd_name).Stream(custom_stream).Group(group).Volume(volume_override).Loop(loop).Pitch(pitch).OnComplete(on_complete).Start();
        [Obsolete("Better use Play() method with " + nameof(AudioHandler))]
        public static float PlaySound(string snd_name, AudioSource custom_src, StreamGroup group = StreamGroup.FX, float volume_override = 1f, bool loop = false, float pitch = 1f, Action on_complete = null) => Play(snd_name).Source(custom_src).Group(group).Volume(volume_override).Loop(loop).Pitch(pitch).OnComplete(on_complete).Start();
        [Obsolete("Better use Play() method with " + nameof(AudioHandler))]
        public static float PlaySound(string snd_name, AudioSource custom_src, out AudioStream custom_stream, StreamGroup group = StreamGroup.FX, float volume_override = 1f, bool loop = false, float pitch = 1f, Action on_complete = null) => Play(snd_name).Group(group).Source(custom_src).Volume(volume_override).Loop(loop).Pitch(pitch).OnComplete(on_complete).Start().GetStream(out custom_stream);
        /// <summary>
        /// A null intervals array is passed on unchanged.
        /// </summary>
        [Obsolete("Better use Play() method with " + nameof(AudioHandler))]
        public static float PlaySound(AudioClip[] clips, out AudioStream stream, StreamGroup group = StreamGroup.FX, float[] intervals = null, float volume_override = 1f, bool loop = false, float pitch = 1f, Action on_complete = null) => Play(clips).Group(group).Volume(volume_override).Loop(loop).Pitch(pitch).Intervals(intervals).OnComplete(on_complete).Start().GetStream(out stream);
        [Obsolete("Better use Play() method with " + nameof(AudioHandler))]
        public static float PlaySound(AudioClip[] clips, AudioStream custom_stream, StreamGroup group = StreamGroup.FX, float[] intervals = null, float volume_override = 1f, bool loop = false, float pitch = 1f, Action on_complete = null) => Play(clips).Stream(custom_stream).Group(group).Volume(volume_override).Loop(loop).Intervals(intervals).Pitch(pitch).OnComplete(on_complete).Start();
        [Obsolete("Better use Play() method with " + nameof(AudioHandler))]
        public static float PlaySound(AudioClip[] clips, AudioSource custom_src, StreamGroup group = StreamGroup.FX, float[] intervals = null, float volume_override = 1f, bool loop = false, float pitch = 1f, Action on_complete = null) => Play(clips).Source(custom_src).Group(group).Volume(volume_override).Loop(loop).Intervals(intervals).Pitch(pitch).OnComplete(on_complete).Start();
        [Obsolete("Better use Play() method with " + nameof(AudioHandler))]
        public static float PlaySound(AudioClip[] clips, AudioSource custom_src, out AudioStream custom_stream, StreamGroup group = StreamGroup.FX, float[] intervals = null, float volume_override = 1f, bool loop = false, float pitch = 1f, Action on_complete = null) => Play(clips).Group(group).Source(custom_src).Volume(volume_override).Loop(loop).Intervals(intervals).Pitch(pitch).OnComplete(on_complete).Start().GetStream(out custom_stream);
        /// <summary>
        /// Only a positive interval is applied, to every name alike; 3 names with 0.5 gives {0.5,
        /// 0.5, 0.5}. Zero or negative adds no intervals.
        /// </summary>
        [Obsolete("Better use Play() method with " + nameof(AudioHandler))]
        public static float PlaySound(string[] snd_name, out AudioStream stream, StreamGroup group = StreamGroup.FX, float interval = 0f, float volume_override = 1f, bool loop = false, float pitch = 1f, Action on_complete = null) { var handler = Play(snd_name).Group(group).Volume(volume_override).Loop(loop).Pitch(pitch).OnComplete(on_complete); if (interval > 0) { float[] intervals = new float[snd_name.Length]; for (int i = 0; i < intervals.Length; i++) { intervals[i] = interval; } handler.AddIntervals(intervals); } return handler.Start().GetStream(out stream); }
        [Obsolete("Better use Play() method with " + nameof(AudioHandler))]
        public static float PlaySound(string[] snd_name, AudioStream custom_stream, StreamGroup group = StreamGroup.FX, float interval = 0f, float volume_override = 1f, bool loop = false, float pitch = 1f, Action on_complete = null) { var handler = Play(snd_name).Stream(custom_stream).Group(group).Volume(volume_override).Loop(loop).Pitch(pitch).OnComplete(on_complete); if (interval > 0) { float[] intervals = new float[snd_name.Length]; for (int i = 0; i < intervals.Length; i++) { intervals[i] = interval; } handler.AddIntervals(intervals); } return handler.Start(); }
        [Obsolete("Better use Play() method with " + nameof(AudioHandler))]
        public static float PlaySound(string[] snd_name, AudioSource custom_src, StreamGroup group = StreamGroup.FX, float interval = 0f, float volume_override = 1f, bool loop = false, float pitch = 1f, Action on_complete = null) { var handler = Play(snd_name).Source(custom_src).Group(group).Volume(volume_override).Loop(loop).Pitch(pitch).OnComplete(on_complete); if (interval > 0) { float[] intervals = new float[snd_name.Length]; for (int i = 0; i < intervals.Length; i++) { intervals[i] = interval; } handler.AddIntervals(intervals); } return handler.Start(); }
        [Obsolete("Better use Play() method with " + nameof(AudioHandler))]
        public static float PlaySound(string[] snd_name, AudioSource custom_src, out AudioStream custom_stream, StreamGroup group = StreamGroup.FX, float interval = 0f, float volume_override = 1f, bool loop = false, float pitch = 1f, Action on_complete = null) { var handler = Play(snd_name).Source(custom_src).Group(group).Volume(volume_override).Loop(loop).Pitch(pitch).OnComplete(on_complete); if (interval > 0) { float[] intervals = new float[snd_name.Length]; for (int i = 0; i < intervals.Length; i++) { intervals[i] = interval; } handler.AddIntervals(intervals); } return handler.Start().GetStream(out custom_stream); }
        /// <summary>
        /// Always plays in the VOICE group.
        /// </summary>
        [Obsolete("Better use Play() method with " + nameof(AudioHandler))]
        public static float PlayVoice(string snd_name, float volume_override = 1f, bool loop = false) => Play(snd_name).Group(StreamGroup.VOICE).Volume(volume_override).Loop(loop).Start();

        #region Group: StreamGroui
        /// <summary>
        /// Gets audio container associated with specific group
        /// </summary>
        /// <param name="group">Audio group</param>
        /// <returns>Audio container for this group</returns>
        public static AudioStreamContainer GetGroup(StreamGroup group) => groups[(int)group];

        /// <summary>
        /// Sets streams volume for a specific group
        /// </summary>
        /// <param name="group">Streams group</param>
        /// <param name="volume">Volume</param>
        public static void SetStreamsVolume(StreamGroup group, float volume) => GetGroup(group).Volume = volume;

        /// <summary>
        /// Mutes streams from a specific group
        /// </summary>
        /// <param name="group">Streams group</param>
        /// <param name="param">True to mute, False to unmute</param>
        /// <param name="save_settings">Whether to save settings or not (save or not to PlayerPrefs)</param>
        public static void MuteStreams(StreamGroup group, bool param, bool save_settings = false) => GetGroup(group).Mute(param, save_settings);

        /// <summary>
        /// Stops any sound from playing
        /// </summary>
        /// <param name="snd_name">Sound to stop</param>
        /// <param name="group">The group where the sound was played</param>
        /// <returns>Number of sounds stopped</returns>
        public static int StopSound(string snd_name, StreamGroup group) => GetGroup(group).StopSound(snd_name);

        /// <summary>
        /// Releases streams with a specific group and removes references on it
        /// </summary>
        /// <param name="group">Streams group</param>
        public static void Release(StreamGroup group) => GetGroup(group).Release();

        /// <summary>
        /// Gets stream volume with a specific group
        /// </summary>
        /// <param name="group">Streams group</param>
        /// <returns>Volume of this group</returns>
        public static float GetGroupVolume(StreamGroup group) => GetGroup(group).Volume;

        /// <summary>
        /// Gets group solo state
        /// </summary>
        /// <param name="group">Streams group</param>
        /// <returns><see langword="true" /> - in solo mode, <see langword="false" /> - in mixed mode</returns>
        public static bool GetGroupSoloMode(StreamGroup group) => GetGroup(group).Solo;

        /// <summary>
        /// Gets whether the sound from entire group is currently playing
        /// </summary>
        /// <param name="snd_name">Name of the sound to check</param>
        /// <param name="group">Streams group the sound must be from</param>
        /// <returns>Is this sound from this group currently playing</returns>
        public static bool IsSoundPlaying(string snd_name, StreamGroup group) => GetGroup(group).IsSoundPlaying(snd_name);

        /// <summary>
        /// Plays the sound by AudioClip
        /// </summary>
        /// <param name="clip">AudioClip to play</param>
        /// <param name="group">Stream group</param>
        /// <param name="volume_override">Volume override</param>
        /// <param name="loop">True to enable loop</param>
        /// <returns>The length of the sound</returns>
        public static float PlaySound(AudioClip clip, StreamGroup group = StreamGroup.FX, float volume_override = 1f, bool loop = false) => Play(clip).Group(group).Volume(volume_override).Loop(loop).Start().Length();
        /// <summary>
        /// Plays the sound by it's name in Unity Sound Manager
        /// </summary>
        /// <param name="snd_name">AudioClip to play</param>
        /// <param name="group">Stream group</param>
        /// <param name="volume_override">Volume override</param>
        /// <param name="loop">True to enable loop</param>
        /// <returns>The length of the sound</returns>
        public static float PlaySound(string snd_name, StreamGroup group = StreamGroup.FX, float volume_override = 1f, bool loop = false) => Play(snd_name).Group(group).Volume(volume_override).Loop(loop).Start().Length();
        /// <summary>
        /// Plays the melody from AudioClip array
        /// </summary>
        /// <param name="clips">AudioClip array to play</param>
        /// <param name="group">Stream group</param>
        /// <param name="intervals">Array of durations of pauses in seconds</param>
        /// <param name="volume_override">Volume override</param>
        /// <param name="loop">True to enable loop</param>
        /// <returns>The length of the sound</returns>
        public static float PlaySound(AudioClip[] clips, StreamGroup group = StreamGroup.FX, float[] intervals = null, float volume_override = 1f, bool loop = false) => Play(clips).Group(group).Volume(volume_override).Loop(loop).Intervals(intervals).Start().Length();
        /// <summary>
        /// Plays the melody from Unity Sound Managers sound name array
        /// </summary>
        /// <param name="snd_name">Sound array to play</param>
        /// <param name="group">Stream group</param>
        /// <param name="interval">Duration of a pause for the entire array in seconds</param>
        /// <param name="volume_override">Volume override</param>
        /// <param name="loop">True to enable loop</param>
        /// <returns>The length of the sound</returns>
        public static float PlaySound(string[] snd_name, StreamGroup group = StreamGroup.FX, float interval = 0f, float volume_override = 1f, bool loop = false) { var handler = Play(snd_name).Group(group).Volume(volume_override).Loop(loop); if (interval > 0) { float[] intervals = new float[snd_name.Length]; for (int i = 0; i < intervals.Length; i++) { intervals[i] = interval; } handler.AddIntervals(intervals); } return handler.Start().Length(); }
        #endregion
    }
}
