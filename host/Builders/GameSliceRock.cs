// The rock slicing mini-game: two conveyors carry rocks in from the screen's edges to their spawn
// points, from where they fly over the pot; the pot hangs on a sling; the fill bar with its outlined
// label; the NextLevel panel that leads on to the flood; the play button starts it all.
using OBTAVEL;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using ValnoVik;
using static Host.SceneKit;

namespace Host.Builders
{
    public static class GameSliceRock
    {
        public static void Build()
        {
            MainCamera();
            Sprite(Obj("Backdrop"), 17.8f, 10, -10).color = new Color(0.3f, 0.3f, 0.35f);
            var (pot, left, right, picture) = GameSlice.Pot(0, -3.5f);

            // The pot's sling: a rope from each hook above the screen to the pot's rim.
            Add<SlingRenderer>(Obj("Sling"), ("m_Width", 0.05f),
                ("m_StartPoints", new object[] { Obj("HookL", null, -1.5f, 6).transform, Obj("HookR", null, 1.5f, 6).transform }),
                ("m_EndPoints", new object[] { Obj("RimL", pot, -2.4f, 1.25f).transform, Obj("RimR", pot, 2.4f, 1.25f).transform }));

            // Each conveyor's spawn point lies toward the middle; its rocks start mirrored at the screen's edge.
            var conveyors = new object[2];
            var spawns = new object[2];
            var rocks = new object[12];
            string[] skins = { "Rock 1", "Rock 2", "Rock 3" };
            for (int side = 0; side < 2; side++)
            {
                float sign = side == 0 ? -1 : 1;
                var belt = Obj(side == 0 ? "ConveyorLeft" : "ConveyorRight", null, 6.5f * sign, 2);
                Add<MeshRenderer>(belt).sortingOrder = -1;
                conveyors[side] = SceneKit.Spine(belt, new[] { ("Move", 1f) });
                Set(conveyors[side], "AnimationName", "Move");
                Set(conveyors[side], "loop", true);
                spawns[side] = Obj("SpawnPoint", belt.transform, -2.5f * sign, 0.6f).transform;
                GameSlice.Pool<SliceRockObject>("Rock" + side, 6, belt.transform, skins).CopyTo(rocks, side * 6);
            }

            var ui = Canvas();
            var bar = Ui("FillBar", ui.transform, 0, 470, 600, 50).gameObject.AddComponent<Image>();
            bar.fillAmount = 0;
            var label = Label("FillLabel", bar.transform, 0, 50, "Rocks");
            Add<NicerOutline>(label.gameObject, ("m_EffectDistance", new Vector2(2, -2)));

            var manager = Add<SliceRockManager>(Obj("SliceRockManager"),
                ("m_LeftBorder", left), ("m_RightBorder", right), ("m_SliceTrail", GameSlice.Trail<SliceRockTrigger>()),
                ("m_SpawnCooldown", 1f), ("m_SpawnPoints", spawns), ("m_SlicedObjecs", picture), ("m_SliceObjects", rocks),
                ("m_Conveyers", conveyors), ("m_AllowedSkins", skins),
                ("m_EndScene", Scenes.GameFloodExtinguish), ("m_FillImage", bar));
            NextLevelPanel();
            GameSlice.PlayButton(manager.HideSlices, manager.Init);
        }
    }
}
