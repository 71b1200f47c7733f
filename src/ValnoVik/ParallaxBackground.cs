/*
 * While Player.frontGrounded is false and Player.enableMovement is true, eases the background
 * leftward and toward a scaled target height each frame.
 */
using UnityEngine;

namespace ValnoVik
{
    sealed class ParallaxBackground : MonoBehaviour
    {
        [SerializeField] Transform m_ParallaxTarget;
        [SerializeField] float m_HorizontalSpeed = 0.2f;
        [SerializeField] float m_VerticalSpeed = 0.2f;

        void Update()
        {
            // Lerp by deltaTime covers a fraction of the gap: at 60 fps with speed 0.2, x moves
            // about 0.0033 per frame.
            if (!Player.frontGrounded && Player.enableMovement)
                transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x - m_HorizontalSpeed, m_ParallaxTarget.transform.position.y * m_VerticalSpeed, transform.position.z), Time.deltaTime);
        }
    }
}
