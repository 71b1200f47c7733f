// Stand-in for the Unity engine (UnityEngine.UI): GridLayoutGroup, the layout a panel of buttons gets in a scene. Written from what the host's scenes use.
using System.Linq;

namespace UnityEngine.UI
{
    /// <summary>Places the active children in sibling order, rows of constraintCount cells centred on the panel; each frame, so added or reordered children follow.</summary>
    public class GridLayoutGroup : EventSystems.UIBehaviour
    {
        public Vector2 cellSize = new Vector2(100, 100);
        public Vector2 spacing;
        public int constraintCount = 1;

        void LateUpdate()
        {
            var items = transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).OfType<RectTransform>().ToList();
            int columns = System.Math.Max(1, System.Math.Min(constraintCount, items.Count)), rows = (items.Count + columns - 1) / columns;
            Vector2 step = cellSize + spacing, first = new Vector2(-(columns - 1) * step.x / 2, (rows - 1) * step.y / 2);
            for (int i = 0; i < items.Count; i++)
            {
                items[i].sizeDelta = cellSize;
                items[i].anchoredPosition = first + new Vector2(i % columns * step.x, -(i / columns) * step.y);
            }
        }
    }
}
