// The volcano: lava fires burn on its slopes; the hose puts them out as in the forest (the same
// game script, with its tutorial and its ending).
using UnityEngine;
using static Host.SceneKit;

namespace Host.Builders
{
    public static class GameVolcanoExtinguish
    {
        public static readonly Vector2[] Fires = { new Vector2(-4.5f, -3), new Vector2(-2, -0.5f), new Vector2(0, 1.5f), new Vector2(2.5f, -1), new Vector2(5, -3) };

        public static void Build()
        {
            ExtinguishKit.Stage(new Color(0.35f, 0.2f, 0.2f));
            Sprite(Obj("Volcano", null, 0, -1.5f), 12, 7, -5).color = new Color(0.4f, 0.3f, 0.25f);
            GameForestExtinguish.Burn(Fires, "Lava");
            Add<ValnoVik.MiniGameForestExtinguish>(Obj("Volcano Fires"), ("m_FireHose", ExtinguishKit.Hose()));
            ExtinguishKit.Congratulations();
        }
    }
}
