// Stand-in for the Unity engine (UnityEngine): textures, sprites, materials, renderers and particle systems; they keep their state and draw nothing. Written from what the game calls.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture2D : Object
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public int width { get; }
        public int height { get; }
    }

    public class Sprite : Object
    {
        public Rect rect { get; private set; }
        /// <summary>In pixels from the rect's bottom-left corner.</summary>
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }
        /// <summary>Local bounds in world units around the pivot.</summary>
        public Bounds bounds => new Bounds(new Vector3((rect.width / 2 - pivot.x) / pixelsPerUnit, (rect.height / 2 - pivot.y) / pixelsPerUnit, 0), new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0));

        /// <param name="pivot">normalized within the rect (0.5, 0.5 is the centre)</param>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
            => new Sprite { rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit };
    }

    public class Material : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public Material material;
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        /// <summary>The sprite's bounds placed by the transform (scale and position).</summary>
        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return base.bounds;
                Bounds s = sprite.bounds; Vector3 sc = transform.lossyScale;
                return new Bounds(transform.TransformPoint(s.center), new Vector3(s.size.x * Mathf.Abs(sc.x), s.size.y * Mathf.Abs(sc.y), 0));
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        readonly List<Vector3> points = new List<Vector3>();
        public float startWidth = 1f, endWidth = 1f;
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public int positionCount => points.Count;
        public Vector3 GetPosition(int index) => points[index];
        public void SetPositions(Vector3[] positions) { points.Clear(); points.AddRange(positions); }
    }

    public class ParticleSystem : Component
    {
        public float startSize = 1f;
        public bool playOnAwake = true;
        bool playing, wasActive;
        public bool isPlaying => playing && gameObject.activeInHierarchy;
        /// <summary>Plays or stops it and the particle systems below it (an inactive one does not play).</summary>
        public void Play() => Set(true);
        public void Stop() => Set(false);
        void Set(bool on) { foreach (var p in GetComponentsInChildren<ParticleSystem>(true)) p.playing = on && p.gameObject.activeInHierarchy; }
        /// <summary>Becoming active plays it when playOnAwake; becoming inactive stops it.</summary>
        internal void Activated(bool active)
        {
            if (active && !wasActive && playOnAwake) playing = true;
            else if (!active) playing = false;
            wasActive = active;
        }
    }
}
