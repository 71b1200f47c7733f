using Spine.Unity;
using UnityEngine;

namespace IxlaLia
{
        /// <summary>
        /// The tutorial's hand: a skeleton that the primitives move and animate. It runs the
        /// tutorial that uses it each frame, shown or hidden.
        /// </summary>
        [RequireComponent(typeof(SkeletonAnimation))]
        public class Finger : MonoBehaviour
        {
                internal FingerTutorial tutorial;
                SkeletonAnimation skeletonAnimation;

                internal SkeletonAnimation SkeletonAnimation => skeletonAnimation != null ? skeletonAnimation : skeletonAnimation = GetComponent<SkeletonAnimation>();

                /// <summary>
                /// Plays clip1, then clip2 when given; the last of them loops when loop is set.
                /// </summary>
                public void SetAnimation(string clip1, string clip2, bool loop)
                {
                        SkeletonAnimation.timeScale = 1;
                        SkeletonAnimation.SetSpineAnimation(clip1, clip2, loop: loop);
                }

                /// <summary>
                /// Holds the clip where it is until the next SetAnimation.
                /// </summary>
                public void Pause() => SkeletonAnimation.timeScale = 0;

                internal void SetVisible(bool visible) => GetComponent<MeshRenderer>().enabled = visible;

                void Update()
                {
                        if (tutorial != null) tutorial.Tick();
                }

                void OnDestroy()
                {
                        if (tutorial != null) tutorial.Stop();
                }
        }
}
