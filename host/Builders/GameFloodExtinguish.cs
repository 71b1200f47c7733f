// The flood: a dam of rocks with gaps holds the water back; under it, on a world-space canvas,
// a button for each rock. The button whose picture matches the marked rock fills its gap.
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host.Builders
{
    public static class GameFloodExtinguish
    {
        public static void Build()
        {
            MainCamera();
            var sky = Sprite(Obj("Sky"), 17.8f, 10, -10);
            sky.color = new Color(0.45f, 0.5f, 0.6f);
            var clouds = Sprite(Obj("Clouds", null, 0, 3.5f), 17.8f, 3, -9);
            var sun = Obj("Sun", null, 6, 3.5f);
            Sprite(sun, 1.5f, 1.5f, -9);
            var rain = Add<ParticleSystem>(Obj("Rain", null, 0, 5));
            var water = Obj("Water", null, 0, -1.5f);
            Sprite(water, 17.8f, 5, -5).color = new Color(0.2f, 0.4f, 0.8f, 0.8f);

            const int count = 4;
            var rocks = new object[count];
            var pictures = new UnityEngine.Sprite[count];
            for (int i = 0; i < count; i++)
            {
                pictures[i] = Blank(1.4f, 1.4f, $"Stone {(char)('A' + i)}");
                var rock = Add<SpriteRenderer>(Obj($"Rock {i + 1}", null, -4.5f + 3 * i, 0.5f), ("sortingOrder", 2));
                rock.sprite = pictures[i];
                rock.color = new Color(0.4f, 0.4f, 0.4f);
                rocks[i] = rock;
            }
            var arrow = Obj("Arrow", null, 0, 2);
            Sprite(arrow, 0.6f, 0.8f, 5);

            // The panel sits in the world, so the images' positions (used by the flying copies and
            // the tutorial's finger) are world points.
            var canvas = Canvas("Panel");
            canvas.renderMode = RenderMode.WorldSpace;
            canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(17.8f, 10);
            var game = Add<ValnoVik.MiniGameFloodExtinguish>(Obj("Flood"));
            var buttons = new object[count];
            int[] order = { 2, 0, 3, 1 };
            for (int i = 0; i < count; i++)
            {
                int id = i;
                var button = Button($"Button {i + 1}", canvas.transform, -4.5f + 3 * i, -3.8f, () => game.Check(id), 1.4f, 1.4f);
                var image = button.GetComponent<Image>();
                image.sprite = pictures[order[i]];
                buttons[i] = image;
            }
            Set(game, "m_ButtonsImages", buttons);
            Set(game, "m_RocksRenderers", rocks);
            Set(game, "m_SelectArrow", arrow.transform);
            Set(game, "m_WaterTransform", water.transform);
            Set(game, "m_CloudsRenderer", clouds);
            Set(game, "m_SkyRenderer", sky);
            Set(game, "m_SunTransform", sun.transform);
            Set(game, "m_RainParticle", rain);
            Set(game, "m_UIObject", canvas.gameObject);
            ExtinguishKit.Congratulations();
        }
    }
}
