// The forest fire: trees with fires among them; holding the pointer sprays the hose on them. The
// intro timeline plays the siren, then the helicopter; the pause UI and a collider under the banner.
using OBTAVEL.ADS;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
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
            ExtinguishKit.PauseUi();
            var banner = Obj("BannerCollider");
            Add<BoxCollider2D>(banner);
            Add<BannerPannelCollider>(banner);

            var intro = ScriptableObject.CreateInstance<TimelineAsset>();
            var track = intro.CreateTrack<DalmeRa.AudioPlayTrack>(null, "Intro audio");
            var siren = track.CreateClip<DalmeRa.AudioPlayClip>();
            siren.duration = 2;
            ((DalmeRa.AudioPlayClip)siren.asset).clip = Resources.Load<AudioClip>("Sounds/Serena");
            ((DalmeRa.AudioPlayName)track.CreateClip<DalmeRa.AudioPlayName>().asset).sound_name = "Vertolet";
            Add<PlayableDirector>(Obj("Intro"), ("playableAsset", intro));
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
