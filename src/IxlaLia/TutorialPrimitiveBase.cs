using System.Collections.Generic;
using DG.Tweening;

namespace IxlaLia
{
        /// <summary>
        /// One gesture of a finger tutorial. A primitive sets the finger's clip (DefineAnimation) and
        /// builds a tween that times the gesture (CreateTweens) with the loops, delay and callbacks
        /// gathered here (tParams). The tutorial plays its primitives in turn.
        /// </summary>
        public abstract class TutorialPrimitiveBase
        {
                /// <summary>
                /// Length of one step in seconds, for primitives that are given one.
                /// </summary>
                protected float duration;
                protected readonly List<TweenCallback> onStepCompleteCallbacks = new List<TweenCallback>();
                protected readonly List<TweenCallback> onUpdateCallbacks = new List<TweenCallback>();
                protected internal readonly List<TweenCallback> onCompleteCallbacks = new List<TweenCallback>();
                readonly List<TweenCallback> onPauseCallbacks = new List<TweenCallback>();
                readonly List<TweenCallback> onStartCallbacks = new List<TweenCallback>();
                float delay;
                int loops = 1;
                LoopType loopType = LoopType.Restart;

                /// <summary>
                /// The one finger of the scene, made when first needed.
                /// </summary>
                protected Finger finger => FingerManager.Finger;

                /// <summary>
                /// Starts the gesture from its beginning.
                /// </summary>
                internal void Play()
                {
                        DefineAnimation();
                        CreateTweens();
                }

                protected virtual void CreateTweens() { }

                protected virtual void DefineAnimation() { }

                /// <summary>
                /// Stops the finger's clip where it is.
                /// </summary>
                public virtual void Pause() => finger.Pause();

                /// <summary>
                /// Ends the gesture now, as if its loops were done.
                /// </summary>
                public virtual void Complete()
                {
                        Kill();
                        StartCallbacks(onCompleteCallbacks);
                }

                /// <summary>
                /// Stops the gesture's tweens without completing them.
                /// </summary>
                public abstract void Kill();

                protected static void StartCallbacks(List<TweenCallback> callbacks)
                {
                        // A callback may add to the list (Zoom adds on each run), so it is copied first.
                        foreach (var callback in callbacks.ToArray()) callback();
                }

                /// <summary>
                /// Loops, delay and callbacks of this primitive, for the tween it builds.
                /// </summary>
                protected TweenParams tParams() => new TweenParams()
                        .SetLoops(loops, loopType)
                        .SetDelay(delay)
                        .OnStart(() => StartCallbacks(onStartCallbacks))
                        .OnUpdate(() => StartCallbacks(onUpdateCallbacks))
                        .OnPause(() => StartCallbacks(onPauseCallbacks))
                        .OnStepComplete(() => StartCallbacks(onStepCompleteCallbacks))
                        .OnComplete(() => StartCallbacks(onCompleteCallbacks));

                protected T OnComplete<T>(TweenCallback callback) where T : TutorialPrimitiveBase
                {
                        onCompleteCallbacks.Add(callback);
                        return (T)this;
                }

                protected T SetDelay<T>(float delay) where T : TutorialPrimitiveBase
                {
                        this.delay = delay;
                        return (T)this;
                }

                protected T OnPause<T>(TweenCallback callback) where T : TutorialPrimitiveBase
                {
                        onPauseCallbacks.Add(callback);
                        return (T)this;
                }

                protected T OnStart<T>(TweenCallback callback) where T : TutorialPrimitiveBase
                {
                        onStartCallbacks.Add(callback);
                        return (T)this;
                }

                /// <summary>
                /// Steps of the gesture; -1 repeats it until the tutorial moves on.
                /// </summary>
                protected T SetLoops<T>(int cycles, LoopType type) where T : TutorialPrimitiveBase
                {
                        loops = cycles;
                        loopType = type;
                        return (T)this;
                }

                protected T OnStepComplete<T>(TweenCallback callback) where T : TutorialPrimitiveBase
                {
                        onStepCompleteCallbacks.Add(callback);
                        return (T)this;
                }
        }
}
