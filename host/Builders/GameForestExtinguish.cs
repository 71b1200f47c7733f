// The forest fire: trees with fires among them; holding the pointer sprays the hose on them.
using UnityEngine;
using static Host.SceneKit;

namespace Host.Builders
{
    public static class GameForestExtinguish
    {
        /// <summary>Where the fires burn, in world units.</summary>
        public static readonly Vector2[] Fires = { new Vector2(-6, -1.5f), new Vector2(-2.5f, 0.5f), new Vector2(1, -2), new Vector2(4, 1), new Vector2(6.5f, -1) };

        public static void Build()
        {
            ExtinguishKit.Stage(new Color(0.3f, 0.6f, 0.3f));
            Burn(Fires, "Tree");
            var game = Obj("Forest");
            Add<ValnoVik.MiniGameForestExtinguish>(game, ("m_FireHose", ExtinguishKit.Hose()));
            ExtinguishKit.Congratulations();
        }

        /// <summary>A fire (flames with smoke above) at each point, each beside something it burns.</summary>
        public static void Burn(Vector2[] points, string burning)
        {
            for (int i = 0; i < points.Length; i++)
            {
                Sprite(Obj($"{burning} {i + 1}", null, points[i].x, points[i].y + 0.8f), 1.2f, 2.5f, 1);
                var fire = ExtinguishKit.Target($"Fire {i + 1}", null, points[i].x, points[i].y, 1.5f, 5);
                Add<ParticleSystem>(fire);
                Add<ParticleSystem>(Obj("Smoke", fire.transform, 0, 1));
                Add<ValnoVik.ExtinguishableFire>(fire);
            }
        }
    }
}
