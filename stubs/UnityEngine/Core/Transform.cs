// Stand-in for the Unity engine (UnityEngine): Transform and RectTransform (hierarchy, local/world placement; UI world position = screen pixels). Written from what the game calls.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTr;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPos;
        internal Quaternion localRot = Quaternion.identity;
        internal Vector3 scale = Vector3.one;

        internal Transform() { }

        public virtual Vector3 localPosition { get => localPos; set => localPos = value; }
        public Vector3 localScale { get => scale; set => scale = value; }

        public Vector3 position
        {
            get => parentTr == null ? localPosition : parentTr.TransformPoint(localPosition);
            set => localPosition = parentTr == null ? value : parentTr.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentTr == null ? localRot : parentTr.rotation * localRot;
            set => localRot = parentTr == null ? value : Quaternion.Inverse(parentTr.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => parentTr == null ? scale : Vector3.Scale(parentTr.lossyScale, scale);
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 q = localPosition + localRot * Vector3.Scale(scale, p);
            return parentTr == null ? q : parentTr.TransformPoint(q);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 q = Quaternion.Inverse(localRot) * ((parentTr == null ? p : parentTr.InverseTransformPoint(p)) - localPosition);
            return new Vector3(Div(q.x, scale.x), Div(q.y, scale.y), Div(q.z, scale.z));
        }
        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public void Rotate(Vector3 eulers) => localRot = localRot * Quaternion.Euler(eulers);

        public Transform parent { get => parentTr; set => SetParent(value, true); }
        public Transform root => parentTr == null ? this : parentTr.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == (object)parentTr) return;
            bool wasActive = go.activeInHierarchy;
            Vector3 pos = position, s = lossyScale;
            Quaternion rot = rotation;
            Detach();
            parentTr = p;
            if (p != null) p.children.Add(this);
            else World.roots.Add(go);
            if (worldPositionStays)
            {
                rotation = rot;
                position = pos;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                scale = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
            }
            if (wasActive != go.activeInHierarchy) World.Refresh(go, true);
        }
        internal void Detach()
        {
            if (parentTr != null) parentTr.children.Remove(this);
            else World.roots.Remove(go);
        }
        List<Transform> Siblings => parentTr != null ? parentTr.children : null;
        public void SetSiblingIndex(int index)
        {
            if (parentTr != null) { parentTr.children.Remove(this); parentTr.children.Insert(Mathf.Clamp(index, 0, parentTr.children.Count), this); }
            else { World.roots.Remove(go); World.roots.Insert(Mathf.Clamp(index, 0, World.roots.Count), go); }
        }
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        /// <summary>A child by name, or by a path of names separated by '/'; inactive children too.</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.children) if (c.go.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f), anchorMax = new Vector2(0.5f, 0.5f), pivot = new Vector2(0.5f, 0.5f);
        internal Vector2 size = new Vector2(100, 100);
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta { get => CanvasRoot ? ScreenSize - AnchorSpan : size; set => size = value; }

        /// <summary>The rectangle in the transform's own space: the pivot is the origin.</summary>
        public Rect rect
        {
            get
            {
                Vector2 s = AnchorSpan + sizeDelta;
                return new Rect(-pivot.x * s.x, -pivot.y * s.y, s.x, s.y);
            }
        }

        public override Vector3 localPosition
        {
            get => CanvasRoot ? new Vector3(Screen.width / 2f, Screen.height / 2f, 0) : (Vector3)(AnchorReference + anchoredPosition) + new Vector3(0, 0, localPos.z);
            set { anchoredPosition = (Vector2)value - AnchorReference; localPos.z = value.z; }
        }

        /// <summary>A screen canvas at the root: it fills the screen, centred on it (a world-space one is placed as any object).</summary>
        bool CanvasRoot => parentTr == null && go.GetComponent<Canvas>() is Canvas c && c.renderMode != RenderMode.WorldSpace;
        static Vector2 ScreenSize => new Vector2(Screen.width, Screen.height);

        Rect ParentRect => parentTr is RectTransform p ? p.rect : new Rect(0, 0, 0, 0);
        Vector2 AnchorSpan { get { Rect r = ParentRect; return Vector2.Scale(anchorMax - anchorMin, r.size); } }
        /// <summary>Where the anchors put the pivot when anchoredPosition is zero, in the parent's space.</summary>
        Vector2 AnchorReference
        {
            get
            {
                Rect r = ParentRect;
                Vector2 lo = r.min + Vector2.Scale(anchorMin, r.size), hi = r.min + Vector2.Scale(anchorMax, r.size);
                return lo + Vector2.Scale(hi - lo, pivot);
            }
        }

        internal void TakeOver(Transform old)
        {
            parentTr = old.parentTr;
            localPos = old.localPos; anchoredPosition = old.localPos; localRot = old.localRot; scale = old.scale;
            children.AddRange(old.children);
            foreach (Transform c in children) c.parentTr = this;
            if (parentTr != null) parentTr.children[parentTr.children.IndexOf(old)] = this;
        }
    }
}
