// The pipes mini-game: the map the grid builds its pieces on, the panel of nine pieces (a grid
// layout of buttons, each calling its PipePanelButton), and MiniGameRefillPipes, which builds the
// grid at start and leads on to the forest fire when the map is done.
using System;
using System.Linq;
using OBTAVEL;
using UnityEngine;
using UnityEngine.UI;
using ValnoVik;
using static Host.SceneKit;

namespace Host.Builders
{
    public static class GameRefillPipes
    {
        /// <summary>Map size in cells; cell (x, y) is at screen pixel (260 + 120x, 780 - 120y). The panel's
        /// nine buttons are at x 1330, 1500, 1670 and y 710, 540, 370, in sibling order.</summary>
        public const int Width = 6, Height = 5, Cell = 120, Piece = 150, Gap = 20;

        public static void Build() => Board<PipeGrid>("Pipe", Scenes.GameForestExtinguish);

        /// <summary>The scene for a grid of type T (pipes or wires), with art named after the kind.</summary>
        internal static void Board<T>(string kind, Scenes target) where T : PipeGrid
        {
            MainCamera();
            Sprite(Obj("Backdrop"), 17.8f, 10, -10).color = new Color(0.3f, 0.4f, 0.5f);
            var canvas = Canvas();
            var grid = Ui(kind + "Grid", canvas.transform, -400, 0, Width * Cell, Height * Cell);
            var map = Ui("Map", grid, 0, 0, Width * Cell, Height * Cell);
            var panel = Ui("Pieces", canvas.transform, 540, 0, 3 * Piece + 2 * Gap, 3 * Piece + 2 * Gap);
            Add<GridLayoutGroup>(panel.gameObject, ("cellSize", new Vector2(Piece, Piece)), ("spacing", new Vector2(Gap, Gap)), ("constraintCount", 3));

            var button = Part(kind + "Button", Color.white, true);
            var choice = Add<PipePanelButton>(button);
            Add<Button>(button).onClick.AddListener(choice.OnPointerDown);

            // The grid gives every piece but the cross its openings.
            var cross = new object[] { Direction.Top | Direction.Bottom | Direction.Left | Direction.Right };
            var pieces = Enum.GetValues<Pipe.Type>().Select(type => Make(typeof(Pipe), ("m_Type", type), ("m_PipeDirections", type == Pipe.Type.Cross ? cross : null),
                ("m_Sprite", Blank(1.2f, 1.2f, kind + " " + type)), ("m_SpriteOutline", Blank(1.2f, 1.2f, kind + " " + type + " outline")))).ToArray();
            var pipes = Add<T>(grid.gameObject, ("m_MapContainer", map), ("m_Canvas", canvas), ("m_IsStartRandom", true),
                ("m_MapPrefab", Prefab(Add<PipeBase>(Part(kind + "Cell", new Color(1, 1, 1, 0.3f), false)).gameObject)),
                ("m_MapCapPrefab", Prefab(Add<PipeBase>(Part(kind + "Cap", Color.white, false)).gameObject)),
                ("m_PipesDatabase", pieces), ("m_PipeButtonsPanel", panel), ("m_PipeButtonPrefab", Prefab(button)),
                ("m_Settings", Make(typeof(PipeGrid.Settings), ("m_Width", Width), ("m_Height", Height), ("m_RootsCount", 2), ("m_RootsLength", 3))));
            Add<MiniGameRefillPipes>(Obj("MiniGame"), ("m_Grid", pipes), ("m_TargetScene", target));
            NextLevelPanel();
        }

        /// <summary>A UI piece with its image and, as first child, the image showing over it (outline or icon).</summary>
        static GameObject Part(string name, Color color, bool shown)
        {
            var part = Ui(name, null, 0, 0, Cell, Cell).gameObject;
            part.AddComponent<Image>().color = color;
            var over = Ui(shown ? "Icon" : "Outline", part.transform, 0, 0, Cell, Cell).gameObject;
            over.AddComponent<Image>().raycastTarget = false;
            over.SetActive(shown);
            return part;
        }
    }
}
