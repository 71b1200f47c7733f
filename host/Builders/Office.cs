// The office scene: the TV with its news anchor, the alarm, the firefighters with their spots, and
// one level per game the office sends them to (its TV picture, voice line and the ones who go).
using Host;
using OBTAVEL;
using UnityEngine;
using ValnoVik;

namespace Host.Builders
{
    public static class Office
    {
        static readonly (string clip, float length)[] CharacterClips = { ("Idle", 1.5f), ("Walk", 1f), ("Jump", 0.8f) };

        public static void Build()
        {
            SceneKit.MainCamera();
            SceneKit.Sprite(SceneKit.Obj("Background"), 17.8f, 10f, -10);

            var tv = SceneKit.Obj("TV", null, 0, 2.5f);
            SceneKit.Spine(tv, new[] { ("Idle", 1f), ("On", 0.5f), ("NewsLine", 2f) });
            var anchor = SceneKit.Obj("TVCharacter", tv.transform);
            SceneKit.Spine(anchor, new[] { ("Talk", 1f) }, "default", "Anchor", "Reporter", "Weatherman");
            var alert = SceneKit.Obj("Alert", null, 6f, 3.5f);
            SceneKit.Spine(alert, new[] { ("Off", 1f), ("On", 0.6f) });

            // Who walks where; the pilot comes from the right and turns back to face the room.
            var chief = Character("Chief", -6f, -2f, -2f, false);
            var fireman = Character("Fireman", -7f, -3.5f, 0.5f, false);
            var pilot = Character("Pilot", 7f, -3f, 3f, true);

            // The games the office leads to: those whose scene starts a run (the runner and the
            // puzzles); each ending leads on to its extinguish scene and back here.
            var levels = new object[]
            {
                Level(tv, Scenes.GameAvalanche, "p-7", pilot, chief),
                Level(tv, Scenes.GameRefillMirrors, "p-8", fireman),
                Level(tv, Scenes.GameRefillPipes, "p-12", chief, fireman),
                Level(tv, Scenes.GameRefillWires, "p-13", fireman),
                Level(tv, Scenes.GameSlice, "p-15", chief),
                Level(tv, Scenes.GameSliceRock, "p-16", pilot, fireman),
            };

            SceneKit.Add<OfficeController>(SceneKit.Obj("OfficeController"),
                ("m_Alert", alert), ("m_TVAnimation", tv), ("m_TVCharacterAnimation", anchor),
                ("m_Characters", new object[] { chief, fireman, pilot }), ("m_Levels", levels));
        }

        static OfficeCharacter Character(string name, float x, float y, float spotX, bool flipOnEnd)
        {
            var go = SceneKit.Obj(name, null, x, y);
            SceneKit.Spine(go, CharacterClips);
            return SceneKit.Add<OfficeCharacter>(go, ("m_WaypointTarget", SceneKit.Obj(name + "Spot", null, spotX, y).transform),
                ("m_FlipOnEnd", flipOnEnd), ("m_JumpAnimation", "Jump"), ("m_MoveAnimation", "Walk"), ("m_IdleAnimation", "Idle"));
        }

        static object Level(GameObject tv, Scenes scene, string voice, params OfficeCharacter[] leaving)
        {
            var picture = SceneKit.Obj("TV" + scene, tv.transform);
            SceneKit.Sprite(picture, 3f, 2f, 1);
            picture.SetActive(false);
            return SceneKit.Make(SceneKit.Nested(typeof(OfficeController), "Level"), ("m_Scene", scene),
                ("m_TVAnimation", picture), ("m_Sounds", new[] { voice }), ("m_Characters", (object[])leaving));
        }
    }
}
