// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI): Canvas, CanvasGroup, graphics with mesh rebuild through mesh effects, Image, Text, Button, Toggle. Written from what the game calls.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, WorldSpace }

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
        public void AddVert(Vector3 position, Color32 color) => verts.Add(new UIVertex { position = position, color = color });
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
        void OnEnable() { if (graphic != null) graphic.SetVerticesDirty(); }
        void OnDisable() { if (graphic != null) graphic.SetVerticesDirty(); }
        public abstract void ModifyMesh(VertexHelper vh);
    }

    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        public bool raycastTarget = true;
        public Color color { get => m_Color; set { m_Color = value; SetVerticesDirty(); } }
        public RectTransform rectTransform => transform as RectTransform;
        /// <summary>The last built mesh, one vertex per triangle corner.</summary>
        internal readonly List<UIVertex> mesh = new List<UIVertex>();

        void OnEnable() => SetAllDirty();
        /// <summary>
        /// Only the vertices are rebuilt here; Unity's SetAllDirty also marks the graphic's layout
        /// and material dirty.
        /// </summary>
        public void SetAllDirty() => SetVerticesDirty();
        /// <summary>Rebuilds the mesh at once: the graphic's own quads, then every mesh effect on the object.</summary>
        public void SetVerticesDirty()
        {
            if (this == null) return;
            // Unity only marks the graphic here and rebuilds its mesh at the next canvas update,
            // while this stub builds it during the call.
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
            vh.AddVert(new Vector3(r.xMin, r.yMin), c);
            vh.AddVert(new Vector3(r.xMin, r.yMax), c);
            vh.AddVert(new Vector3(r.xMax, r.yMax), c);
            vh.AddVert(new Vector3(r.xMax, r.yMin), c);
            vh.AddTriangle(n, n + 1, n + 2); vh.AddTriangle(n + 2, n + 3, n);
        }

        /// <summary>Whether the screen point lies in this graphic's rect (UI world space is screen pixels).</summary>
        internal bool Holds(Vector2 p) => rectTransform is RectTransform rt && rt.Enclose(rt.rect.min, rt.rect.max).Contains(p);
    }

    /// <summary>
    /// This stub gives no mesh of its own, so the sprite and fill amount leave the plain quad of
    /// the rect unchanged; Unity's Image builds its mesh from the sprite.
    /// </summary>
    public class Image : Graphic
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

    public class Text : Graphic
    {
        [SerializeField] string m_Text = "";
        public int fontSize = 14, resizeTextMaxSize = 40;
        public bool resizeTextForBestFit;
        public string text { get => m_Text; set { m_Text = value ?? ""; SetVerticesDirty(); } }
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
        public bool IsInteractable()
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
        /// <summary>
        /// This stub ignores the event data, so a press with any mouse button can click; Unity's
        /// Button acts only on the left button.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable()) m_OnClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }
        [SerializeField] bool m_IsOn;
        public ToggleEvent onValueChanged = new ToggleEvent();
        public bool isOn { get => m_IsOn; set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); } }
        public void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable()) isOn = !isOn;
        }
    }
}

namespace UnityEngine.UI.Extensions
{
    /// <summary>Stand-in for the UI Extensions line renderer: it keeps its points.</summary>
    public class UILineRenderer : Graphic
    {
        [SerializeField] Vector2[] m_Points = new Vector2[0];
        public Vector2[] Points { get => m_Points; set { m_Points = value; SetVerticesDirty(); } }
    }
}
