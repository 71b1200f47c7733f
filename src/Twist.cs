using DG.Tweening;
using UnityEngine;

/// <summary>
/// Twists around the specified transform.It does not stop or pause
/// </summary>
public class Twist : IxlaLia.TutorialPrimitiveBase
{
        Tween tween;
        Vector3 twistPosition;
        RotationType rotationType;

        public Twist(Vector3 twistPosition, RotationType rotationType) => Init(twistPosition, rotationType);
        public Twist(Transform twistTransform, RotationType rotationType) => Init(twistTransform.position, rotationType);

        void Init(Vector3 twistPosition, RotationType rotationType)
        {
                this.rotationType = rotationType;
                this.twistPosition = twistPosition;
        }
        public override void Kill() => IxlaLia.FingerUtils.KillAndClear(tween);

        /// <summary>
        /// Create tween for animation
        /// </summary>
        protected override void CreateTweens()
        {
                base.CreateTweens();
                finger.transform.position = twistPosition;
                // Killing after the move leaves no older tween running when the new one starts.
                Kill();
                // Every twist step lasts as long as the clockwise clip, so the counter-clockwise
                // clip is assumed to be the same length.
                tween = DOVirtual.Float(0, 1, IxlaLia.FingerUtils.TWIST_ANIM_LENGTH, (a) => { }).SetAs(tParams());
        }

        /// <summary>
        /// Define animation for fingure.Here
        /// finger.SetAnimation(string animationname)
        /// Refer doc for animation name
        /// </summary>
        protected override void DefineAnimation()
        {
                base.DefineAnimation();
                // The clip name is built from the enum name, so each RotationType value needs a
                // matching Twist_ clip in the skeleton.
                finger.SetAnimation("Twist_" + rotationType.ToString(), string.Empty, true);
        }

        public override void Pause() => finger.Pause();

        /// <summary>
        /// Complete this primitive and kill all tweens
        /// </summary>
        public override void Complete()
        {
                Kill();
                StartCallbacks(onCompleteCallbacks);
        }

        //Below are set of methods that help modification of behaviour of DOTween library

        #region MethodOverrides

        public Twist OnComplete(TweenCallback callback) => base.OnComplete<Twist>(callback);

        public Twist SetDelay(float delay) => base.SetDelay<Twist>(delay);

        public Twist SetParent(Transform parent)
        {
                // This reparents at once, unlike TapNHold, so the finger must already exist when
                // SetParent is called.
                finger.transform.parent = parent;
                onUpdateCallbacks.Add(() => finger.transform.position = parent.position);
                return this;
        }
        public Twist SetLoops(int cycles) => base.SetLoops<Twist>(cycles, LoopType.Restart);

        public Twist OnPause(TweenCallback callback)=> base.OnPause<Twist>(callback);

        public Twist OnStart(TweenCallback callback) => base.OnStart<Twist>(callback);

        public Twist OnUpdate(TweenCallback callback)
        {
                onUpdateCallbacks.Add(callback);
                return this;
        }

        public Twist OnStepComplete(TweenCallback callback) => base.OnStepComplete<Twist>(callback);

        #endregion
}
