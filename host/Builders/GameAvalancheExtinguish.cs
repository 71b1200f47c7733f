// The avalanche: snow buries a house with ice under the snow; the hose melts the snow, then the
// ice; the door opens and the people inside run to the fire truck.
using UnityEngine;
using static Host.SceneKit;

namespace Host.Builders
{
    public static class GameAvalancheExtinguish
    {
        /// <summary>Where the snow lies, each with ice under it, in world units.</summary>
        public static readonly Vector2[] Drifts = { new Vector2(-6, -2), new Vector2(-3.5f, -2.5f), new Vector2(-4.5f, 1.5f), new Vector2(-1.5f, 0) };

        public static void Build()
        {
            ExtinguishKit.Stage(new Color(0.7f, 0.8f, 0.9f));
            var house = Obj("House", null, -4.5f, -0.5f);
            Add<MeshRenderer>(house).sortingOrder = 0;
            var houseAnimation = SceneKit.Spine(house, new[] { ("OpeningDoor", 1f), ("OpenedDoor", 0.5f), ("TurnTheLight", 1f), ("ClosingDoor", 1f), ("ClosedDoor", 0.5f) });
            var people = new object[3];
            for (int i = 0; i < people.Length; i++)
            {
                var man = Obj($"Rescuer {i + 1}", null, -4.5f + i * 0.4f, -1.5f);
                Add<MeshRenderer>(man).sortingOrder = 1;
                people[i] = SceneKit.Spine(man, new[] { ("Run", 0.6f), ("Idle1", 2f) });
            }
            Sprite(Obj("Truck", null, 5.5f, -2), 4, 2.5f, -1);
            var waypoint = Obj("Waypoint", null, 4, -2);
            object[] ice = Cover("Ice", 2, new Color(0.6f, 0.85f, 1f)), snow = Cover("Snow", 3, Color.white);
            foreach (var piece in ice) Set(piece, "m_IsActive", false);
            var game = Obj("Avalanche");
            Add<ValnoVik.MiniGameAvalancheExtinguish>(game, ("m_IceObjects", ice), ("m_SnowObjects", snow), ("m_House", houseAnimation),
                ("m_Characters", people), ("m_Waypoint", waypoint.transform), ("m_FireHose", ExtinguishKit.Hose()));
            ExtinguishKit.Congratulations();
        }

        /// <summary>A meltable piece over each drift, drawn at the given order.</summary>
        static object[] Cover(string name, int order, Color color)
        {
            var pieces = new object[Drifts.Length];
            for (int i = 0; i < Drifts.Length; i++)
            {
                var go = ExtinguishKit.Target($"{name} {i + 1}", null, Drifts[i].x, Drifts[i].y, 2, order);
                go.GetComponent<SpriteRenderer>().color = color;
                pieces[i] = Add<ValnoVik.ExtinguishableIce>(go);
            }
            return pieces;
        }
    }
}
