using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using ValnoVik;
using Xunit;
using static Game.Tests.TestKit;

namespace Game.Tests
{
    /// <summary>
    /// The runner level GameAvalanche, loaded through the host's builder.
    /// </summary>
    public class RunnerSceneTests
    {
        static void Load() => TestKit.Load("GameAvalanche", 7);

        /// <summary>Holds the finger at a screen height; the balloon follows it, 1.5 units to its right.</summary>
        static void Hold(float screenY) => Driver.PointerDown(new Vector2(400, screenY));

        static bool Shown(string name) => Find(name) != null;

        [Fact]
        public void TenWaterShowNextLevelThenTheMiniGameLoads()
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
        public void TenAnimalsOpenTheStationTapsDropThemAndTheRunnerGoesOn()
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
            Assert.True(Played.FindLast(p => p.clip == "Vertolet").source.loop);   // the propeller again, looping
        }

        [Fact]
        public void SkiesCrossFadeCloudsWrapAndDarkenOverTheSun()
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
            Assert.Equal(-10f, camera.position.z);   // it drifts right, away from the sprites' plane

            Driver.Run(6);
            Assert.False(Shown("SkyMorning"));
            Assert.True(Shown("SkyEvening"));
        }

        [Fact]
        public void GameOverStopsTimeAndCountsTheRunIntoMedals()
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

        /// <summary>Runs the seconds with the objects kept on the player, counting the frames the player was hurt.</summary>
        static int Hits(float seconds, params Transform[] onPlayer)
        {
            var smoke = Get<ParticleSystem>("Smoke");
            int hits = 0;
            for (float t = 0; t < seconds; t += 1 / 60f)
            {
                foreach (Transform on in onPlayer) on.position = Player.instance.transform.position;
                smoke.Stop();
                Driver.Step();
                if (smoke.isPlaying) hits++;
            }
            return hits;
        }

        // Lava hurts on entering and every 2 s after, two pieces side by side as one; the bush hurts
        // only the player in it, not for what else rests in it, and its exit leaves the lava's count.
        [Fact]
        public void DamageCollidersHurtThePlayerInThemAndAdjacentLavaAsOne()
        {
            Load();
            Transform pit = new GameObject("Pit").transform, lava = Find("Lava").transform;
            Transform bush = Find("CellsPool").GetComponentsInChildren<ColliderDamage>(true).First(c => c.name == "BurningBush").transform;
            Transform sun = Find("Sun").transform;
            lava.SetParent(pit);
            lava.localPosition = new Vector3(-1.5f, 0);
            GameObject lava2 = Object.Instantiate(lava.gameObject);
            lava2.transform.SetParent(pit);
            lava2.transform.localPosition = new Vector3(1.5f, 0);
            lava2.SetActive(false);
            Hold(440);   // along the animal lane, so the balloon keeps up with the camera
            Assert.Equal(2, Hits(2.5f, pit));
            lava2.SetActive(true);
            Assert.Equal(2, Hits(4f, pit));

            bush.SetParent(sun.parent, false);
            bush.localPosition = sun.localPosition;   // over the sun, riding with the camera
            Assert.Equal(1, Hits(2.5f, pit));

            bush.SetParent(null);
            Assert.Equal(1, Hits(0.5f, pit, bush));
            // The bush is left first, then the lava; coming back to the lava hurts again.
            bush.position += Vector3.up * 10;
            Hits(0.5f, pit);
            pit.position += Vector3.up * 10;
            Hits(0.5f);
            Assert.Equal(1, Hits(0.1f, pit));
            pit.position += Vector3.up * 10;   // left, as the lava's count is kept from run to run
            Driver.Step();
        }

        // A geyser taken again from its pool starts in its off phase: its ray comes on after the cooldown.
        [Fact]
        public void ReusedGeyserStartsOff()
        {
            Load();
            var spawner = Find("CellsPool").GetComponentsInChildren<CellSpawner>(true).First(s => s.poolObject == "Geyser");
            spawner.transform.SetParent(null);
            GameObject geyser = spawner.Spawn();
            var ray = geyser.GetComponentsInChildren<ParticleSystem>()[0];
            Driver.Run(1.5f);
            Assert.True(ray.isPlaying);

            geyser.SetActive(false);
            Assert.Same(geyser, spawner.Spawn());
            Driver.Run(1.1f);
            Assert.True(ray.isPlaying);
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
