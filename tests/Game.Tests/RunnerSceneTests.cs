using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using ValnoVik;
using Xunit;
using static Game.Tests.TestKit;

namespace Game.Tests
{
    /// <summary>
    /// The runner level GameAvalanche (jobs G3, G4, G5, G16), loaded through the host's builder.
    /// </summary>
    public class RunnerSceneTests
    {
        static void Load() => TestKit.Load("GameAvalanche", 7);

        /// <summary>Holds the finger at a screen height; the balloon follows it, 1.5 units to its right.</summary>
        static void Hold(float screenY) => Driver.PointerDown(new Vector2(400, screenY));

        static bool Shown(string name) => Find(name) != null;

        [Fact]
        public void G3_TenWaterShowNextLevelThenTheMiniGameLoads()
        {
            Load();
            Hold(800);   // up to the water lane

            Assert.True(Driver.RunUntil(() => Shown("NextButton"), 40));
            Assert.Equal(10, Player.pickedWaterCount);
            Assert.Equal(1f, Get<Image>("WaterIcon").fillAmount);
            Assert.Equal(0f, Time.timeScale);

            Driver.PointerUp();
            TapNext();
            Assert.True(Driver.RunUntil(() => Active == "GameAvalancheExtinguish", 10));
        }

        [Fact]
        public void G4_TenAnimalsOpenTheStationTapsDropThemAndTheRunnerGoesOn()
        {
            Load();
            Hold(440);   // along the animal lane
            Assert.True(Driver.RunUntil(() => Shown("NextButton"), 40));
            Assert.Equal(10, Player.basketAnimalsCount);
            Assert.True(GameController.miniGameStation.isOpened);
            Assert.False(Shown("InGameUI"));
            Driver.PointerUp();
            TapNext();
            Driver.Step();

            Assert.True(Shown("Station"));
            Assert.Equal("AvalancheIsland", Get<SpriteRenderer>("StationIsland").sprite.name);
            for (int i = 0; i < 10; i++)
            {
                Driver.Tap(Find("TapArea"));
                Driver.Run(0.4f);
            }
            Assert.True(Driver.RunUntil(() => !GameController.miniGameStation.isOpened, 10));
            Assert.False(Shown("Station"));
            Assert.True(Player.savedAnimalCount > 0);
            Assert.Equal(0, Player.basketAnimalsCount);
            Assert.True(Shown("InGameUI"));
            Assert.Equal(Vector3.one, Player.instance.transform.localScale);
            Assert.True(Player.enableMovement);
        }

        [Fact]
        public void G5_SkiesCrossFadeCloudsWrapAndDarkenOverTheSun()
        {
            Load();
            var nextSky = Get<SpriteRenderer>("SkyDay");
            var camera = Camera.main.transform;
            var cloud = Find("Cloud3").transform;
            float mountains = Find("Mountains").transform.position.x - camera.position.x;

            Driver.Run(5);
            Assert.InRange(nextSky.color.a, 0.3f, 0.7f);
            Assert.True(cloud.position.x < camera.position.x);   // wrapped from the right border to the left
            Assert.True(GlobalColor.currentColor.r < 1f);        // a cloud over the sun
            Assert.True(Get<SpriteRenderer>("FadeBackground").color.a > 0f);
            Assert.True(Find("Mountains").transform.position.x - camera.position.x < mountains);
            Assert.True(camera.position.x > 5);

            Driver.Run(6);
            Assert.False(Shown("SkyMorning"));
            Assert.True(Shown("SkyEvening"));
        }

        [Fact]
        public void G16_GameOverStopsTimeAndCountsTheRunIntoMedals()
        {
            Load();
            Hold(800);   // up to the water lane
            Assert.True(Driver.RunUntil(() => Player.pickedWaterCount == 5, 40));
            Driver.PointerUp();
            Driver.Tap(Find("FinishButton"));
            Driver.Run(1.5f);

            Assert.Equal(0f, Time.timeScale);
            Assert.True(GameOverController.isGameOver);
            Assert.True(Shown("GameOverPanel"));
            Assert.Equal("5", Get<Text>("WaterCount").text);
            Assert.True(Shown("Medal1"));   // 5 reaches bronze
            Assert.False(Shown("Medal2"));
        }

        [Fact]
        public void CellsAreRecycledByTheLooperAndRefilledFromThePools()
        {
            Load();
            Assert.True(Driver.RunUntil(() => GameController.distance == 1, 20));
            // The cell that left the screen went back (or was drawn again) and a random one follows the last.
            Assert.Equal(new[] { 20f, 40f }, Object.FindObjectsOfType<Cell>().Select(c => c.transform.position.x).OrderBy(x => x));
            Assert.All(Object.FindObjectsOfType<AnimalPickup>(), a => Assert.True(a.transform.position.x > 10));
            Assert.Contains(Object.FindObjectsOfType<AnimalPickup>(), a => a.transform.position.x > 30);
        }

        [Fact]
        public void TheGunPutsOutTheRockAheadAndLavaHurts()
        {
            Load();
            var rock = Find("Cell1").GetComponentsInChildren<Rock>()[0];
            Assert.True(Driver.RunUntil(() => rock.isExtinguished, 2));
            Assert.Equal(1, Player.extinguishedFireCount);
            Assert.False(rock.GetComponent<SpriteRenderer>().enabled);

            var smoke = Get<ParticleSystem>("Smoke");
            Assert.False(smoke.isPlaying);
            // The balloon is steered down to the lava pit ahead (the finger 1.5 units left of it).
            Driver.PointerDown(Camera.main.WorldToScreenPoint(new Vector3(0.5f, -3.9f)));
            Assert.True(Driver.RunUntil(() => smoke.isPlaying, 2));
        }

        [Fact]
        public void HazardsInFlightPauseWhileTheStationIsOpen()
        {
            Load();
            var icicle = Get<CellSpawner>("SpecialSpawner").Spawn().transform;
            Player.basketAnimalsCount = 10;
            Driver.Run(3);
            Driver.Tap(Find("NextButton"));
            Driver.Step();
            float x = icicle.position.x;
            Driver.Run(1);
            Assert.Equal(x, icicle.position.x);
        }
    }
}
