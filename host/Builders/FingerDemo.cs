// The finger tutorial's demo scene: the Test object with the points its primitives use (a path of
// three for drags, taps, twists and the rest, and a start for the swipes). The pointer toggles the
// finger; a touch (or the right button) steps on.
using UnityEngine;
using static Host.SceneKit;

namespace Host.Builders
{
    public static class FingerDemo
    {
        public static void Build()
        {
            MainCamera();
            var demo = Add<Test>(Obj("FingerDemo"));
            demo.array = new[] { Point("PathA", -3, -1), Point("PathB", 0, 1), Point("PathC", 3, -1) };
            demo.array2 = new[] { Point("SwipeFrom", -4, 2) };
        }

        static Transform Point(string name, float x, float y)
        {
            var go = Obj(name, null, x, y);
            Sprite(go, 0.3f, 0.3f);
            return go.transform;
        }
    }
}
