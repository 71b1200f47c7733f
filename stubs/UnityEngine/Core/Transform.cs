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

        /// <summary>The world box enclosing a local rectangle (a rotated one gives the box around it).</summary>
        internal Rect Enclose(Vector2 min, Vector2 max)
        {
            float x0 = float.MaxValue, y0 = float.MaxValue, x1 = float.MinValue, y1 = float.MinValue;
            foreach (Vector2 c in new[] { min, max, new Vector2(min.x, max.y), new Vector2(max.x, min.y) })
            {
                Vector3 w = TransformPoint(c);
                x0 = Mathf.Min(x0, w.x); x1 = Mathf.Max(x1, w.x); y0 = Mathf.Min(y0, w.y); y1 = Mathf.Max(y1, w.y);
            }
            return new Rect(x0, y0, x1 - x0, y1 - y0);
        }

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
        /// <summary>
        /// This is private in this stub, while Unity's SetSiblingIndex is public.
        /// </summary>
        void SetSiblingIndex(int index)
        {
            if (parentTr != null) { parentTr.children.Remove(this); parentTr.children.Insert(Mathf.Clamp(index, 0, parentTr.children.Count), this); }
            else { World.roots.Remove(go); World.roots.Insert(Mathf.Clamp(index, 0, World.roots.Count), go); }
        }
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
    }

    public sealed class RectTransform : Transform
    {
        internal Vector2 size = new Vector2(100, 100);
        public Vector2 anchoredPosition;
        /// <summary>A screen canvas at the root fills the screen.</summary>
        public Vector2 sizeDelta { get => CanvasRoot ? new Vector2(Screen.width, Screen.height) : size; set => size = value; }

        /// <summary>The rectangle in the transform's own space, centred on the pivot (anchors and pivot sit at the centre).</summary>
        public Rect rect { get { Vector2 s = sizeDelta; return new Rect(-s.x / 2, -s.y / 2, s.x, s.y); } }

        public override Vector3 localPosition
        {
            get => CanvasRoot ? new Vector3(Screen.width / 2f, Screen.height / 2f, 0) : new Vector3(anchoredPosition.x, anchoredPosition.y, localPos.z);
            set { anchoredPosition = value; localPos.z = value.z; }
        }

        /// <summary>A screen canvas at the root: centred on the screen (a world-space one is placed as any object).</summary>
        bool CanvasRoot => parentTr == null && go.GetComponent<Canvas>() is Canvas c && c.renderMode != RenderMode.WorldSpace;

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
