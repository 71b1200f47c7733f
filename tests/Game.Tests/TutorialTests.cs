using IxlaLia;
using OBTAVEL;
using UnityEngine;
using Xunit;
using static Game.Tests.TestKit;

namespace Game.Tests
{
    /// <summary>The finger tutorial: its demo scene and the rules of its primitives.</summary>
    public class TutorialTests
    {
        static Finger Finger => Object.FindObjectOfType<Finger>();
        static Spine.TrackEntry Entry => Finger.GetComponent<Spine.Unity.SkeletonAnimation>().state.GetCurrent(0);
        static bool Shown => Finger.GetComponent<MeshRenderer>().enabled;

        /// <summary>The pointer pressed and released at the screen's centre, a frame each.</summary>
        static void Click()
        {
            Driver.PointerDown(new Vector2(960, 540));
            Driver.Step();
            Driver.PointerUp();
            Driver.Step();
        }

        /// <summary>The tutorial played in an empty scene.</summary>
        static FingerTutorial Play(FingerTutorial tutorial)
        {
            Reset();
            Driver.LoadScene("TutorialScene", () => { });
            TutorialController.SetTutorial(tutorial, true);
            return tutorial;
        }

        // The demo scene on a desktop: the finger drags along the path; a click hides it where it is
        // (a click only toggles), the next click brings it back and it plays on.
        [Fact]
        public void DemoClickHidesTheFingerAndTheNextShowsIt()
        {
            Load("FingerDemo", step: false);
            Driver.Platform = RuntimePlatform.WindowsPlayer;
            Driver.Run(0.5f);
            Assert.Equal("Tap_Down_Idle", Entry.Animation.Name);
            Assert.True(Shown);
            Assert.True(Finger.transform.position.x > Find("PathA").transform.position.x + 0.1f);

            Click();
            Vector3 at = Finger.transform.position;
            float time = Entry.TrackTime;
            Driver.Run(0.5f);
            Assert.False(Shown);
            Assert.Equal(at, Finger.transform.position);
            Assert.Equal(time, Entry.TrackTime);

            Click();
            Driver.Run(0.5f);
            Assert.True(Shown);
            at = Finger.transform.position;
            time = Entry.TrackTime;
            Driver.Step();
            Assert.NotEqual(at, Finger.transform.position);
            Assert.True(Entry.TrackTime > time);
        }

        // The demo scene on a phone: each touch toggles the finger and steps on, so the sixth touch
        // shows the seventh primitive, the tap on the path's middle point.
        [Fact]
        public void DemoTouchTogglesTheFingerAndStepsOn()
        {
            Load("FingerDemo");
            Driver.Run(0.5f);
            Assert.True(Shown);
            Assert.Equal("Tap_Down_Idle", Entry.Animation.Name);

            for (int touch = 1; touch <= 6; touch++)
            {
                Click();
                Driver.Run(0.2f);
                Assert.Equal(touch % 2 == 0, Shown);
            }
            Assert.Equal("Tap", Entry.Animation.Name);
            Assert.Equal(Find("PathB").transform.position, Finger.transform.position);
        }

        [Fact]
        public void TutorialPlaysEachPrimitiveForItsLoopsThenEndsAfterItsOwnLoops()
        {
            var tutorial = Play(new FingerTutorial(
                new Tap(new Vector3(1, 0, 0)).SetLoops(2),
                new Point(new Vector3(0, 1, 0), Directions.Left)).SetLoops(2));
            Driver.Step();
            Assert.Equal("Tap", Entry.Animation.Name);
            Assert.Equal(new Vector3(1, 0, 0), Finger.transform.position);

            // Two taps, then the point.
            Driver.Run(2 * FingerUtils.TAP_ANIM_LENGTH - 0.1f);
            Assert.Equal("Tap", Entry.Animation.Name);
            Assert.True(Driver.RunUntil(() => Entry.Animation.Name == "Point_Left", 0.2f));
            Assert.Equal(new Vector3(0, 1, 0), Finger.transform.position);

            // The second round, then the end: the finger is hidden.
            Assert.True(Driver.RunUntil(() => Entry.Animation.Name == "Tap", FingerUtils.POINT_ANIM_LENGTH + 0.1f));
            Assert.True(tutorial.IsPlaying);
            Assert.True(Driver.RunUntil(() => !tutorial.IsPlaying, 2 * FingerUtils.TAP_ANIM_LENGTH + FingerUtils.POINT_ANIM_LENGTH + 0.2f));
            Assert.False(Shown);
        }

        [Fact]
        public void NextStepWhileHiddenShowsTheNextPrimitiveOnShow()
        {
            var tutorial = Play(new FingerTutorial(
                new Tap(Vector3.zero).SetLoops(-1),
                new Tap(Vector3.one, true).SetLoops(-1)));
            Driver.Step();
            tutorial.Hide();
            tutorial.NextStep();
            Driver.Run(1);
            Assert.False(tutorial.IsPlaying);
            Assert.False(Shown);

            tutorial.Show();
            Driver.Step();
            Assert.Equal("Tap_Down", Entry.Animation.Name);
            Assert.Equal(Vector3.one, Finger.transform.position);
            // The slow tap releases after the press, and presses again on each loop.
            Assert.True(Driver.RunUntil(() => Entry.Animation.Name == "Tap_Up", FingerUtils.TAP_DOWN_ANIM_LENGTH + 0.1f));
            Assert.True(Driver.RunUntil(() => Entry.Animation.Name == "Tap_Down", FingerUtils.TAP_UP_ANIM_LENGTH + 0.1f));
        }
    }
}
