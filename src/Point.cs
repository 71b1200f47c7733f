using DG.Tweening;
using UnityEngine;

/// <summary>
/// Points at the specified position from the given side.
/// </summary>
public class Point : IxlaLia.TutorialPrimitiveBase
{
        Tween tween;
        Vector3 pointPosition;
        Directions direction;

        public Point(Vector3 pointPosition, Directions direction)
        {
                this.pointPosition = pointPosition;
                this.direction = direction;
        }

        public override void Kill() => IxlaLia.FingerUtils.KillAndClear(tween);

        /// <summary>
        /// Create tween for animation
        /// </summary>
        protected override void CreateTweens()
        {
                base.CreateTweens();
                finger.transform.position = pointPosition;
                Kill();
                // Every direction's clip is taken to be as long as Point_Up.
                tween = DOVirtual.Float(0, 1, IxlaLia.FingerUtils.POINT_ANIM_LENGTH, (a) => { }).SetAs(tParams());
        }

        protected override void DefineAnimation()
        {
                base.DefineAnimation();
                finger.SetAnimation("Point_" + direction.ToString(), IxlaLia.FingerAnimations.None, true);
        }

        public Point SetLoops(int cycles) => base.SetLoops<Point>(cycles, LoopType.Restart);
}
