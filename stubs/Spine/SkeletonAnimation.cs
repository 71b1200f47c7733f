// Stand-in for the Spine runtime (namespace Spine.Unity): the skeleton animation component and the [SpineAnimation] inspector attribute. Written from what the game calls.
using System;
using UnityEngine;

namespace Spine.Unity
{
    /// <summary>
    /// Plays the clips of its skeleton data asset: the state advances each frame by the frame's
    /// time times timeScale. It draws nothing.
    /// </summary>
    [RequireComponent(typeof(MeshRenderer))]
    public class SkeletonAnimation : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        public float timeScale = 1;
        /// <summary>The clip set in the inspector to play from the start (none when empty), and whether it loops.</summary>
        public string AnimationName;
        public bool loop;

        Skeleton m_Skeleton;
        AnimationState m_State;

        // Built on first use, so the data set by a scene builder (or after AddComponent) is the one used.
        public Skeleton skeleton { get { Initialize(false); return m_Skeleton; } }
        public AnimationState state { get { Initialize(false); return m_State; } }

        /// <summary>Builds the skeleton and state from the data; with overwrite, builds them anew.</summary>
        public void Initialize(bool overwrite)
        {
            if (m_State != null && !overwrite) return;
            var data = skeletonDataAsset != null ? skeletonDataAsset.GetSkeletonData(false) : new SkeletonData();
            m_Skeleton = new Skeleton(data);
            m_State = new AnimationState(data);
        }

        void Awake()
        {
            if (!string.IsNullOrEmpty(AnimationName)) state.SetAnimation(0, AnimationName, loop);
        }

        void Update()
        {
            if (m_State != null) m_State.Update(Time.deltaTime * timeScale);
        }
    }

    /// <summary>Marks a string field as a clip name of the object's skeleton (an inspector hint).</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class SpineAnimationAttribute : Attribute
    {
    }
}
