// Stand-in for the Unity engine (UnityEngine.EventSystems): pointer events to UI graphics and 2D colliders, OnMouseDown. Written from what the game calls.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }

    public class PointerEventData
    {
        internal GameObject pressed;
    }

    public class UIBehaviour : MonoBehaviour
    {
        public bool IsActive() => isActiveAndEnabled;
    }

    internal static class EventSystem
    {
        static PointerEventData press;

        internal static void Reset() => press = null;

        /// <summary>Each frame after input: the press goes to what is under the pointer, the click to what took the press if the release is over it.</summary>
        internal static void ProcessPointer()
        {
            Vector2 pos = Input.mousePosition;
            if (Input.GetMouseButtonDown(0))
            {
                GameObject hit = UIUnder(pos);
                Collider2D col = ColliderUnder(pos);
                if (col != null) col.gameObject.Broadcast("OnMouseDown", null);
                if (hit == null && col != null) hit = col.gameObject;
                press = new PointerEventData();
                if (hit != null) press.pressed = Execute<IPointerDownHandler>(hit, h => h.OnPointerDown(press)) ?? Handler<IPointerClickHandler>(hit);
            }
            if (Input.GetMouseButtonUp(0) && press != null)
            {
                var e = press; press = null;
                GameObject hit = UIUnder(pos) ?? ColliderUnder(pos)?.gameObject;
                if (e.pressed != null && hit != null && Handler<IPointerClickHandler>(hit) == e.pressed)
                    Execute<IPointerClickHandler>(e.pressed, h => h.OnPointerClick(e));
            }
        }

        // the first object from go up its parents that has an enabled handler of T
        static GameObject Handler<T>(GameObject go) where T : class
        {
            for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
                if (t.gameObject.GetComponents<Component>().Any(c => c is T && (!(c is Behaviour b) || b.isActiveAndEnabled))) return t.gameObject;
            return null;
        }

        static GameObject Execute<T>(GameObject go, System.Action<T> call) where T : class
        {
            GameObject target = Handler<T>(go);
            if (target == null) return null;
            // The handlers are picked before any runs (as Unity does), so one that hides the object still lets the others hear the event.
            foreach (var c in target.GetComponents<Component>().OfType<T>().Where(c => !(c is Behaviour b) || b.isActiveAndEnabled).ToList())
                call(c);
            return target;
        }

        /// <summary>The topmost raycast target UI graphic whose rect holds the pointer: the root canvas's sorting order first, then the later in the hierarchy.</summary>
        internal static GameObject UIUnder(Vector2 pos)
        {
            GameObject best = null; int bestOrder = int.MinValue;
            Camera cam = Camera.main;
            foreach (var go in World.AllLive())
                foreach (var g in go.GetComponents<UI.Graphic>())
                {
                    if (!g.raycastTarget || !g.isActiveAndEnabled) continue;
                    Canvas root = null; bool shown = true;
                    for (Transform t = g.transform; t != null && shown; t = t.parent)
                    {
                        foreach (var c in t.GetComponents<Canvas>()) { root = c; shown &= c.enabled; }
                        foreach (var cg in t.GetComponents<CanvasGroup>()) shown &= !cg.enabled || cg.blocksRaycasts;
                    }
                    if (root == null || !shown) continue;
                    // a world-space canvas is placed in the world; the others in screen pixels
                    Vector2 p = root.renderMode == RenderMode.WorldSpace && cam != null ? (Vector2)cam.ScreenToWorldPoint(pos) : pos;
                    if (g.Holds(p) && root.sortingOrder >= bestOrder) { best = go; bestOrder = root.sortingOrder; }
                }
            return best;
        }

        /// <summary>The topmost 2D collider under the screen point (by renderer sorting order, then nearest z, then hierarchy).</summary>
        internal static Collider2D ColliderUnder(Vector2 pos)
        {
            Camera cam = Camera.main;
            if (cam == null) return null;
            Vector2 w = cam.ScreenToWorldPoint(new Vector3(pos.x, pos.y, 0));
            Collider2D best = null; int bestOrder = int.MinValue; float bestZ = 0;
            foreach (var c in Physics2D.Colliders())
            {
                if (!c.Contains(w)) continue;
                var r = c.GetComponent<Renderer>();
                int order = r != null ? r.sortingOrder : 0; float z = c.transform.position.z;
                if (best == null || order > bestOrder || order == bestOrder && z <= bestZ) { best = c; bestOrder = order; bestZ = z; }
            }
            return best;
        }
    }
}
