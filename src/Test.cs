/*
 * Awake initialises FingerManager, chains one of each finger primitive into a FingerTutorial over
 * transforms set in the Inspector, and plays it. Check is registered as the tutorial's update
 * callback, so input is read only while the tutorial is updating. Through Check the user can show,
 * hide and step through the primitives.
 */
using IxlaLia;
using UnityEngine;

public class Test : MonoBehaviour
{
        /// <summary>
        /// array needs at least two entries, because index 1 is read; array2 needs at least one;
        /// array3 is not read here.
        /// </summary>
        public Transform[] array;
        public Transform[] array2;
        public Transform[] array3;
        FingerTutorial finger;
        private void Awake()
        {
                FingerManager.Init();

                // Primitives are passed in the order they run. The Swipe built from two positions
                // is listed twice, and Shake is both placed at array[0] and parented to it so it
                // tracks that transform.
                finger = new FingerTutorial(
                        new Drag(array, 2, DG.Tweening.PathType.Linear, DG.Tweening.PathMode.Full3D).SetLoops(-1, DG.Tweening.LoopType.Restart),
                        new Drag(array, 2, DG.Tweening.PathType.Linear, DG.Tweening.PathMode.Full3D).SetLoops(-1, DG.Tweening.LoopType.Yoyo),
                        new Drag(array, 2, DG.Tweening.PathType.CatmullRom, DG.Tweening.PathMode.Full3D).SetLoops(3, DG.Tweening.LoopType.Restart),
                        new DragNDrop(array, 2, DG.Tweening.PathType.Linear, DG.Tweening.PathMode.Full3D).SetLoops(-1, DG.Tweening.LoopType.Restart),
                        new DragNDrop(array, 2, DG.Tweening.PathType.CatmullRom, DG.Tweening.PathMode.Full3D).SetLoops(-1, DG.Tweening.LoopType.Restart),
                        new Swipe(array2[0].position, array[array.Length-1].position).SetLoops(-1),
                        new Tap(array[1].position).SetLoops(-1),
                        new Tap(array[1].position,true).SetLoops(-1),
                        new Swipe(array2[0].position, array[array.Length - 1].position).SetLoops(-1),
                        new Swipe(array2[0],Directions.Left).SetLoops(-1),
                        new Swipe(array2[0],Directions.Right).SetLoops(-1),
                        new Swipe(array2[0],Directions.Up).SetLoops(-1),
                        new Swipe(array2[0],Directions.Down).SetLoops(-1),
                        new Twist(array[0].position, RotationType.ClockWise).SetLoops(-1),
                        new Shake(array[0]).SetLoops(-1).SetParent(array[0]),
                        new Twist(array[0].position, RotationType.CounterClockWise).SetLoops(-1),
                        new Point(array[0].position,Directions.Right).SetLoops(-1),
                        new Point(array[0].position,Directions.Left).SetLoops(-1),
                        new Point(array[0].position,Directions.Up).SetLoops(-1),
                        new Point(array[0].position,Directions.Down).SetLoops(-1),
                        new Wipe(array[0]).SetLoops(5),
                        new DoubleTap(array[0],false).SetLoops(-1)
                        ).SetLoops(1000).OnUpdate(()=> Check());

                finger.Play();
        }
        private void Check()
        {
                // A touch counts once, on the frame it begins.
                if (Input.GetMouseButtonDown(0) || (Input.touchCount>0 && Input.GetTouch(0).phase == TouchPhase.Began)) {
                        // IsPlaying decides the toggle: a press while playing hides the finger,
                        // and a press while not playing shows it again.
                        if (finger.IsPlaying)
                        {
                                finger.Hide();
                        }
                        else {
                                finger.Show();
                        }
                }
                // A touch also triggers NextStep, so on a touch screen one tap both toggles the
                // finger and steps on.
                if (Input.GetMouseButtonDown(1) || (Input.touchCount>0 && Input.GetTouch(0).phase == TouchPhase.Began)) {
                        // The right mouse button advances to the next primitive without changing
                        // visibility.
                        finger.NextStep();
                }

        }
}
