using DG.Tweening;
using UnityEngine;

/// <summary>
/// Swipes from one point to another, or in place on a transform in the given direction.
/// </summary>
public class Swipe : IxlaLia.TutorialPrimitiveBase
{
        Tween tween;
        Vector3 from;
        Vector3 to;
        Directions direction;

        public Swipe(Vector3 from, Vector3 to)
        {
                this.from = from;
                this.to = to;
                // The clip is the one of the main direction of the move.
                Vector3 move = to - from;
                if (Mathf.Abs(move.x) > Mathf.Abs(move.y)) direction = move.x > 0 ? Directions.Right : Directions.Left;
                else direction = move.y > 0 ? Directions.Up : Directions.Down;
        }

        public Swipe(Transform swipeTransform, Directions direction)
        {
                from = to = swipeTransform.position;
                this.direction = direction;
        }

        public override void Kill() => IxlaLia.FingerUtils.KillAndClear(tween);

        /// <summary>
        /// Create tween for animation
        /// </summary>
        protected override void CreateTweens()
        {
                base.CreateTweens();
                finger.transform.position = from;
                Kill();
                // Every direction's clip is taken to be as long as Swipe_Up.
                tween = finger.transform.DOMove(to, IxlaLia.FingerUtils.SWIPE_ANIM_LEENGTH).SetAs(tParams());
        }

        protected override void DefineAnimation()
        {
                base.DefineAnimation();
                finger.SetAnimation("Swipe_" + direction.ToString(), IxlaLia.FingerAnimations.None, true);
        }

        public Swipe SetLoops(int cycles) => base.SetLoops<Swipe>(cycles, LoopType.Restart);
}
