using DG.Tweening;
using UnityEngine;

/// <summary>
/// Taps the specified point once per loop; a slow tap presses and then releases.
/// </summary>
public class Tap : IxlaLia.TutorialPrimitiveBase
{
        Tween tween;
        Vector3 tapPosition;
        protected bool slow;

        public Tap(Vector3 tapPosition, bool slow = false)
        {
                this.tapPosition = tapPosition;
                this.slow = slow;
                // The press and release clips play once, so each loop step plays them again.
                if (slow) onStepCompleteCallbacks.Add(DefineAnimation);
        }

        public override void Kill() => IxlaLia.FingerUtils.KillAndClear(tween);

        /// <summary>
        /// Length of one step: the clip, or the slow tap's two clips.
        /// </summary>
        protected virtual float Length => slow ? IxlaLia.FingerUtils.TAP_DOWN_ANIM_LENGTH + IxlaLia.FingerUtils.TAP_UP_ANIM_LENGTH : IxlaLia.FingerUtils.TAP_ANIM_LENGTH;

        /// <summary>
        /// Create tween for animation
        /// </summary>
        protected override void CreateTweens()
        {
                base.CreateTweens();
                finger.transform.position = tapPosition;
                Kill();
                tween = DOVirtual.Float(0, 1, Length, (a) => { }).SetAs(tParams());
        }

        protected override void DefineAnimation()
        {
                base.DefineAnimation();
                if (slow) finger.SetAnimation(IxlaLia.FingerAnimations.Tap_Down, IxlaLia.FingerAnimations.Tap_Up, false);
                else finger.SetAnimation(IxlaLia.FingerAnimations.Tap, IxlaLia.FingerAnimations.None, true);
        }

        public Tap SetLoops(int cycles) => base.SetLoops<Tap>(cycles, LoopType.Restart);
}
