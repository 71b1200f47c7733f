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

        public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
        {
            var playable = ScriptPlayable<AudioPlayBehaviour>.Create(graph);
            playable.GetBehaviour().clip = clip;
            return playable;
        }
    }

    /// <summary>
    /// A timeline clip that plays a sound by name.
    /// </summary>
    public class AudioPlayName : PlayableAsset
    {
        public string sound_name;

        public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
        {
            var playable = ScriptPlayable<AudioPlayBehaviour>.Create(graph);
            playable.GetBehaviour().sound_name = sound_name;
            return playable;
        }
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
