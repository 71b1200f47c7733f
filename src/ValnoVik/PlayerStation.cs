/*
 * Moves this body back and forth along x between two borders, flipping its facing at each end.
 * Awake caches the Rigidbody2D and computes the borders, and Start begins two looping sounds.
 * Update reverses m_Direction at a border, and FixedUpdate uses that sign to move the body and
 * push the linked balloon body.
 */
using UnityEngine;

namespace ValnoVik
{
    sealed class PlayerStation : MonoBehaviour
    {
        [SerializeField]
        private Rigidbody2D m_BallonRigidbody = default;
        [SerializeField]
        private Spine.Unity.SkeletonAnimation m_PropellerAnimation = default;
        [SerializeField]
        private float m_ForwardSpeed = default;

        private Rigidbody2D m_Rigidbody = default;

        private float m_LeftBorder = default;
        private float m_RightBorder = default;

        /// <summary>
        /// Sign of travel: 1 heads right toward m_RightBorder, -1 heads left; FixedUpdate
        /// multiplies both movement and force by it.
        /// </summary>
        private int m_Direction = 1;

        void Awake()
        {
            m_Rigidbody = GetComponent<Rigidbody2D>();

            // Subtracting half leaves half the screen value, e.g. left -8 gives a border of -4.
            m_LeftBorder = OBTAVEL.GetScreen.left - OBTAVEL.GetScreen.left / 2;
            m_RightBorder = OBTAVEL.GetScreen.right - OBTAVEL.GetScreen.right / 2;
        }

        void Start()
        {
            OBTAVEL.AudioController.PlaySound("Vertolet", OBTAVEL.StreamGroup.FX, 1, true);
            OBTAVEL.AudioController.PlaySound("voda 1", OBTAVEL.StreamGroup.FX, 1, true);
        }

        void Update()
        {
            // Only the border ahead is tested, so standing past it flips once rather than every
            // frame.
            if(m_Direction == 1)
            {
                if (transform.position.x >= m_RightBorder)
                {
                    m_Direction = -1;

                    transform.FlipX(true);
                }
            }
            else if (m_Direction == -1)
            {
                if (transform.position.x <= m_LeftBorder)
                {
                    m_Direction = 1;

                    transform.FlipX(false);
                }
            }
            
        }

        void FixedUpdate()
        {
            // The step is m_ForwardSpeed per physics step with no time scaling, so real speed
            // follows the fixed timestep.
            m_Rigidbody.MovePosition(new Vector3(transform.position.x + m_ForwardSpeed * m_Direction, transform.position.y, transform.position.z));
            // The force opposes travel: with direction 1 (moving right) the balloon is pushed
            // left.
            m_BallonRigidbody.AddForce(Vector2.left * 25 * m_Direction);

            m_PropellerAnimation.timeScale = 1.2f;
        }
    }
}
