using UnityEngine;

/// <summary>
/// Double-taps the specified transform once per loop; a slow double tap is two single taps.
/// </summary>
public class DoubleTap : Tap
{
        public DoubleTap(Transform tapTransform, bool slow = false) : base(tapTransform.position, slow) { }

        protected override float Length => slow ? 2 * IxlaLia.FingerUtils.TAP_ANIM_LENGTH : IxlaLia.FingerUtils.DOUBLE_TAP_ANIM_LENGTH;

        protected override void DefineAnimation()
        {
                if (slow) finger.SetAnimation(IxlaLia.FingerAnimations.Tap, IxlaLia.FingerAnimations.Tap, false);
                else finger.SetAnimation(IxlaLia.FingerAnimations.Double_Tap, IxlaLia.FingerAnimations.None, true);
        }
}
