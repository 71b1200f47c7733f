using DG.Tweening;
using UnityEngine;

/// <summary>
/// Double-taps the specified transform once per loop; a slow double tap is two single taps.
/// </summary>
public class DoubleTap : IxlaLia.TutorialPrimitiveBase
{
        Tween tween;
        Vector3 tapPosition;
        bool slow;

        public DoubleTap(Transform tapTransform, bool slow = false)
        {
                tapPosition = tapTransform.position;
                this.slow = slow;
                // The two taps play once, so each loop step plays them again.
                if (slow) onStepCompleteCallbacks.Add(DefineAnimation);
        }

        public override void Kill() => IxlaLia.FingerUtils.KillAndClear(tween);

        /// <summary>
        /// Create tween for animation
        /// </summary>
        protected override void CreateTweens()
        {
                base.CreateTweens();
                finger.transform.position = tapPosition;
                Kill();
                float length = slow ? 2 * IxlaLia.FingerUtils.TAP_ANIM_LENGTH : IxlaLia.FingerUtils.DOUBLE_TAP_ANIM_LENGTH;
                tween = DOVirtual.Float(0, 1, length, (a) => { }).SetAs(tParams());
        }

        protected override void DefineAnimation()
        {
                base.DefineAnimation();
                if (slow) finger.SetAnimation(IxlaLia.FingerAnimations.Tap, IxlaLia.FingerAnimations.Tap, false);
                else finger.SetAnimation(IxlaLia.FingerAnimations.Double_Tap, IxlaLia.FingerAnimations.None, true);
        }

        public DoubleTap SetLoops(int cycles) => base.SetLoops<DoubleTap>(cycles, LoopType.Restart);
}
