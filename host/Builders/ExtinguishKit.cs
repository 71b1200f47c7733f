// What the extinguish mini-game scenes share: the camera with a backdrop, the fire hose, the
// congratulations, the pause UI, and the scene objects the games' scripts are put on.
using UnityEngine;
using static Host.SceneKit;

namespace Host
{
    public static class ExtinguishKit
    {
        /// <summary>The main camera and a backdrop filling its view.</summary>
        public static void Stage(Color backdrop)
        {
            MainCamera();
            Sprite(Obj("Backdrop"), 17.8f, 10, -10).color = backdrop;
        }

        /// <summary>A sprite object with a trigger circle (what the hose touches).</summary>
        public static GameObject Target(string name, Transform parent, float x, float y, float size, int order)
        {
            var go = Obj(name, parent, x, y);
            Sprite(go, size, size, order);
            Add<CircleCollider2D>(go).isTrigger = true;
            go.GetComponent<CircleCollider2D>().radius = size / 2;
            return go;
        }

        /// <summary>The hose: a kinematic trigger tagged FireHose, its collider on only while spraying.</summary>
        public static GameObject Hose()
        {
            var hose = Obj("FireHose", null, 0, -3);
            hose.tag = "FireHose";
            Sprite(hose, 0.6f, 0.6f, 20);
            Add<Rigidbody2D>(hose).isKinematic = true;
            var collider = Add<CircleCollider2D>(hose, ("radius", 0.5f), ("isTrigger", true));
            collider.enabled = false;
            var water = Add<ParticleSystem>(Obj("Water", hose.transform), ("playOnAwake", false));
            Add<ValnoVik.FireHose>(hose, ("m_WaterParticle", water), ("m_SoundName", "voda 1"));
            return hose;
        }

        /// <summary>The pause button (kept clear of the banner) and the pause panel with its resume button.</summary>
        public static void PauseUi()
        {
            var canvas = Canvas().transform;
            var pause = Button("PauseButton", canvas, -860, 440, null, 120, 120).gameObject;
            Add<OBTAVEL.PauseToggleButton>(pause);
            Add<OBTAVEL.Alignment>(pause);
            Add<OBTAVEL.ButtonClickSound>(pause);
            var panel = Ui("PausePanel", canvas, 0, 0, 800, 500).gameObject;
            Add<UnityEngine.UI.Image>(panel);
            Add<OBTAVEL.PausePanel>(panel);
            Add<OBTAVEL.ButtonClickSound>(Add<OBTAVEL.PauseButton>(Button("ResumeButton", panel.transform, 0, -100).gameObject).gameObject);
        }

        /// <summary>The congratulations: a hidden container whose character flies up into view.</summary>
        public static void Congratulations()
        {
            var root = Obj("Congratulations");
            var container = Obj("Container", root.transform);
            var character = Obj("Hero", container.transform, 0, -7);
            Add<MeshRenderer>(character).sortingOrder = 30;
            var animation = SceneKit.Spine(character, new[] { ("FlyingUp", 1f), ("Idle", 2f) });
            var confetti = new object[] { Add<ParticleSystem>(Obj("Confetti L", container.transform, -5, 3), ("playOnAwake", false)), Add<ParticleSystem>(Obj("Confetti R", container.transform, 5, 3), ("playOnAwake", false)) };
            Add<ValnoVik.Congratulations>(root, ("m_Container", container.transform), ("m_Animation", animation), ("m_Particles", confetti));
            container.SetActive(false);
        }
    }
}
