/*
 * Moves the camera right at m_Speed units per second each frame, but only while
 * Player.enableMovement is true and Player.frontGrounded is false. MoveTowards caps each step at 5
 * units.
 */
using UnityEngine;

namespace ValnoVik
{
    internal sealed class CameraController : MonoBehaviour
    {
        [SerializeField] private float m_Speed = 0.0f;

        private void Update()
        {
            if (Player.enableMovement && !Player.frontGrounded)
            {
                transform.position = Vector3.MoveTowards(transform.position, transform.position + Vector3.right * m_Speed * Time.deltaTime, 5f);
            }
        }
    }
}
