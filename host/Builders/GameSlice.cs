// The slicing mini-game: pieces of ice fly in from both sides, the slice trail follows the pointer,
// the pot between its two borders with the picture whose 18 parts the cuts over it reveal, and the
// play button whose event hides the picture and starts the game.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using ValnoVik;
using static Host.SceneKit;

namespace Host.Builders
{
    public static class GameSlice
    {
        public static void Build()
        {
            MainCamera();
            Sprite(Obj("Backdrop"), 17.8f, 10, -10).color = new Color(0.5f, 0.2f, 0.1f);
            var (_, left, right, picture) = Pot(0, -3.5f);
            string[] skins = { "Ice 1", "Ice 2", "Ice 3" };
            var manager = Add<SliceManager>(Obj("SliceManager"),
                ("m_LeftBorder", left), ("m_RightBorder", right), ("m_SliceTrail", Trail<SliceTrigger>()),
                ("m_SpawnCooldown", 1f), ("m_SlicedObjecs", picture), ("m_SliceObjects", Pool<SliceObject>("Ice", 12, null, skins)),
                ("m_AllowedSkins", skins));
            PlayButton(manager.HideSlices, manager.Init);
        }

        /// <summary>The pot with its left and right borders and the picture of 18 parts (6 x 3) over it.</summary>
        internal static (Transform pot, Transform left, Transform right, object[] picture) Pot(float x, float y)
        {
            var pot = Obj("Pot", null, x, y);
            Sprite(pot, 5, 2.5f, -1);
            var picture = new object[18];
            for (int i = 0; i < picture.Length; i++)
                picture[i] = Sprite(Obj("Picture " + i, pot.transform, -1.75f + 0.7f * (i % 6), 0.7f - 0.7f * (i / 6)), 0.7f, 0.7f, 2);
            return (pot.transform, Obj("LeftBorder", pot.transform, -2.5f).transform, Obj("RightBorder", pot.transform, 2.5f).transform, picture);
        }

        /// <summary>The trail that follows the pointer: a kinematic body with a trigger circle.</summary>
        internal static T Trail<T>() where T : Component
        {
            var trail = Obj("SliceTrail", null, 0, -8);
            Sprite(trail, 0.3f, 0.3f, 20);
            Add<Rigidbody2D>(trail).isKinematic = true;
            Add<CircleCollider2D>(trail, ("radius", 0.5f), ("isTrigger", true));
            return Add<T>(trail);
        }

        /// <summary>The objects to slice, on the Slice layer: a skeleton with its skins, a box and the particles as first child.</summary>
        internal static object[] Pool<T>(string name, int count, Transform parent, string[] skins) where T : Component
        {
            var pool = new object[count];
            for (int i = 0; i < count; i++)
            {
                var go = Obj($"{name} {i}", parent, 0, 10);
                go.layer = LayerMask.NameToLayer("Slice");
                Add<ParticleSystem>(Obj("Splinters", go.transform), ("playOnAwake", false));
                SceneKit.Spine(go, new[] { ("Idle", 1f), ("Idle3", 0.5f) }, skins);
                Add<BoxCollider2D>(go, ("size", new Vector2(1.2f, 1.2f)), ("isTrigger", true));
                pool[i] = Add<T>(go);
            }
            return pool;
        }

        /// <summary>The play button: its click clip plays, then its event runs the starts and the button goes.</summary>
        internal static void PlayButton(params UnityAction[] starts)
        {
            var play = Obj("PlayButton", null, 0, 1);
            SceneKit.Spine(play, new[] { ("Idle", 1f), ("Click", 0.5f) });
            var pressed = new UnityEvent();
            foreach (var start in starts) pressed.AddListener(start);
            pressed.AddListener(() => play.SetActive(false));
            var button = Add<AnimationButton>(play, ("m_IdleAnimation", "Idle"), ("m_OnClickAnimation", "Click"), ("m_OnClickEvent", pressed));
            Add<BoxCollider2D>(play).size = new Vector2(3, 2);
            Add<Button>(play).onClick.AddListener(button.OnButtonPressed);
        }
    }
}
