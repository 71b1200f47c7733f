using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

namespace OBTAVEL.Playables
{
    /// <summary>
    /// Plays its clip, or else its named sound, through AudioController when the director reaches it.
    /// </summary>
    internal class AudioPlayBehaviour : PlayableBehaviour
    {
        public AudioClip clip;
        public string sound_name;

        internal static Playable Create(PlayableGraph graph, AudioClip clip, string sound_name)
        {
            var playable = ScriptPlayable<AudioPlayBehaviour>.Create(graph);
            playable.GetBehaviour().clip = clip;
            playable.GetBehaviour().sound_name = sound_name;
            return playable;
        }

        public override void OnBehaviourPlay(Playable playable, FrameData info)
        {
            (clip != null ? AudioController.Play(clip) : AudioController.Play(sound_name)).Start();
        }
    }

    /// <summary>
    /// A timeline clip that plays an AudioClip.
    /// </summary>
    public class AudioPlayClip : PlayableAsset
    {
        public AudioClip clip;

        public override Playable CreatePlayable(PlayableGraph graph, GameObject owner) => AudioPlayBehaviour.Create(graph, clip, null);
    }

    /// <summary>
    /// A timeline clip that plays a sound by name.
    /// </summary>
    public class AudioPlayName : PlayableAsset
    {
        public string sound_name;

        public override Playable CreatePlayable(PlayableGraph graph, GameObject owner) => AudioPlayBehaviour.Create(graph, null, sound_name);
    }

    /// <summary>
    /// The track that holds the audio clips.
    /// </summary>
    [TrackClipType(typeof(AudioPlayClip))]
    [TrackClipType(typeof(AudioPlayName))]
    public class AudioPlayTrack : TrackAsset
    {
    }
}
