/*
 * Holds the finger pressed down at a fixed point for a set time. DefineAnimation plays Tap_Down
 * and then a looping Tap_Down_Idle. CreateTweens places the finger and starts a value tween that
 * only carries the timing and the settings returned by tParams(). A negative duration means 1000
 * seconds, and SetParent makes the finger follow a transform on every update.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Taps the specified transform until this tutorial is stopped or paused
/// </summary>
public class TapNHold : IxlaLia.TutorialPrimitiveBase
{
        Tween tween;
        Vector3 tapPosition;
        Transform parent = null;
        public TapNHold(Vector3 tapPosition , float duration = -1) => Init(tapPosition,duration);
        /// <summary>
        /// The position is sampled once here; later movement of the transform is followed only
        /// through SetParent.
        /// </summary>
        public TapNHold(Transform tapTransform, float duration = -1)=>Init(tapTransform.position,duration);

        void Init(Vector3 tapPosition, float duration = -1)
        {
            this.duration = duration;
            this.tapPosition = tapPosition;
            // Runs whenever the base fires its step-complete callbacks, replaying the press
            // followed by the looping idle.
            onStepCompleteCallbacks.Add(() => finger.SetAnimation(IxlaLia.FingerAnimations.Tap_Down, IxlaLia.FingerAnimations.Tap_Down_Idle, true));
        }

        public override void Kill()=> IxlaLia.FingerUtils.KillAndClear(tween);

        /// <summary>
        /// Create tween for animation
        /// </summary>
        protected override void CreateTweens()
        {
                base.CreateTweens();
                finger.transform.position = tapPosition;
                Kill();
                // The substitution writes back to the field, so after the first run the duration
                // stays at 1000 instead of being negative again.
                if (duration < 0) duration = IxlaLia.FingerUtils.INFINITY;
                Debug.Log(duration);
                tween = DOVirtual.Float(0, 1, duration, (a) => { }).SetAs(tParams());
        }

        /// <summary>
        /// Define animation for fingure.Here
        /// finger.SetAnimation(string animationname)
        /// Refer doc for animation name
        /// </summary>
        protected override void DefineAnimation()
        {
                base.DefineAnimation();
                finger.SetAnimation(IxlaLia.FingerAnimations.Tap_Down, IxlaLia.FingerAnimations.Tap_Down_Idle,true);
                // Reparenting happens here rather than in SetParent, which only records the
                // transform and adds the follow callback.
                if (parent != null) finger.transform.parent = parent;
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

        #region MethodOverride

        public TapNHold OnComplete(TweenCallback callback) => base.OnComplete<TapNHold>(callback);

        public TapNHold SetDelay(float delay) => base.SetDelay<TapNHold>(delay);
        
        public TapNHold SetParent(Transform parent)
        {
            this.parent = parent;
            // The lambda captures the parent argument, so on every update the finger snaps to that
            // transform's current position.
            onUpdateCallbacks.Add(() => finger.transform.position = parent.position);
            return this;
        }

        public TapNHold OnPause(TweenCallback callback) => base.OnPause<TapNHold>(callback);

        public TapNHold OnStart(TweenCallback callback) => base.OnStart<TapNHold>(callback);

        public TapNHold SetLoops(int cycles, LoopType type) => base.SetLoops<TapNHold>(cycles, type);

        public TapNHold OnUpdate(TweenCallback callback)
        {
            onUpdateCallbacks.Add(callback);
            return this;
        }

        #endregion
}
