// The runner level: the balloon player, scrolling cells refilled from pools, hazards, pickups, the
// rescue station, sky, clouds, parallax, the in-game UI, NextLevel and the game-over panel.
using System.Collections.Generic;
using OBTAVEL;
using UnityEngine;
using UnityEngine.UI;
using ValnoVik;
using static Host.SceneKit;

namespace Host.Builders
{
    /// <summary>
    /// Builds the runner scene in code: Build calls the private builders and links what they return
    /// by handing objects to components as named field values. The camera-bound parts are sized to
    /// the 17.8 by 10 sky sprites, and cells and mountains are Step wide.
    /// </summary>
    public static class GameAvalanche
    {
        const float Step = 20;            // cell width
        const float WaterLane = 2.8f;     // water floats high: the player is dragged up to it
        const float AnimalLane = -1f;     // animals wait at the height the player starts and is reset to

        /// <summary>Per cell: (pool, x, y, chance); every cell also holds the water and animal lanes.</summary>
        static readonly (string pool, float x, float y, float chance)[][] CellObjects =
        {
            new[] { ("Rock", 5f, -3.8f, 1f), ("SolarPanel", 8f, -3.9f, 1f) },
            new[] { ("Fountain", -5f, -3.8f, 1f), ("Geyser", 5f, -3.2f, 1f), ("Fireball", 0f, 0f, 0.5f) },
            new[] { ("Smoldering", 6f, -3.9f, 1f), ("Rock", -6f, -3.8f, 0.7f), ("Fireball", 0f, 0f, 0.5f) },
            new[] { ("Rock", -2f, -3.8f, 0.7f), ("Fountain", 6f, -3.8f, 0.7f), ("Icicle", 0f, 0f, 0.5f) },
        };

        /// <summary>
        /// A property, so the layer is looked up by name on each use; NameToLayer gives -1 when no
        /// layer is called Ground.
        /// </summary>
        static int Ground => LayerMask.NameToLayer("Ground");

