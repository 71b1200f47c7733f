// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI): Canvas, CanvasGroup, graphics with mesh rebuild through mesh effects, Image, Text, Button, Toggle. Written from what the game calls.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public class Canvas : Behaviour
    {
        public int sortingOrder;
        public RenderMode renderMode;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true, blocksRaycasts = true;
    }

    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
        public Vector2 uv0;
    }
}

namespace UnityEngine.UI
{
    /// <summary>A mesh under construction: vertices and the triangles over them.</summary>
    public class VertexHelper
    {
        readonly List<UIVertex> verts = new List<UIVertex>();
        readonly List<int> indices = new List<int>();
        public int currentVertCount => verts.Count;
        public void Clear() { verts.Clear(); indices.Clear(); }
        public void PopulateUIVertex(ref UIVertex vertex, int i) => vertex = verts[i];
        public void SetUIVertex(UIVertex vertex, int i) => verts[i] = vertex;
        public void AddVert(UIVertex v) => verts.Add(v);
        public void AddVert(Vector3 position, Color32 color, Vector2 uv0) => verts.Add(new UIVertex { position = position, color = color, uv0 = uv0 });
        public void AddTriangle(int a, int b, int c) { indices.Add(a); indices.Add(b); indices.Add(c); }
        /// <summary>One vertex per triangle corner.</summary>
        public void GetUIVertexStream(List<UIVertex> stream) { stream.Clear(); stream.AddRange(indices.Select(i => verts[i])); }
        public void AddUIVertexTriangleStream(List<UIVertex> stream)
        {
            int n = verts.Count; verts.AddRange(stream);
            for (int i = 0; i < stream.Count; i++) indices.Add(n + i);
        }
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
        public Graphic graphic => GetComponent<Graphic>();
        protected virtual void OnEnable() { if (graphic != null) graphic.SetVerticesDirty(); }
        protected virtual void OnDisable() { if (graphic != null) graphic.SetVerticesDirty(); }
        public abstract void ModifyMesh(VertexHelper vh);
    }

    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        public bool raycastTarget = true;
        public virtual Color color { get => m_Color; set { m_Color = value; SetVerticesDirty(); } }
        public RectTransform rectTransform => transform as RectTransform;
        /// <summary>The last built mesh, one vertex per triangle corner.</summary>
        internal readonly List<UIVertex> mesh = new List<UIVertex>();

        protected virtual void OnEnable() => SetAllDirty();
        public virtual void SetAllDirty() => SetVerticesDirty();
        /// <summary>Rebuilds the mesh at once: the graphic's own quads, then every mesh effect on the object.</summary>
        public virtual void SetVerticesDirty()
        {
            if (this == null) return;
            var vh = new VertexHelper();
            OnPopulateMesh(vh);
            foreach (var e in GetComponents<BaseMeshEffect>()) e.ModifyMesh(vh);
            vh.GetUIVertexStream(mesh);
        }

        protected virtual void OnPopulateMesh(VertexHelper vh) { vh.Clear(); Quad(vh, LocalRect()); }

        internal Rect LocalRect() => rectTransform != null ? rectTransform.rect : new Rect(0, 0, 0, 0);
        internal void Quad(VertexHelper vh, Rect r)
        {
            Color32 c = color; int n = vh.currentVertCount;
            vh.AddVert(new Vector3(r.xMin, r.yMin), c, new Vector2(0, 0));
            vh.AddVert(new Vector3(r.xMin, r.yMax), c, new Vector2(0, 1));
            vh.AddVert(new Vector3(r.xMax, r.yMax), c, new Vector2(1, 1));
            vh.AddVert(new Vector3(r.xMax, r.yMin), c, new Vector2(1, 0));
            vh.AddTriangle(n, n + 1, n + 2); vh.AddTriangle(n + 2, n + 3, n);
        }

        /// <summary>Whether the screen point lies in this graphic's rect (UI world space is screen pixels).</summary>
        internal bool Holds(Vector2 p)
        {
            var rt = rectTransform;
            if (rt == null) return false;
            Rect r = rt.rect;
            var c = new[] { rt.TransformPoint(r.min), rt.TransformPoint(r.max), rt.TransformPoint(new Vector2(r.xMin, r.yMax)), rt.TransformPoint(new Vector2(r.xMax, r.yMin)) };
            float x0 = c.Min(v => v.x), x1 = c.Max(v => v.x), y0 = c.Min(v => v.y), y1 = c.Max(v => v.y);
            return p.x >= x0 && p.x <= x1 && p.y >= y0 && p.y <= y1;
        }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1f;
        public Sprite sprite { get => m_Sprite; set { m_Sprite = value; SetVerticesDirty(); } }
        public float fillAmount { get => m_FillAmount; set { m_FillAmount = Mathf.Clamp01(value); SetVerticesDirty(); } }
    }

    public class TextGenerator
    {
        public int fontSizeUsedForBestFit { get; internal set; }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";
        public int fontSize = 14, resizeTextMaxSize = 40;
        public bool resizeTextForBestFit;
        public virtual string text { get => m_Text; set { m_Text = value ?? ""; SetVerticesDirty(); } }
        // no font metrics here: best fit keeps the set size, up to the best-fit maximum
        public TextGenerator cachedTextGenerator => new TextGenerator { fontSizeUsedForBestFit = Mathf.Min(fontSize, resizeTextMaxSize) };

        /// <summary>One quad per character, laid out in a row from the rect's left edge.</summary>
        protected override void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
            Rect r = LocalRect(); float w = fontSize * 0.6f;
            for (int i = 0; i < m_Text.Length; i++) Quad(vh, new Rect(r.xMin + i * w, r.center.y - fontSize / 2f, w, fontSize));
        }
    }

    public class Selectable : UIBehaviour
    {
        [SerializeField] bool m_Interactable = true;
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        /// <summary>Interactable, and no enclosing canvas group forbids it.</summary>
        public virtual bool IsInteractable()
        {
            if (!m_Interactable) return false;
            for (Transform t = transform; t != null; t = t.parent)
                if (t.GetComponents<CanvasGroup>().Any(g => g.enabled && !g.interactable)) return false;
            return true;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && IsActive() && IsInteractable()) m_OnClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }
        [SerializeField] bool m_IsOn;
        public ToggleEvent onValueChanged = new ToggleEvent();
        public bool isOn { get => m_IsOn; set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); } }
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && IsActive() && IsInteractable()) isOn = !isOn;
        }
    }
}

namespace UnityEngine.UI.Extensions
{
    /// <summary>Stand-in for the UI Extensions line renderer: a quad per segment between consecutive points.</summary>
    public class UILineRenderer : MaskableGraphic
    {
        [SerializeField] Vector2[] m_Points = new Vector2[0];
        public float LineThickness = 2f;
        public Vector2[] Points { get => m_Points; set { m_Points = value ?? new Vector2[0]; SetVerticesDirty(); } }

        protected override void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear(); Color32 c = color;
            for (int i = 1; i < m_Points.Length; i++)
            {
                Vector2 a = m_Points[i - 1], b = m_Points[i], n = new Vector2(a.y - b.y, b.x - a.x).normalized * (LineThickness / 2);
                int k = vh.currentVertCount;
                vh.AddVert(a - n, c, Vector2.zero); vh.AddVert(a + n, c, Vector2.up); vh.AddVert(b + n, c, Vector2.one); vh.AddVert(b - n, c, Vector2.right);
                vh.AddTriangle(k, k + 1, k + 2); vh.AddTriangle(k + 2, k + 3, k);
            }
        }
    }
}
