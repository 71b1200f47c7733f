// Stand-in for the Unity engine (UnityEngine): 2D physics (colliders, Rigidbody2D, contact messages, queries, layers). Written from what the game calls.
// Contacts are found from overlaps each fixed step and reported, never resolved.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force }

    public abstract class Collider2D : Behaviour
    {
        public Vector2 offset;
        public bool isTrigger;
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        public abstract Bounds bounds { get; }
        internal bool Live => this != null && enabled && gameObject.activeInHierarchy;
        internal Vector2 Centre => transform.TransformPoint(offset);
        internal abstract bool Contains(Vector2 p);
        // distance along the ray to where it enters this collider, or null
        internal abstract float? Enter(Vector2 o, Vector2 d);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        Rect Box => transform.Enclose(offset - size * 0.5f, offset + size * 0.5f);
        public override Bounds bounds { get { Rect b = Box; return new Bounds(new Vector3(b.center.x, b.center.y, transform.position.z), new Vector3(b.width, b.height, 0)); } }
        /// <summary>
        /// This tests the axis-aligned box that encloses the collider, so a rotated box answers
        /// true at its corners, while Unity tests the rotated shape itself. Enter below and the box
        /// overlaps in Physics2D.Step use the same enclosing box.
        /// </summary>
        internal override bool Contains(Vector2 p) => Box.Contains(p);
        internal override float? Enter(Vector2 o, Vector2 d)
        {
            Rect b = Box; float t0 = float.NegativeInfinity, t1 = float.PositiveInfinity;
            for (int i = 0; i < 2; i++)
            {
                float oi = i == 0 ? o.x : o.y, di = i == 0 ? d.x : d.y, lo = i == 0 ? b.xMin : b.yMin, hi = i == 0 ? b.xMax : b.yMax;
                if (Mathf.Abs(di) < 1e-8f) { if (oi < lo || oi > hi) return null; continue; }
                float a = (lo - oi) / di, c = (hi - oi) / di;
                t0 = Mathf.Max(t0, Mathf.Min(a, c)); t1 = Mathf.Min(t1, Mathf.Max(a, c));
            }
            return t0 <= t1 && t0 >= 0 ? t0 : (float?)null;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)); } }
        public override Bounds bounds { get { float r = WorldRadius; Vector2 c = Centre; return new Bounds(new Vector3(c.x, c.y, transform.position.z), new Vector3(2 * r, 2 * r, 0)); } }
        internal override bool Contains(Vector2 p) => (p - Centre).sqrMagnitude <= WorldRadius * WorldRadius;
        internal override float? Enter(Vector2 o, Vector2 d)
        {
            Vector2 m = o - Centre; float r = WorldRadius, b = Vector2.Dot(m, d), c = m.sqrMagnitude - r * r;
            float disc = b * b - c;
            if (disc < 0) return null;
            float t = -b - Mathf.Sqrt(disc);
            return t >= 0 ? t : (float?)null;
        }
    }

    public class Rigidbody2D : Component
    {
        public float gravityScale = 1f;
        public bool isKinematic;
        Vector2 velocity, force; Vector2? moveTo;
        public void MovePosition(Vector2 p) => moveTo = p;
        public void AddForce(Vector2 f, ForceMode2D mode = ForceMode2D.Force)
        {
            if (!isKinematic) force += f;
        }
        internal void Step(float dt)
        {
            Vector3 p = transform.position;
            if (!isKinematic) velocity += (new Vector2(0, -9.81f) * gravityScale + force) * dt;
            force = Vector2.zero;
            if (moveTo.HasValue) { transform.position = new Vector3(moveTo.Value.x, moveTo.Value.y, p.z); moveTo = null; }
            else if (velocity != Vector2.zero) transform.position = p + (Vector3)(velocity * dt);
        }
    }

    public class Collision2D
    {
        internal Collider2D collider;
        public GameObject gameObject => collider.gameObject;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        internal float distance;
    }

    [Serializable]
    public struct LayerMask
    {
        public int value;
        // The project's layers: Unity's built-in ones; a name first asked for takes the next free user layer.
        static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null };
        public static int NameToLayer(string name)
        {
            int i = names.IndexOf(name);
            // Unity returns -1 for a layer name that is not defined. This stub instead gives such
            // a name the next free layer, and returns -1 only for a null or empty name or when all
            // 32 layers are taken.
            if (i < 0 && !string.IsNullOrEmpty(name) && names.Count < 32) { names.Add(name); i = names.Count - 1; }
            return i;
        }
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
    }

    public static class Physics2D
    {
        static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        internal static IEnumerable<Collider2D> Colliders() => World.AllLive().SelectMany(g => g.GetComponents<Collider2D>()).Where(c => c.Live);

        /// <summary>Whether a circle of this centre and radius meets the collider.</summary>
        static bool Meets(Collider2D c, Vector2 p, float r)
            => c is CircleCollider2D cc ? (cc.Centre - p).sqrMagnitude <= (cc.WorldRadius + r) * (cc.WorldRadius + r) : CircleBox(p, r, c.bounds);
        static bool CircleBox(Vector2 p, float r, Bounds b)
        {
            Vector2 q = new Vector2(Mathf.Clamp(p.x, b.min.x, b.max.x), Mathf.Clamp(p.y, b.min.y, b.max.y));
            return (p - q).sqrMagnitude <= r * r;
        }

        /// <summary>One fixed step: moves the bodies, then reports the contacts that began, go on and ended.</summary>
        internal static void Step(float dt)
        {
            foreach (var rb in World.AllLive().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Rigidbody2D>()).ToList()) if (rb != null) rb.Step(dt);
            var all = Colliders().Select(c => (c, rb: c.attachedRigidbody, b: c.bounds)).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    var (a, ra, x) = all[i]; var (b, rb, y) = all[j];
                    if (ra == null && rb == null || ra == rb) continue;
                    // a collision needs a dynamic body on one side
                    if (!(a.isTrigger || b.isTrigger) && !(ra != null && !ra.isKinematic || rb != null && !rb.isKinematic)) continue;
                    if (x.min.x > y.max.x || y.min.x > x.max.x || x.min.y > y.max.y || y.min.y > x.max.y) continue;
                    if (a is CircleCollider2D ca ? !Meets(b, ca.Centre, ca.WorldRadius) : b is CircleCollider2D cb && !Meets(a, cb.Centre, cb.WorldRadius)) continue;
                    now.Add(a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a));
                }
            var events = new List<(string, Collider2D, Collider2D)>();
            foreach (var p in contacts)
                if (!now.Contains(p)) events.Add((Trig(p) ? "OnTriggerExit2D" : "OnCollisionExit2D", p.Item1, p.Item2));
            foreach (var p in now)
                if (!contacts.Contains(p)) events.Add((Trig(p) ? "OnTriggerEnter2D" : "OnCollisionEnter2D", p.Item1, p.Item2));
                else events.Add((Trig(p) ? "OnTriggerStay2D" : "OnCollisionStay2D", p.Item1, p.Item2));
            contacts.Clear(); contacts.UnionWith(now);
            foreach (var (msg, a, b) in events) { Send(msg, a, b); Send(msg, b, a); }
        }
        static bool Trig((Collider2D a, Collider2D b) p) => p.a.isTrigger || p.b.isTrigger;

        // to the collider's object, and to its body's object when that is another one
        static void Send(string msg, Collider2D self, Collider2D other)
        {
            if (self == null || other == null) return;
            object arg = other;
            if (msg.StartsWith("OnCollision")) arg = new Collision2D { collider = other };
            self.gameObject.Broadcast(msg, arg);
            var body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) body.gameObject.Broadcast(msg, arg);
        }

        internal static void Reset() => contacts.Clear();

        /// <summary>
        /// This stub checks no layers, so it can hit colliders on the "Ignore Raycast" layer.
        /// Unity's Raycast without a layer mask skips that layer.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            Vector2 d = direction.normalized; var hit = new RaycastHit2D();
            // a ray leaves the colliders it starts in (the project's physics setting)
            foreach (var c in Colliders())
            {
                if (c.Contains(origin)) continue;
                float? t = c.Enter(origin, d);
                if (t.HasValue && t.Value <= distance && (hit.collider == null || t.Value < hit.distance))
                    hit = new RaycastHit2D { collider = c, distance = t.Value };
            }
            return hit;
        }

        /// <summary>
        /// This also checks no layers, while Unity's default mask leaves out the "Ignore Raycast"
        /// layer.
        /// </summary>
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) => Colliders().Where(c => Meets(c, point, radius)).ToArray();
    }
}
