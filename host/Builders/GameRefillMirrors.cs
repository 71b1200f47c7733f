// The mirrors mini-game: a board of mirrors on a world-space canvas (the mirrors find each other
// by 2D rays of 100 units, so the board is in world units: one canvas pixel is one screen pixel),
// the battery the light must reach, and the start button whose click builds the board.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using ValnoVik;
using static Host.SceneKit;

namespace Host.Builders
{
    public static class GameRefillMirrors
    {
        /// <summary>Board size in cells and a cell's size in pixels: cell (x, y) is at screen pixel (585 + 150x, 840 - 150y).</summary>
        public const int Width = 6, Height = 5, Cell = 150;

        public static void Build()
        {
            MainCamera();
            Sprite(Obj("Backdrop"), 17.8f, 10, -10).color = new Color(0.1f, 0.1f, 0.2f);

            var world = Canvas("MirrorsCanvas");
            world.renderMode = RenderMode.WorldSpace;
            var board = (RectTransform)world.transform;
            board.sizeDelta = new Vector2(1920, 1080);
            board.localScale = Vector3.one * (10f / 1080);

            var grid = Ui("ReflectionGrid", board, 0, 0, Width * Cell, Height * Cell);
            var light = Ui("Light", grid, 0, 0, Width * Cell, Height * Cell).gameObject.AddComponent<UILineRenderer>();
            light.raycastTarget = false;
            light.color = Color.yellow;
            var wire = Ui("Wire", board, 0, 0, Cell, Cell).gameObject.AddComponent<Image>();
            wire.raycastTarget = false;

            var battery = Obj("Battery", null, 7.5f, -3.5f);
            Add<MeshRenderer>(battery).sortingOrder = 5;
            SceneKit.Spine(battery, new[] { ("Idle", 1f), ("Active", 1f) });

            var mirror = new GameObject("Mirror", typeof(RectTransform)) { tag = "Mirror" };
            var glass = Ui("Glass", mirror.transform, 0, 0, Cell * 0.8f, Cell * 0.8f).gameObject.AddComponent<Image>();
            Add<MirrorBase>(mirror, ("m_Image", glass));
            Prefab(mirror);

            var kinds = Enum.GetValues<Mirror.Type>().Select(type => Make(typeof(Mirror), ("m_MirrorType", type), ("m_Sprite", Blank(1.5f, 1.5f, "Mirror " + type)))).ToArray();
            // Turns alternate down/across from the start, so an odd count of elements makes the last turn down into the end.
            var reflection = Add<ReflectionGrid>(grid.gameObject,
                ("m_MirrorBasePrefab", mirror), ("m_Container", grid), ("m_WireImage", wire.rectTransform), ("m_Canvas", board),
                ("m_BattaryAnimaiton", battery), ("m_MirrorDatabase", kinds), ("m_LineRenderer", light),
                ("m_Settings", Make(typeof(ReflectionGrid.Settings), ("m_Width", Width), ("m_Height", Height), ("m_MapElements", 5))));

            var ui = Canvas();
            ui.sortingOrder = 1;
            var start = Button("StartButton", ui.transform, 0, -470, reflection.Build, 300, 100);
            start.onClick.AddListener(() => start.gameObject.SetActive(false));
            NextLevelPanel();
        }
    }
}
