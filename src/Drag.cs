using System.Linq;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Drags along the path through the given transforms, pressed all the way.
/// </summary>
public class Drag : IxlaLia.TutorialPrimitiveBase
{
        Tween tween;
        Vector3[] path;
        PathType pathType;
        PathMode pathMode;

        public Drag(Transform[] path, float duration, PathType pathType, PathMode pathMode)
        {
                this.path = path.Select(t => t.position).ToArray();
                this.duration = duration;
                this.pathType = pathType;
                this.pathMode = pathMode;
        }

        public override void Kill() => IxlaLia.FingerUtils.KillAndClear(tween);

        /// <summary>
        /// Create tween for animation
        /// </summary>
        protected override void CreateTweens()
        {
                base.CreateTweens();
                // The path starts where the finger is put: on the first point.
                finger.transform.position = path[0];
                Kill();
                tween = Move().SetAs(tParams());
        }

        /// <summary>
        /// The move along the path, from the first point.
        /// </summary>
        protected virtual Tween Move() => finger.transform.DOPath(path.Skip(1).ToArray(), duration, pathType, pathMode);

        protected override void DefineAnimation()
        {
                base.DefineAnimation();
                finger.SetAnimation(IxlaLia.FingerAnimations.Tap_Down, IxlaLia.FingerAnimations.Tap_Down_Idle, true);
        }

        public Drag SetLoops(int cycles, LoopType type) => base.SetLoops<Drag>(cycles, type);
}
