using System.Linq;
using OBTAVEL;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using ValnoVik;
using Xunit;
using static Game.Tests.TestKit;

namespace Game.Tests
{
    /// <summary>The puzzle scenes (mirrors, pipes, wires) loaded through the host's builders.</summary>
    public class PuzzleSceneTests
    {
        /// <summary>Waits for the NextLevel panel's button to take clicks, clicks it and waits for the scene.</summary>
        static void NextLevelTo(string scene)
        {
            TapNext();
            Assert.True(Driver.RunUntil(() => Active == scene, 5));
        }

        /// <summary>The mirrors board after its start button built it.</summary>
        static ReflectionGrid StartMirrors(int seed = 1)
        {
            Load("GameRefillMirrors", seed);
            Driver.Tap(Find("StartButton"));
            return Object.FindObjectOfType<ReflectionGrid>();
        }

        /// <summary>The highlighted map cell: its outline shows and its piece is not placed.</summary>
        static PipeBase Highlighted() => Object.FindObjectsOfType<PipeBase>().FirstOrDefault(cell => cell.outline.gameObject.activeSelf && !cell.isFinished);

        static Sprite Icon(PipePanelButton button) => button.transform.GetChild(0).GetComponent<Image>().sprite;

        /// <summary>The panel button showing the cell's piece, or one showing another piece.</summary>
        static GameObject Button(PipeBase cell, bool matching) =>
            Object.FindObjectsOfType<PipePanelButton>().First(button => (Icon(button) == cell.image.sprite) == matching).gameObject;

        static void PlaceAll()
        {
            for (int i = 0; i < 40 && Highlighted() is PipeBase cell; i++)
                Driver.Tap(Button(cell, true));
            Assert.Null(Highlighted());
        }

        // Seed 14 draws a last drop onto the bottom row, where an earlier beam runs: a board is drawn again.
        [Fact]
        public void MirrorsSetBySolveCarryTheLightToTheEndAndWin()
        {
            ReflectionGrid grid = StartMirrors(14);
            
            grid.Solve();

            Assert.Equal("Active", Anim("Battery"));
            NextLevelTo("GameAvalancheExtinguish");
        }

        [Fact]
        public void TappedMirrorTurnsAQuarterOnceAndTheLightIsTracedAgain()
        {
            StartMirrors();
            var light = Object.FindObjectOfType<UILineRenderer>();
            Vector2[] before = light.Points;
            // The first mirror the light meets after the start.
            MirrorBase mirror = Object.FindObjectsOfType<MirrorBase>().First(m => m.rectTransform.anchoredPosition == before[1]);

            Driver.Tap(mirror.gameObject);
            Driver.Tap(mirror.gameObject);
            Driver.Run(0.6f);

            Assert.Equal(1, mirror.rotationPosition);
            Assert.Equal(90, mirror.transform.GetChild(0).eulerAngles.z, 1);
            Assert.NotEqual(before, light.Points);
        }

        [Fact]
        public void PipeMapTakesTheHighlightedPieceRefusesAnotherAndWhenDoneLeadsOn()
        {
            Load("GameRefillPipes", 3);
            Assert.Contains(Object.FindObjectsOfType<PipeBase>(), cell => cell.placeType == PipeBase.PlaceType.Root);
            PipeBase first = Highlighted();

            Driver.Tap(Button(first, false));
            Assert.Same(first, Highlighted());
            Driver.Tap(Button(first, true));
            Assert.True(first.isFinished);
            Assert.NotNull(Highlighted());

            PlaceAll();
            Assert.Null(Find("Pieces"));
            NextLevelTo("GameForestExtinguish");
        }

        [Fact]
        public void PanelOffersNineDifferentPiecesWithEveryPieceOfTheMap()
        {
            Load("GameRefillPipes", 5);
            var icons = Object.FindObjectsOfType<PipePanelButton>().Select(Icon).ToList();

            Assert.Equal(9, icons.Distinct().Count());
            Assert.All(Object.FindObjectsOfType<PipeBase>().Where(cell => cell.currentPipe != null), cell => Assert.Contains(cell.image.sprite, icons));
        }

        // A random start never takes the end cell, so the two caps stand apart (seed 31 drew it).
        [Fact]
        public void RandomStartAvoidsTheEnd()
        {
            Load("GameRefillPipes", 31);
            var caps = Object.FindObjectsOfType<PipeBase>().Where(cell => cell.name.StartsWith("PipeCap"));
            Assert.Equal(2, caps.Select(cap => cap.transform.position).Distinct().Count());
        }

        [Fact]
        public void WiresAllPlacedLeadToTheLandslide()
        {
            Load("GameRefillWires", 3);

            PlaceAll();

            Assert.True(Driver.RunUntil(() => Active == "GameLandslideExtinguish", 5));
        }
    }
}
