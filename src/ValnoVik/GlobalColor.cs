/*
 * Fades a shared static color toward the color last given to SetColor, raising OnColorChanged on
 * every fixed step until the two match.
 */
using UnityEngine;

namespace ValnoVik
{
    sealed class GlobalColor : MonoBehaviour
    {
        public delegate void ColorDelegate(Color color);
        public static event ColorDelegate OnColorChanged;

        public static Color currentColor = Color.white;
        Color m_TargetColor = Color.white;

        public void SetColor(Color color)
        {
            m_TargetColor = color;
        }

        void FixedUpdate()
        {
            if (currentColor != m_TargetColor)
            {
                // Color.Lerp clamps t, so each step moves at most the whole remaining gap.
                currentColor = Color.Lerp(currentColor, m_TargetColor, Time.deltaTime);
                if (OnColorChanged != null) OnColorChanged(currentColor);
            }
        }
    }

}
