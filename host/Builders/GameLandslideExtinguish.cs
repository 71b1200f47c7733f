// The landslide: piles of rocks block the road, one after another; tapping a rock blows it up.
using UnityEngine;
using static Host.SceneKit;

namespace Host.Builders
{
    public static class GameLandslideExtinguish
    {
        /// <summary>The rocks of a pile, from its centre: a heap of three, two and one.</summary>
        static readonly Vector2[] Heap = { new Vector2(-2.2f, -1), new Vector2(0, -1), new Vector2(2.2f, -1), new Vector2(-1.1f, 0.8f), new Vector2(1.1f, 0.8f), new Vector2(0, 2.6f) };

        public const int PileCount = 3;

        public static void Build()
        {
            ExtinguishKit.Stage(new Color(0.6f, 0.5f, 0.35f));
            Sprite(Obj("Road", null, 0, -3.5f), 17.8f, 3, -9);
            var piles = new object[PileCount];
            int n = 0;
            for (int p = 0; p < PileCount; p++)
            {
                var pile = Obj($"Pile {p + 1}", null, 0, -1.5f);
                var rocks = new object[Heap.Length];
                for (int i = 0; i < Heap.Length; i++)
                {
                    var rock = Obj($"Rock {++n}", pile.transform, Heap[i].x, Heap[i].y);
                    Sprite(rock, 2, 1.7f, 2);
                    Add<CircleCollider2D>(rock, ("radius", 0.9f));
                    // Held until the first blast; the stand-in's physics does not stop a fall, so
                    // the rocks then stay where they are.
                    Add<Rigidbody2D>(rock, ("isKinematic", true), ("gravityScale", 0f));
                    var blast = Add<ParticleSystem>(Obj("Explosion", rock.transform), ("playOnAwake", false));
                    rocks[i] = Add<ValnoVik.ExplosionRock>(rock, ("m_ExplosionParticle", blast));
                }
                piles[p] = Add<ValnoVik.ExplosionRockPile>(pile, ("m_ExplosionRocks", rocks));
            }
            Add<ValnoVik.MiniGameLandslideExtinguish>(Obj("Landslide"), ("m_Piles", piles));
            ExtinguishKit.Congratulations();
        }
    }
}
