using System.Linq;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Picks up at the first of the given transforms, drags along the path through them and drops at
/// the last, once per loop.
/// </summary>
public class DragNDrop : IxlaLia.TutorialPrimitiveBase
{
        Tween tween;
        Vector3[] path;
        PathType pathType;
        PathMode pathMode;

        public DragNDrop(Transform[] path, float duration, PathType pathType, PathMode pathMode)
        {
                this.path = path.Select(t => t.position).ToArray();
                this.duration = duration;
                this.pathType = pathType;
                this.pathMode = pathMode;
                // Each loop step picks up again.
                onStepCompleteCallbacks.Add(DefineAnimation);
        }

        public override void Kill() => IxlaLia.FingerUtils.KillAndClear(tween);

        /// <summary>
        /// Create tween for animation: press, drag, release.
        /// </summary>
        protected override void CreateTweens()
        {
                base.CreateTweens();
                finger.transform.position = path[0];
                Kill();
                tween = DOTween.Sequence()
                        .AppendInterval(IxlaLia.FingerUtils.TAP_DOWN_ANIM_LENGTH)
                        .Append(finger.transform.DOPath(path.Skip(1).ToArray(), duration, pathType, pathMode))
                        .AppendCallback(() => finger.SetAnimation(IxlaLia.FingerAnimations.Tap_Up, IxlaLia.FingerAnimations.None, false))
                        .AppendInterval(IxlaLia.FingerUtils.TAP_UP_ANIM_LENGTH)
                        .SetAs(tParams());
        }

        protected override void DefineAnimation()
        {
                base.DefineAnimation();
                finger.SetAnimation(IxlaLia.FingerAnimations.Tap_Down, IxlaLia.FingerAnimations.Tap_Down_Idle, true);
        }

        public DragNDrop SetLoops(int cycles, LoopType type) => base.SetLoops<DragNDrop>(cycles, type);
}
