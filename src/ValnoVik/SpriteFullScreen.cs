/*
 * Scales the sprite once in Awake to fill the main orthographic camera's view on the chosen axes,
 * then removes the component.
 */
using UnityEngine;

namespace ValnoVik
{    
    /// <summary> Sprite scale to the screen </summary>
    [RequireComponent(typeof(SpriteRenderer))]
    sealed class SpriteFullScreen : MonoBehaviour
    {
        [SerializeField] private bool m_ScaleX;
        [SerializeField] private bool m_ScaleY;

        private void Awake()
        {
            var spriteRenderer = GetComponent<SpriteRenderer>();
            if (spriteRenderer == null)
            {
                return;
            }
            // Resets scale first, so any axis left unscaled ends at 1.
            transform.localScale = new Vector3(1, 1, 1);

            float width = spriteRenderer.sprite.bounds.size.x;
            float height = spriteRenderer.sprite.bounds.size.y;
            float worldScreenHeight = Camera.main.orthographicSize * 2.0f;
            // Visible world size: orthographic size 5 on a 1920x1080 screen gives a height of 10
            // and a width of 10 / 1080 * 1920 ≈ 17.78 units.
            float worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;


            // Dividing by the sprite's unscaled bounds gives the factor: a 5-unit-wide sprite on
            // that screen gets an x scale of about 3.56.
            transform.localScale = new Vector2(m_ScaleX ? worldScreenWidth / width : transform.localScale.x, m_ScaleY ? worldScreenHeight / height : transform.localScale.y);

            // Only this component is destroyed; the scale it set stays.
            Destroy(this);
        }
    }
}