        public static void Build()
        {
            // The station first: while shown, its camera is the scene's first MainCamera.
            var station = BuildStation();
            var camera = MainCamera();
            var player = BuildPlayer();
            Add<CameraFollow>(camera.gameObject, ("m_PlayerTarget", player.transform));
            Add<CameraController>(camera.gameObject, ("m_Speed", 3f));
            // 8.9 is half the 17.8-wide sky, so as a child of the camera this border stays at the
            // view's left edge wherever the camera moves.
            Set(player, "m_LeftBorder", Obj("LeftBorder", camera.transform, -8.9f).transform);
            // The box is 1 wide and 20 tall at 9.5 left of the camera, so it spans camera x minus
            // 10 to minus 9, just past LeftBorder at minus 8.9.
            var looper = Trigger(Obj("Looper", camera.transform, -9.5f), 1, 20);
            // A trigger contact needs a Rigidbody2D on at least one side and the cells get none,
            // so the Looper carries a kinematic one, which forces never move.
            Add<Rigidbody2D>(looper, ("isKinematic", true));
            Add<Looper>(looper);
            BuildBackground(camera.transform, player.transform);
            BuildPools();
            BuildCells();

            var canvas = Canvas("UI").transform;
            var inGame = Ui("InGameUI", canvas, 0, 0, 1920, 1080).gameObject;
            var icons = Ui("Icons", inGame.transform, -760, 440, 300, 120);
            var water = Ui("WaterIcon", icons, -70, 0, 100, 100).gameObject.AddComponent<Image>();
            var animals = Ui("AnimalsIcon", icons, 70, 0, 100, 100).gameObject.AddComponent<Image>();
            water.fillAmount = animals.fillAmount = 0;
            NextLevelPanel();

            var gameOver = Ui("GameOver", canvas, 0, 0, 1920, 1080).gameObject;
            var panel = Ui("GameOverPanel", gameOver.transform, 0, 0, 1000, 700);
            panel.gameObject.AddComponent<Image>();
            var medals = new object[3];
            for (int i = 0; i < medals.Length; i++)
            {
                // For i = 0, 1, 2 the x is -200, 0 and 200: a row of three 150-wide medals centred
                // on the panel, 150 above its middle.
                var medal = Ui("Medal" + (i + 1), panel, -200 + i * 200, 150, 150, 150).gameObject;
                medal.AddComponent<Image>();
                medal.SetActive(false);
                medals[i] = medal;
            }
            panel.gameObject.SetActive(false);
            // The four counters form a two-by-two grid 300 apart: animals and bonfires on the
            // upper row at y -50, hits and water on the lower row at y -150.
            var over = Add<GameOverController>(gameOver, ("m_GameOverPanel", panel.gameObject), ("m_Medals", medals),
                ("m_AnimalsCountText", Label("AnimalsCount", panel, -150, -50)), ("m_BonfiresCountText", Label("BonfiresCount", panel, 150, -50)),
                ("m_HitsCountText", Label("HitsCount", panel, -150, -150)), ("m_WaterCountText", Label("WaterCount", panel, 150, -150)));
            // The button sits on InGameUI at (860, 480), near the top-right corner, and a click
            // runs ShowGameOverScreen on the controller just made.
            Button("FinishButton", inGame.transform, 860, 480, over.ShowGameOverScreen, 150, 100);

            // The station art given here matches the station's own sprites in size: a 17.8 by 10
            // sky, 17.8 by 4 mountains and a 4 by 1 island.
            Add<GameController>(Obj("GameController"), ("m_MiniGameStation", station),
                ("m_StationSkySprite", Blank(17.8f, 10, "AvalancheSky")), ("m_StationMountainSprite", Blank(17.8f, 4, "AvalancheMountains")),
                ("m_StationIslandSprite", Blank(4, 1, "AvalancheIsland")), ("m_StationWaterColor", new Color(0.55f, 0.8f, 0.95f, 1)),
                ("m_MiniGameScene", Scenes.GameAvalancheExtinguish), ("m_MainScene", Scenes.GameAvalanche), ("m_InGameUI", inGame),
                ("m_PickedAnimalsFillIcon", animals), ("m_PickedWaterFillIcon", water), ("m_IconTransform", icons));
            // BuildStation ran before the runner camera existed, so the camera can only be handed
            // to the station now.
            Set(station, "m_RunnerCamera", camera);
            // Resets the time scale (game over stops it) when the active scene changes.
            Add<TimeManager>(Obj("TimeManager"));
        }

        /// <summary>A box trigger of the given size (and offset) on the object.</summary>
        static GameObject Trigger(GameObject go, float width, float height, float offsetX = 0, float offsetY = 0)
        {
            Add<BoxCollider2D>(go, ("isTrigger", true), ("size", new Vector2(width, height)), ("offset", new Vector2(offsetX, offsetY)));
            return go;
        }

