using DG.Tweening;
using UnityEngine;

/// <summary>
/// Picks up at the first of the given transforms, drags along the path through them and drops at
/// the last, once per loop.
/// </summary>
public class DragNDrop : Drag
{
        public DragNDrop(Transform[] path, float duration, PathType pathType, PathMode pathMode) : base(path, duration, pathType, pathMode)
        {
                // Each loop step picks up again.
                onStepCompleteCallbacks.Add(DefineAnimation);
        }

        /// <summary>
        /// Press, drag, release.
        /// </summary>
        protected override Tween Move() => DOTween.Sequence()
                .AppendInterval(IxlaLia.FingerUtils.TAP_DOWN_ANIM_LENGTH)
                .Append(base.Move())
                .AppendCallback(() => finger.SetAnimation(IxlaLia.FingerAnimations.Tap_Up, IxlaLia.FingerAnimations.None, false))
                .AppendInterval(IxlaLia.FingerUtils.TAP_UP_ANIM_LENGTH);
}
