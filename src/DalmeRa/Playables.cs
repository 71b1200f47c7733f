/*
 * Thin subclasses expose the shared audio playable clips and track under this namespace, each
 * calling only its base constructor.
 */
using OBTAVEL.Logic;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

namespace DalmeRa
{
    public class AudioPlayClip : OBTAVEL.Playables.AudioPlayClip
    {
        public AudioPlayClip() : base() { }
    }

    public class AudioPlayName : OBTAVEL.Playables.AudioPlayName
    {
        public AudioPlayName() : base() { }
    }
    
    /// <summary>
    /// These attributes let the Timeline editor place the two local clip types on this track.
    /// </summary>
    [TrackColor(0.4f, 0.05f, 0.77f)]
    [TrackClipType(typeof(AudioPlayClip))]
    [TrackClipType(typeof(AudioPlayName))]
    public class AudioPlayTrack : OBTAVEL.Playables.AudioPlayTrack
    {
        public AudioPlayTrack() : base() { }
    }
}