        static Player BuildPlayer()
        {
            // The player starts at y -1, AnimalLane, the same height as every cell's animal
            // spawners.
            var go = Trigger(Obj("Player", null, 0, AnimalLane), 1.2f, 1);
            go.tag = "Player";
            Add<Rigidbody2D>(go, ("isKinematic", true));
            var basket = Obj("Basket", go.transform);
            Sprite(basket, 1.2f, 1, 10);
            var character = SceneKit.Spine(Obj("Character", basket.transform, -0.3f, 0.3f), new[] { ("Idle", 1f) });
            Add<SkeletonAnimationColorObject>(character.gameObject);
            // The balloon's centre is 1.6 above the player and both of its circles have radius
            // 0.9, so it reaches up to y 2.5.
            var balloon = Obj("Balloon", go.transform, 0, 1.6f);
            Add<Rigidbody2D>(balloon, ("gravityScale", 0f));   // dynamic, so it reports hits on platforms
            Add<CircleCollider2D>(balloon, ("radius", 0.9f));
            var balloonTrigger = Obj("BalloonTrigger", balloon.transform);
            // This trigger has the same radius as the solid circle, so one balloon outline gives
            // both collision hits and trigger overlaps.
            Add<CircleCollider2D>(balloonTrigger, ("isTrigger", true), ("radius", 0.9f));
            // Sensors get no body of their own, so their colliders join the player's kinematic
            // body; each sensor carries an ObjectTrigger.
            ObjectTrigger Sensor(string name, float x, float y, float w, float h) => Add<ObjectTrigger>(Trigger(Obj(name, go.transform, x, y), w, h));
            // The attack zone has its own body, so what enters it is not reported to the player too.
            var attack = Sensor("AttackZone", 4, -1.5f, 6, 4);
            // The zone spans x 1 to 7 and y -3.5 to 0.5 around the player, ahead of it and below
            // it.
            Add<Rigidbody2D>(attack.gameObject, ("isKinematic", true));

            // The sensors hug the 1.2 by 1 player box: GroundCheck spans y -0.7 to -0.5 just under
            // it, FrontCheck x 0.6 to 0.8 and BackCheck x -0.8 to -0.6 at its sides, and TopCheck
            // at 2.6 lies just above the balloon's top at 2.5. The ground mask holds only the
            // Ground layer's bit; for layer 8 that is 1 << 8 = 256.
            return Add<Player>(go, ("m_PlayerSettings", Make(Nested(typeof(Player), "Settings"))),
                ("m_BalloonCollision", Add<ObjectCollision>(balloon)), ("m_GroundCheck", Sensor("GroundCheck", 0, -0.6f, 1, 0.2f)),
                ("m_FrontCheck", Sensor("FrontCheck", 0.7f, 0, 0.2f, 0.8f)), ("m_TopCheck", Sensor("TopCheck", 0, 2.6f, 1, 0.2f)),
                ("m_BackCheck", Sensor("BackCheck", -0.7f, 0, 0.2f, 0.8f)), ("m_BallonTrigger", Add<ObjectTrigger>(balloonTrigger)),
                ("m_BallonRigidbody", balloon), ("m_BasketGameObject", basket), ("m_BalloonAnimator", SceneKit.Spine(balloon, new[] { ("Idle", 1f) })),
                ("m_PropellerAnimation", SceneKit.Spine(Obj("Propeller", go.transform, -0.8f), new[] { ("Rotate", 0.5f) })),
                ("m_CharacterAnimation", character),
                ("m_GroundLayerMask", (LayerMask)(1 << Ground)), ("m_SmokeParticle", Add<ParticleSystem>(Obj("Smoke", go.transform), ("playOnAwake", false))),
                ("m_GunCharacterAnimation", SceneKit.Spine(Obj("GunCharacter", basket.transform, 0.3f, 0.3f), new[] { ("Idle3", 1f), ("Shoot", 0.4f) })),
                ("m_AttackTrigger", attack));
        }

