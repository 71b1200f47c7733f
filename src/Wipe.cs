using DG.Tweening;
using UnityEngine;
/// <summary>
/// Like cleaning window with finger
/// </summary>
public class Wipe : IxlaLia.TutorialPrimitiveBase
{
        Tween tween;
        Vector3 cleanPosition;
        Transform parent=null;


        public Wipe(Vector3 cleanPosition) => this.cleanPosition = cleanPosition;
        public Wipe(Transform cleanTransform) => this.cleanPosition = cleanTransform.position;

        public override void Kill() => IxlaLia.FingerUtils.KillAndClear(tween);

        /// <summary>
        /// Create tween for animation
        /// </summary>
        protected override void CreateTweens()
        {
                base.CreateTweens();
                finger.transform.position = cleanPosition;
                Kill();
                // One wipe clip per step; SetLoops repeats it.
                tween = DOVirtual.Float(0, 1, IxlaLia.FingerUtils.WIPE_ANIM_LENGTH, (a) => { }).SetAs(tParams());             
        }

        /// <summary>
        /// Define animation for fingure.Here
        /// finger.SetAnimation(string animationname)
        /// Refer doc for animation name
        /// </summary>
        protected override void DefineAnimation()
        {
                base.DefineAnimation();
                // No follow-up clip is queued after the looping wipe clip.
                finger.SetAnimation(IxlaLia.FingerAnimations.Wipe, IxlaLia.FingerAnimations.None, true);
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

        public Wipe OnComplete(TweenCallback callback)=> base.OnComplete<Wipe>(callback);
        public Wipe SetDelay(float delay)=> base.SetDelay<Wipe>(delay);
        
        public Wipe SetParent(Transform parent)
        {
                this.parent = parent;
                // This reads the field when it runs, so calling SetParent again moves every
                // earlier callback to the newest parent.
                onUpdateCallbacks.Add(()=> finger.transform.position = this.parent.position);
                return this;
        }

        public Wipe SetLoops(int cycles)=> base.SetLoops<Wipe>(cycles, LoopType.Restart);

        public Wipe OnPause(TweenCallback callback) => base.OnPause<Wipe>(callback);

        public Wipe OnStart(TweenCallback callback) => base.OnStart<Wipe>(callback);

        public Wipe OnUpdate(TweenCallback callback)
        {
            onUpdateCallbacks.Add(callback);
            return this;
        }

        public Wipe OnStepComplete(TweenCallback callback) => base.OnStepComplete<Wipe>(callback);

        #endregion
}
