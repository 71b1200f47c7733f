/*
 * Moves one Spine-animated office character with DOTween: it idles, walks to a waypoint after one
 * second, and reports arrival to OfficeController.MoveExit. When the controller later calls
 * MoveExit here, it walks off past the right screen edge and reports to
 * OfficeController.LoadLevel.
 */
using Spine.Unity;
using DG.Tweening;
using UnityEngine;
using OBTAVEL;
using IxlaLia;

namespace ValnoVik
{
    sealed class OfficeCharacter : MonoBehaviour
    {
        SkeletonAnimation m_SkeletonAnimation;

        [SerializeField] Transform m_WaypointTarget;
        [SerializeField] bool m_FlipOnEnd;

        [Spine.Unity.SpineAnimation]
        [SerializeField] string m_JumpAnimation;
        [Spine.Unity.SpineAnimation]
        [SerializeField] string m_MoveAnimation;
        [Spine.Unity.SpineAnimation]
        [SerializeField] string m_IdleAnimation;
        
        void Awake()
        {
            m_SkeletonAnimation = GetComponent<SkeletonAnimation>();
        }

        void Start()
        {
            m_SkeletonAnimation.state.SetAnimationAtRandomFrame(0, m_IdleAnimation, true);
        }

        public void MoveToWaypoint()
        {
            DOVirtual.DelayedCall(1f, () => 
            {
                // Faces left (flip true) unless the target lies strictly to the right.
                transform.FlipX(m_WaypointTarget.position.x > transform.position.x ? false : true);

                m_SkeletonAnimation.state.SetAnimation(0, m_MoveAnimation, true);

                // Duration is 0.3 seconds per world unit at constant speed, so a waypoint 10 units
                // away takes 3 seconds.
                transform.DOMove(m_WaypointTarget.position, Vector2.Distance(transform.position, m_WaypointTarget.position) * 0.3f).SetEase(Ease.Linear)
                    .OnComplete(() => 
                    {
                        // Turns to face left on arrival only when m_FlipOnEnd is set; otherwise
                        // the walking orientation stays.
                        if(m_FlipOnEnd)
                            transform.FlipX(m_FlipOnEnd);

                        m_SkeletonAnimation.state.SetAnimation(0, m_IdleAnimation, true);

                        OfficeController.MoveExit();
                    });
            });
        }
        public void MoveExit()
        {
            this.transform.FlipX(false);

            m_SkeletonAnimation.state.SetAnimation(0, m_MoveAnimation, true);

            // Target is two units beyond the right screen edge at the character's current height.
            var exitPoint = new Vector3(GetScreen.right + 2f, transform.position.y);

            transform.DOMove(exitPoint, Vector2.Distance(transform.position, exitPoint) * 0.3f).SetEase(Ease.Linear)
                    .OnComplete(() => 
                    {
                        OfficeController.LoadLevel();
                    });
        }
    }
}