        /// <summary>Skies, sun, clouds, the darkening overlay and the parallax mountains, all riding on the camera.</summary>
        static void BuildBackground(Transform camera, Transform player)
        {
            var skies = Obj("Skies", camera);
            foreach (var sky in new[] { "SkyMorning", "SkyDay", "SkyEvening" }) Sprite(Obj(sky, skies.transform), 17.8f, 10, -20);
            Add<SkyManager>(skies, ("m_StateTime", 10f), ("m_UpdateSmoothness", 0.1f));

            // The sun's trigger is 3 tall around y 3, so it spans y 1.5 to 4.5. A 1-tall cloud box
            // between CloudsManager's m_MinY 2 and m_MaxY 4 spans at most the same 1.5 to 4.5.
            var sun = Trigger(Obj("Sun", camera, 4, 3), 1.5f, 3);
            Sprite(sun, 1.5f, 1.5f, -15);
            Add<Rigidbody2D>(sun, ("isKinematic", true));
            var fade = Obj("FadeBackground", camera);
            Sprite(fade, 17.8f, 10, 50);
            var clouds = Obj("Clouds", camera);
            // The second starts over the sun, the third at the right border; the rest drift up to the sun in a
            // bunch, so that four can cover it at once (the full darkening and the eclipse).
            (float x, float y)[] cloudAt = { (-7, 2.5f), (3, 3), (11, 3.5f), (1.5f, 2.5f), (1, 3.5f), (0.5f, 3) };
            for (int i = 0; i < cloudAt.Length; i++)
            {
                var cloud = Trigger(Obj("Cloud" + (i + 1), clouds.transform, cloudAt[i].x, cloudAt[i].y), 2, 1);
                cloud.tag = "Cloud";
                Sprite(cloud, 2, 1, -14);
            }
            Add<GlobalColor>(clouds);
            Add<CloudsManager>(clouds, ("m_MinY", 2f), ("m_MaxY", 4f), ("m_RightBorder", Obj("CloudsRightBorder", camera, 12).transform),
                ("m_Sun", Add<Sun>(sun)), ("m_AlphaStates", new object[] { 0f, 0.1f, 0.2f, 0.3f, 0.4f }),
                ("m_ColorStates", new object[] { Color.white, new Color(0.9f, 0.9f, 0.9f), new Color(0.8f, 0.8f, 0.85f), new Color(0.7f, 0.7f, 0.75f), new Color(0.6f, 0.6f, 0.65f) }),
                ("m_FadeBackground", Add<SpriteRendererAlphaColorObject>(fade)), ("selectedCamera", camera.GetComponent<Camera>()));

            var parallax = Obj("Mountains", camera, 0, -1);
            // Two 20-wide mountains at x 0 and 20 meet edge to edge and cover 40 units, more than
            // twice the 17.8 width of the sky sprites.
            for (int i = 0; i < 2; i++)
            {
                // Its right edge meets the Looper when the mountain has left the screen.
                var mountain = Trigger(Obj("Mountain" + (i + 1), parallax.transform, i * Step), 1, 1, Step / 2 - 0.5f);
                // With offset Step / 2 - 0.5 = 9.5, the 1-wide box spans 9 to 10 from the centre,
                // which is the last unit of the 20-wide sprite.
                mountain.tag = "LoopObject";
                Sprite(mountain, Step, 4, -12);
                Add<SpriteRendererColorObject>(mountain);
                Add<LoopObjectSprite>(mountain);
            }
            Add<ParallaxBackground>(parallax, ("m_ParallaxTarget", player), ("m_HorizontalSpeed", 1f), ("m_VerticalSpeed", 0.2f));
        }

        /// <summary>A pooled object: sprite, trigger, its component with the given fields, and an effect child.</summary>
        static GameObject Pooled<T>(string name, float w, float h, bool extinguishable, string fx, params (string, object)[] values) where T : Component
        {
            var go = Trigger(Obj(name), w, h);
            // Only Fireball, Icicle, Rock and Fountain are built with this flag set.
            if (extinguishable) go.tag = "Extinguishable";
            Sprite(go, w, h);
            var component = Add<T>(go, values);
            // fx names the component field that receives the effect; when fx is null, no FX child
            // is made.
            if (fx != null) Set(component, fx, Add<ParticleSystem>(Obj("FX", go.transform), ("playOnAwake", false)));
            return go;
        }

        static void BuildPools()
        {
            var pools = new List<Pool>();
            // Each pool takes its prefab's name, which is also the string that cell spawners pass
            // as m_PoolObject, so prefab names and the CellObjects entries must match.
            void Pool(GameObject prefab, int amount) => pools.Add(new Pool { name = prefab.name, pooledObject = Prefab(prefab), poolAmount = amount });
            // 12 Water objects match the four Water spawners of three cells, and 10 Animals just
            // exceed the three Animal spawners of three cells.
            Pool(Pooled<WaterPickup>("Water", 0.8f, 0.8f, false, null), 12);
            Pool(Pooled<AnimalPickup>("Animal", 0.8f, 0.8f, false, null), 10);
            Pool(Sprite(Obj("ExtinguishableObject"), 0.4f, 0.4f, 5).gameObject, 5);
            var fireball = Pooled<Fireball>("Fireball", 0.8f, 0.8f, true, "m_StreamFX", ("m_StopObject", true));
            Pool(Add<Fireball>(fireball, ("m_FireballRenderer", fireball)).gameObject, 3);
            var icicle = Pooled<Icicle>("Icicle", 1, 0.4f, true, "m_DestroyFX", ("m_StopObject", true));
            Pool(Add<Icicle>(icicle, ("m_IcicleRenderer", icicle)).gameObject, 3);
            Pool(Pooled<Rock>("Rock", 1, 0.8f, true, "m_ExplosionFX", ("m_RandomSprites", new object[] { Blank(1, 0.8f, "Rock1"), Blank(1, 0.8f, "Rock2") })), 4);
            Pool(Pooled<Fountain>("Fountain", 0.8f, 0.8f, true, "m_FountainFX"), 4);
            Pool(Pooled<Geyser>("Geyser", 0.8f, 2, false, "m_RayFX", ("m_Duration", 2f), ("m_Cooldown", 1f)), 2);
            var smoldering = Pooled<SmolderingObject>("Smoldering", 1.5f, 1, false, null);
            Pool(Add<SmolderingObject>(smoldering, ("m_Cloud", Sprite(Obj("SmokeCloud", smoldering.transform), 1, 0.6f, 4))).gameObject, 2);
            Pool(Pooled<SolarPanel>("SolarPanel", 1.5f, 0.5f, false, null), 2);
            Add<PoolManager>(Obj("Pools"), ("m_Pools", pools));
        }

