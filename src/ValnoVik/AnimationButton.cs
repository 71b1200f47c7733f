/*
 * Plays a click sound and a one-shot Spine click animation on track 0, queues the looping idle
 * animation behind it, and invokes the serialized event once the click animation's duration has
 * passed. m_IsBusy makes presses do nothing until that delayed callback runs.
 */
#pragma warning disable CS0649

using DG.Tweening;
using OBTAVEL.Audio;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace ValnoVik
{
    [RequireComponent(typeof(SkeletonAnimation))]
    internal sealed class AnimationButton : MonoBehaviour
    {
        [SerializeField, SpineAnimation] private string     m_IdleAnimation     = string.Empty;
        [SerializeField, SpineAnimation] private string     m_OnClickAnimation  = string.Empty;
        [SerializeField] private string m_SoundName = "Button - Click";

        [SerializeField] private UnityEvent m_OnClickEvent  = null;
        private SkeletonAnimation                           m_Animation         = null;
        private bool m_IsBusy = false;

        private void Awake()
        {
            m_Animation = GetComponent<SkeletonAnimation>();
        }

        public void OnButtonPressed()
        {
            if(!m_IsBusy)
            {
                m_IsBusy = true;

                OBTAVEL.AudioController.PlaySound(m_SoundName);

                TrackEntry clickEntry = m_Animation.state.SetAnimation(0, m_OnClickAnimation, false);
                m_Animation.state.AddAnimation(0, m_IdleAnimation, true, 0);

                // The delay is the click clip's length in seconds. The event therefore fires as
                // the idle loop takes over, and only then can another press start a click.
                DOVirtual.DelayedCall(clickEntry.Animation.Duration, () =>
                {
                    m_OnClickEvent?.Invoke();

                    m_IsBusy = false;
                });
            }
        }
    }
}
