using System.Reflection;
using IxlaLia;
using OBTAVEL;
using Spine.Unity;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class TutorialTests
    {
        static Finger Finger => Object.FindObjectOfType<Finger>();
        static Spine.TrackEntry Entry => Finger.GetComponent<SkeletonAnimation>().state.GetCurrent(0);
        static bool Shown => Finger.GetComponent<MeshRenderer>().enabled;

        static Transform Place(string name, float x, float y)
        {
            var t = new GameObject(name).transform;
            t.position = new Vector3(x, y, 0);
            return t;
        }

        static void Click()
        {
            Driver.PointerDown(new Vector2(100, 100));
            Driver.Step();
            Driver.PointerUp();
            Driver.Step();
        }

        // G15, the demo scene of Test.cs: the finger drags along the path; a click hides it where it
        // is, the next click brings it back and it plays on.
        [Fact]
        public void DemoClickHidesTheFingerAndTheNextShowsIt()
        {
            Driver.Reset();
            // A desktop: a click only toggles (a touch would also step on).
            Driver.Platform = RuntimePlatform.WindowsPlayer;
            Driver.LoadScene("TutorialDemo", () =>
            {
                var demo = new GameObject("Demo").AddComponent<Test>();
                demo.array = new[] { Place("A", 0, 0), Place("B", 2, 0), Place("C", 2, 2) };
                demo.array2 = new[] { Place("D", -2, 0) };
            });
            Driver.Run(0.5f);
            Assert.Equal("Tap_Down_Idle", Entry.Animation.Name);
            Assert.True(Shown);
            Assert.True(Finger.transform.position.x > 0.1f);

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

        // G15 on the first visit of a mini-game: the finger wipes where the forest is sprayed, then
        // hides; the next visit on the same device shows no tutorial.
        [Fact]
        public void ForestShowsItsTutorialOnlyOnTheFirstVisit()
        {
            Driver.Reset();
            System.Action build = () =>
            {
                var game = new GameObject("Game").AddComponent<ValnoVik.MiniGameForestExtinguish>();
                typeof(ValnoVik.MiniGameForestExtinguish)
                    .GetField("m_FireHose", BindingFlags.NonPublic | BindingFlags.Instance)
                    .SetValue(game, new GameObject("Hose"));
            };
            Driver.LoadScene("GameForestExtinguish", build);
            Driver.Step();
            Assert.Equal("Wipe", Entry.Animation.Name);
            Assert.Equal(Vector3.zero, Finger.transform.position);
            Assert.True(Driver.RunUntil(() => !Shown, 2 * FingerUtils.WIPE_ANIM_LENGTH + 0.2f));

            Driver.LoadScene("GameForestExtinguish", build);
            Driver.Run(1);
            Assert.Null(Finger);
        }

        [Fact]
        public void TutorialPlaysEachPrimitiveForItsLoopsThenEndsAfterItsOwnLoops()
        {
            Driver.Reset();
            Driver.LoadScene("TutorialScene", () => { });
            var tutorial = new FingerTutorial(
                new Tap(new Vector3(1, 0, 0)).SetLoops(2),
                new Point(new Vector3(0, 1, 0), Directions.Left)).SetLoops(2);
            TutorialController.SetTutorial(tutorial, true);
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
        public void NextStepSkipsAnEndlessPrimitive()
        {
            Driver.Reset();
            Driver.LoadScene("TutorialScene", () => { });
            var tutorial = new FingerTutorial(
                new Tap(Vector3.zero).SetLoops(-1),
                new Swipe(Place("Target", 0, 0), Directions.Down).SetLoops(-1));
            TutorialController.SetTutorial(tutorial, true);
            Driver.Run(5);
            Assert.Equal("Tap", Entry.Animation.Name);

            tutorial.NextStep();
            Driver.Step();
            Assert.Equal("Swipe_Down", Entry.Animation.Name);
            Assert.True(tutorial.IsPlaying);
        }

        [Fact]
        public void NextStepWhileHiddenShowsTheNextPrimitiveOnShow()
        {
            Driver.Reset();
            Driver.LoadScene("TutorialScene", () => { });
            var tutorial = new FingerTutorial(
                new Tap(Vector3.zero).SetLoops(-1),
                new Tap(Vector3.one, true).SetLoops(-1));
            TutorialController.SetTutorial(tutorial, true);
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
