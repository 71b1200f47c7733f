using DG.Tweening;
using UnityEngine;

/// <summary>
/// Shakes on the specified transform, as if shaking it loose.
/// </summary>
public class Shake : IxlaLia.TutorialPrimitiveBase
{
        Tween tween;
        Vector3 shakePosition;
        Transform parent = null;

        public Shake(Transform shakeTransform) => shakePosition = shakeTransform.position;

        public override void Kill() => IxlaLia.FingerUtils.KillAndClear(tween);

        /// <summary>
        /// Create tween for animation
        /// </summary>
        protected override void CreateTweens()
        {
                base.CreateTweens();
                finger.transform.position = shakePosition;
                Kill();
                tween = DOVirtual.Float(0, 1, IxlaLia.FingerUtils.SHAKE_ANIM_LENGTH, (a) => { }).SetAs(tParams());
        }

        protected override void DefineAnimation()
        {
                base.DefineAnimation();
                finger.SetAnimation(IxlaLia.FingerAnimations.Shake, IxlaLia.FingerAnimations.None, true);
                // Applied here, as in TapNHold, because the finger may not be made when SetParent is called.
                if (parent != null) finger.transform.parent = parent;
        }

        public Shake SetLoops(int cycles) => base.SetLoops<Shake>(cycles, LoopType.Restart);

        /// <summary>
        /// The finger goes under the parent and follows it each update.
        /// </summary>
        public Shake SetParent(Transform parent)
        {
                this.parent = parent;
                onUpdateCallbacks.Add(() => finger.transform.position = parent.position);
                return this;
        }
}
