using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using OBTAVEL;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using ValnoVik;
using Xunit;
using static Game.Tests.TestKit;

namespace Game.Tests
{
    /// <summary>The slicing scenes and the pot's sling and label.</summary>
    public class SliceSceneTests
    {
        /// <summary>Loads the scene and presses its play button; the game starts once the click clip ends.</summary>
        static void Play(string scene)
        {
            Load(scene, 5);
            Driver.Tap(Find("PlayButton"));
            Driver.Run(1);
        }

        /// <summary>A fast drag: down, then moves of the step, one a frame, then up.</summary>
        static void Drag(Vector2 from, Vector2 step, int moves)
        {
            Driver.PointerDown(from);
            Driver.Step();
            for (int i = 1; i <= moves; i++)
            {
                Driver.PointerMove(from + step * i);
                Driver.Step();
            }
            Driver.PointerUp();
            Driver.Step();
        }

        /// <summary>Upward fast drags through the middle of the screen (over the pot) until the condition holds.</summary>
        static bool SweepUntil(System.Func<bool> done)
        {
            for (int i = 0; i < 600 && !done(); i++) Drag(new Vector2(960, 150), new Vector2(0, 100), 8);
            return done();
        }

        static SpriteRenderer Piece(int i) => Get<SpriteRenderer>("Picture " + i);

        /// <summary>A flying object (not on its way in, not yet cut) whose centre lies on screen within the x range.</summary>
        static GameObject Flying<T>(float minX, float maxX, System.Func<T, bool> free) where T : Component
        {
            GameObject found = null;
            Driver.RunUntil(() => (found = Object.FindObjectsOfType<T>().Where(free).Select(o => o.gameObject)
                .FirstOrDefault(o => o.transform.position.x > minX && o.transform.position.x < maxX && Mathf.Abs(o.transform.position.y) < 4)) != null, 20);
            return found;
        }

        static bool Cut(GameObject go) => !go.GetComponent<BoxCollider2D>().enabled;

        // Fast drags over the pot cut the flying ice, each second cut reveals a part of the
        // picture; the 36th cut ends the game and leads to the volcano.
        [Fact]
        public void FastDragsOverThePotRevealThePictureAndLeadToTheVolcano()
        {
            Play("GameSlice");
            Assert.Equal(0f, Piece(0).color.a);
            Assert.True(SweepUntil(() => Piece(0).color.a > 0));
            Assert.Contains(Object.FindObjectsOfType<SliceObject>(), o => o.sliced);

            Assert.True(SweepUntil(() => Piece(17).color.a > 0));
            // The 35th cut shows the last part; one more wins, and the volcano loads 2 s later.
            Assert.True(SweepUntil(() => Active == "GameVolcanoExtinguish"));
        }

        // The conveyors run and bring the rocks in; the cuts over the pot fill the bar; the 36th
        // stops the conveyors and shows NextLevel, whose button leads to the flood.
        [Fact]
        public void RockCutsFillTheBarAndNextLevelLeadsToTheFlood()
        {
            Play("GameSliceRock");
            var conveyor = Get<SkeletonAnimation>("ConveyorLeft");
            Assert.Equal("Move", Anim(conveyor));
            var bar = Get<Image>("FillBar");
            Assert.Equal(0f, bar.fillAmount);

            Assert.True(SweepUntil(() => Find("NextButton") != null));
            Assert.Equal(1f, bar.fillAmount);
            Assert.False(Object.FindObjectOfType<SliceRockTrigger>().isActive);   // Stop put the trail away
            Assert.Equal(1f, Piece(17).color.a);
            Assert.NotEqual("Move", conveyor.state.GetCurrent(0)?.Animation.Name);

            TapNext();
            Assert.True(Driver.RunUntil(() => Active == "GameFloodExtinguish", 10));
            Assert.Equal(1f, Time.timeScale);
        }

        // A slow drag does not cut: the trail put down on an object without moving fast passes it.
        [Fact]
        public void SlowDragDoesNotCut()
        {
            Play("GameSlice");
            var ice = Flying<SliceObject>(-6, 6, o => o.GetComponent<BoxCollider2D>().enabled);
            Vector2 at = Driver.ScreenPointOf(ice);
            Driver.PointerMove(at);
            Driver.Step();
            Driver.PointerDown(at);
            for (int i = 0; i < 30; i++)
            {
                Driver.PointerMove(at += new Vector2(5, 0));
                Driver.Step();
            }
            Assert.False(Cut(ice));
        }

        // A cut beside the pot slows the object but counts nothing: no part of the picture shows.
        [Fact]
        public void CutBesideThePotCountsNothing()
        {
            Play("GameSlice");
            var ice = Flying<SliceObject>(-7, -4, o => o.GetComponent<BoxCollider2D>().enabled);
            Drag(Driver.ScreenPointOf(ice) - new Vector2(0, 300), new Vector2(0, 100), 6);
            Assert.True(Cut(ice));
            Assert.False(ice.GetComponent<SliceObject>().sliced);
            Driver.Run(1);
            Assert.Equal(0f, Piece(0).color.a);
        }

        // A rock still riding its conveyor in cannot be cut.
        [Fact]
        public void RockOnTheConveyorCannotBeCut()
        {
            Play("GameSliceRock");
            var rock = Flying<SliceRockObject>(-9, 9, o => !o.isActive && o.gameObject.activeSelf);
            Drag(Driver.ScreenPointOf(rock) - new Vector2(0, 300), new Vector2(0, 100), 6);
            Assert.False(Cut(rock));
        }

        // The pot's sling draws a line per hook and rim, and a line follows its points.
        [Fact]
        public void SlingLinesFollowTheirPoints()
        {
            Load("GameSliceRock", 5);
            var lines = Find("Sling").GetComponentsInChildren<LineRenderer>();
            Assert.Equal(2, lines.Length);
            Assert.Equal(Find("HookL").transform.position, lines[0].GetPosition(0));
            Assert.Equal(Find("RimR").transform.position, lines[1].GetPosition(1));

            Find("Pot").transform.position += new Vector3(1, 2, 0);
            Driver.Step();
            Assert.Equal(Find("RimL").transform.position, lines[0].GetPosition(1));
            Assert.Equal(Find("RimR").transform.position, lines[1].GetPosition(1));
        }

        // The fill label's outline adds eight offset copies of each of its vertices, drawn before
        // the originals; turned off, the text has its own vertices only.
        [Fact]
        public void OutlineCopiesTheTextVertices()
        {
            Load("GameSliceRock", 5);
            var label = Get<Text>("FillLabel");
            var mesh = (List<UIVertex>)typeof(Graphic).GetField("mesh", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(label);
            int own = 6 * label.text.Length;
            Assert.Equal(9 * own, mesh.Count);
            Assert.Equal(mesh[8 * own].position + new Vector3(2, -2, 0), mesh[0].position);
            Assert.Equal(label.color, (Color)mesh[9 * own - 1].color);

            label.GetComponent<NicerOutline>().enabled = false;
            Assert.Equal(own, mesh.Count);
        }
    }
}