        static void BuildCells()
        {
            var spare = Obj("CellsPool");
            var level = Obj("Level");
            var cells = new object[CellObjects.Length];
            for (int c = 0; c < cells.Length; c++)
            {
                // Its right edge meets the Looper when the cell has left the screen.
                var cell = Trigger(Obj("Cell" + (c + 1), spare.transform), 1, 1, Step / 2 - 0.5f);
                // As with the mountains, the loop box lies in the cell's last unit, x 9 to 10 from
                // its centre.
                cell.tag = "Cell";
                // The ground is centred at y -4.6 and is 0.8 tall, so its top is at -4.2. A
                // 0.8-tall object centred at -3.8, where the Rock and Fountain spawners sit, has
                // its bottom on that top.
                var ground = Obj("Ground", cell.transform, 0, -4.6f);
                ground.tag = "Platform";
                ground.layer = Ground;
                Sprite(ground, Step, 0.8f);
                Add<BoxCollider2D>(ground, ("size", new Vector2(Step, 0.8f)));
                Add<SpriteRendererColorObject>(ground);

                // Copies the cell's own entries and then adds the shared lanes: four Water
                // spawners 5 apart, from x -7.5 to 7.5, on WaterLane, and three Animals at -6, 0
                // and 6. The first cell therefore gets 2 + 4 + 3 = 9 spawners.
                var objects = new List<(string, float, float, float)>(CellObjects[c]);
                foreach (float x in new[] { -7.5f, -2.5f, 2.5f, 7.5f }) objects.Add(("Water", x, WaterLane, 1f));
                foreach (float x in new[] { -6f, 0f, 6f }) objects.Add(("Animal", x, AnimalLane, 1f));
                var items = new object[objects.Count];
                for (int i = 0; i < items.Length; i++)
                {
                    var (pool, x, y, chance) = objects[i];
                    var spawner = Add<CellSpawner>(Obj(pool + "Spawner", cell.transform, x, y), ("m_PoolObject", pool));
                    items[i] = Make(Nested(typeof(Cell), "CellObject"), ("m_Spawner", spawner), ("m_Chance", chance));
                }
                Add<Cell>(cell, ("m_CellObjects", items));
                cell.SetActive(false);
                cells[c] = cell;
            }
            // Fixed parts: a lava pit ahead of the start, a burning bush in the third cell.
            var lava = Trigger(Obj("Lava", ((GameObject)cells[0]).transform, 1.5f, -3.9f), 3, 0.6f);
            // Lava is 3 wide at x 1.5 in the first cell, so it spans 0 to 3; it is 0.6 tall at
            // -3.9, so it rests on the ground top at -4.2.
            Sprite(lava, 3, 0.6f, 1);
            Add<ColliderLava>(lava);
            var bush = Trigger(Obj("BurningBush", ((GameObject)cells[2]).transform, -2, -3.6f), 1.5f, 1.2f);
            Sprite(bush, 1.5f, 1.2f, 1);
            Add<ColliderDamage>(bush);

            Add<CellManager>(Obj("CellManager"), ("m_CellsObjectsContainer", spare.transform), ("m_CellsContainer", level.transform),
                ("m_StepWidth", Step), ("m_FirstCell", cells[0]), ("m_CellsPrefab", cells), ("m_SpecialChance", 0.5f), ("m_SpecialMinimumDistance", 2),
                ("m_SpecialSpawner", Add<CellSpawner>(Obj("SpecialSpawner", level.transform), ("m_PoolObject", "Icicle"))));
        }

