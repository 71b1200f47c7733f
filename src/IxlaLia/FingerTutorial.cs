using DG.Tweening;

namespace IxlaLia
{
        /// <summary>
        /// Shows the player a gesture with the finger: plays its primitives in turn, each for its
        /// own loops, then starts over until its own loops are done, and hides the finger.
        /// </summary>
        public class FingerTutorial
        {
                readonly TutorialPrimitiveBase[] primitives;
                TweenCallback onUpdate;
                int loops = 1;
                int doneLoops;
                int step;
                bool stepDone;

                public FingerTutorial(params TutorialPrimitiveBase[] primitives)
                {
                        this.primitives = primitives;
                        foreach (var primitive in primitives)
                        {
                                var p = primitive;
                                // The next step starts on the next frame, outside the ending tween's callbacks.
                                p.onCompleteCallbacks.Add(() => { if (IsPlaying && primitives[step] == p) stepDone = true; });
                        }
                }

                public bool IsPlaying { get; private set; }

                /// <summary>
                /// Rounds of all the primitives; -1 repeats them for ever.
                /// </summary>
                public FingerTutorial SetLoops(int loops)
                {
                        this.loops = loops;
                        return this;
                }

                /// <summary>
                /// Called every frame while the finger is there, shown or hidden.
                /// </summary>
                public FingerTutorial OnUpdate(TweenCallback callback)
                {
                        onUpdate += callback;
                        return this;
                }

                /// <summary>
                /// Takes the finger (from any tutorial using it) and plays from the first primitive.
                /// </summary>
                public void Play()
                {
                        var finger = FingerManager.Finger;
                        if (finger.tutorial != null && finger.tutorial != this) finger.tutorial.Hide();
                        finger.tutorial = this;
                        step = 0;
                        doneLoops = 0;
                        Show();
                }

                /// <summary>
                /// Stops the current primitive and hides the finger.
                /// </summary>
                public void Hide()
                {
                        IsPlaying = false;
                        stepDone = false;
                        primitives[step].Kill();
                        primitives[step].Pause();
                        FingerManager.Finger.SetVisible(false);
                }

                /// <summary>
                /// Shows the finger again and plays the current primitive from its start.
                /// </summary>
                public void Show()
                {
                        IsPlaying = true;
                        FingerManager.Finger.SetVisible(true);
                        primitives[step].Play();
                }

                /// <summary>
                /// Ends the current primitive and moves on to the next.
                /// </summary>
                public void NextStep()
                {
                        primitives[step].Complete();
                        if (!IsPlaying) Advance();
                }

                internal void Tick()
                {
                        if (stepDone)
                        {
                                stepDone = false;
                                Advance();
                        }
                        onUpdate?.Invoke();
                }

                /// <summary>
                /// Stops the tweens of the current primitive; the finger is gone.
                /// </summary>
                internal void Stop()
                {
                        IsPlaying = false;
                        primitives[step].Kill();
                }

                void Advance()
                {
                        if (++step == primitives.Length)
                        {
                                step = 0;
                                if (loops >= 0 && ++doneLoops >= loops)
                                {
                                        doneLoops = 0;
                                        if (IsPlaying) Hide();
                                        return;
                                }
                        }
                        if (IsPlaying) primitives[step].Play();
                }
        }
}
