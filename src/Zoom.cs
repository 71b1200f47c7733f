/*
 * Plays a zoom gesture with the finger at a fixed point. DefineAnimation picks the clip "Zoom_"
 * plus the ZoomType name. CreateTweens places the finger and runs a value tween lasting
 * ZOOM_ANIM_LENGTH that carries the settings from tParams(). That length is read from Zoom_In
 * only, so every zoom type uses it.
 */
using DG.Tweening;
using UnityEngine;
/// <summary>
/// Zoom In or Out 
/// </summary>
public class Zoom : IxlaLia.TutorialPrimitiveBase
{
        Tween tween;
        Vector3 zoomPosition;
        ZoomType type;
        public Zoom(Vector3 zoomPosition, ZoomType zoomType)=> Init(zoomType, zoomPosition);
        /// <summary>
        /// The position is sampled once; the finger does not follow the transform afterwards.
        /// </summary>
        public Zoom(Transform zoomTransform, ZoomType zoomType) => Init(zoomType, zoomTransform.position);
        void Init(ZoomType zoomType, Vector3 zoomPosition)
        {
                type = zoomType;
                this.zoomPosition = zoomPosition;
        }

        public override void Kill() => IxlaLia.FingerUtils.KillAndClear(tween);

        /// <summary>
        /// Create tween for animation
        /// </summary>
        protected override void CreateTweens()
        {
                base.CreateTweens();
                finger.transform.position = zoomPosition;
                Kill();
                // This logging callback is appended on each CreateTweens call, so repeated runs
                // add one more each time.
                onStepCompleteCallbacks.Add(() => {
                        Debug.Log("Step Complete");
                });
                tween = DOVirtual.Float(0, 1, IxlaLia.FingerUtils.ZOOM_ANIM_LENGTH, (a) => { }).SetAs(tParams());
        }

        /// <summary>
        /// Define animation for fingure.Here
        /// finger.SetAnimation(string animationname)
        /// Refer doc for animation name
        /// </summary>
        protected override void DefineAnimation()
        {
                base.DefineAnimation();
                // Enum names must match the clip suffixes in the skeleton; for example, a member
                // named In gives Zoom_In.
                finger.SetAnimation("Zoom_" + type.ToString(), string.Empty, true);
        }

        public override void Pause() =>finger.Pause();

        /// <summary>
        /// Complete this primitive and kill all tweens
        /// </summary>
        public override void Complete()
        {
                Kill();
                StartCallbacks(onCompleteCallbacks);
                // Unlike the Complete of TapNHold, Twist and Wipe, this one also clears the tween
                // field after the callbacks have run.
                tween = null;
        }


        //Below are set of methods that help modification of behaviour of DOTween library

        #region Method Overrides

        public Zoom OnComplete(TweenCallback callback) => base.OnComplete<Zoom>(callback);
        public Zoom SetDelay(float delay)=>base.SetDelay<Zoom>(delay);

        public Zoom SetParent(Transform parent)
        {
                // Reparents immediately and adds no update callback, so the finger moves with the
                // parent only through the transform hierarchy.
                finger.transform.parent = parent;
                return this;
        }


        public Zoom SetLoops(int cycles)=> base.SetLoops<Zoom>(cycles, LoopType.Restart);
        public Zoom OnPause(TweenCallback callback) => base.OnPause<Zoom>(callback);

        public Zoom OnStart(TweenCallback callback) => base.OnStart<Zoom>(callback);

        public Zoom OnUpdate(TweenCallback callback)
        {
                onUpdateCallbacks.Add(callback);
                return this;
        }

        public Zoom OnStepComplete(TweenCallback callback) => base.OnStepComplete<Zoom>(callback);

        #endregion

}