        /// <summary>The rescue station, hidden: its camera, sky, mountains, island target, water, the station balloon and the animals.</summary>
        static MiniGameStation BuildStation()
        {
            var station = Obj("Station");
            var camera = Obj("StationCamera", station.transform);
            camera.tag = "MainCamera";
            // At z -10 the camera stands in front of sprites at z 0, which a camera looking along
            // +z needs in order to see them.
            camera.transform.position = new Vector3(0, 0, -10);
            Add<Camera>(camera);
            var sky = Sprite(Obj("StationSky", station.transform), 17.8f, 10, -10);
            var mountains = Sprite(Obj("StationMountains", station.transform, 0, -1), 17.8f, 4, -9);
            var water = Sprite(Obj("StationWater", station.transform, 0, -4.3f), 17.8f, 1.4f, -5);
            // The island, 4 by 1 at y -3.3, spans -3.8 to -2.8. It overlaps the water, which is
            // 1.4 tall at -4.3 and reaches up to -3.6.
            var island = Sprite(Trigger(Obj("StationIsland", station.transform, 3, -3.3f), 4, 1), 4, 1, -4);
            island.gameObject.tag = "StationTarget";
            // Taps anywhere on the station drop the next animal.
            var tapArea = Trigger(Obj("TapArea", station.transform), 17.8f, 10);
            Sprite(tapArea, 17.8f, 10, 100).color = Color.clear;
            Add<StationClick>(tapArea);

            var balloonPlayer = Obj("StationPlayer", station.transform, 0, 2.5f);
            Add<Rigidbody2D>(balloonPlayer, ("isKinematic", true));
            var balloon = Obj("StationBalloon", balloonPlayer.transform, 0, 1.6f);
            Add<Rigidbody2D>(balloon, ("isKinematic", true));
            SceneKit.Spine(balloon, new[] { ("Idle", 1f) });
            Add<PlayerStation>(balloonPlayer, ("m_BallonRigidbody", balloon), ("m_ForwardSpeed", 0.05f),
                ("m_PropellerAnimation", SceneKit.Spine(Obj("StationPropeller", balloonPlayer.transform, -0.8f), new[] { ("Rotate", 0.5f) })));

            var clips = new[] { ("Fly", 1f), ("WaterLanding", 0.5f), ("WaterInIce", 0.5f), ("WaterIdleInIce", 1f), ("WaterIdle", 1f),
                ("GroundLanding", 0.5f), ("Happy", 0.8f), ("IdleStand1", 1f) };
            var parachutes = new object[] { Blank(1, 0.8f, "ParachuteRed"), Blank(1, 0.8f, "ParachuteBlue") };
            // One station animal per basket slot, so the station can show as many animals as the
            // basket holds.
            var animals = new object[Player.BASKET_ANIMALS_SLOTS];
            for (int i = 0; i < animals.Length; i++)
            {
                var animal = Trigger(Obj("StationAnimal" + (i + 1), station.transform), 0.6f, 0.6f);
                Sprite(Obj("Parachute", animal.transform, 0, 0.8f), 1, 0.8f, 3);
                SceneKit.Spine(animal, clips, "default", "cat", "dog", "rabbit", "fox");
                Add<Rigidbody2D>(animal, ("isKinematic", true));
                animals[i] = Add<StationAnimal>(animal, ("m_ParachuteSprites", parachutes));
                animal.SetActive(false);
            }
            var star = Add<ParticleSystem>(Obj("Star", station.transform), ("playOnAwake", false));
            // The whole station starts inactive. MiniGameStation sits on its own object outside
            // the station, so that component stays active while the station is hidden.
            station.SetActive(false);

            return Add<MiniGameStation>(Obj("MiniGameStation"), ("m_Station", station), ("m_Sky", sky), ("m_Mountains", mountains),
                ("m_Island", island), ("m_Water", water), ("m_DropPoint", Obj("DropPoint", balloonPlayer.transform, 0, -0.8f).transform),
                ("m_Animals", animals), ("m_Star", star));
        }
    }
}
