using UnityEngine;

namespace ValnoVik
{
    internal abstract class ColorObject : MonoBehaviour, IColor
    {
        public virtual Color colorObject { get; set; }

        /// <summary>
        /// Applies the current colour at once, so objects enabled partway through a fade start in
        /// sync.
        /// </summary>
        private void OnEnable()
        {
            GlobalColor.OnColorChanged += SetColor;
            colorObject = GlobalColor.currentColor;
        }

        private void OnDisable()
        {
            // The event is static; without this, disabled or destroyed objects would keep being
            // called.
            GlobalColor.OnColorChanged -= SetColor;
        }

        public void SetColor(Color color)
        {
            colorObject = color;
        }
    }
}
