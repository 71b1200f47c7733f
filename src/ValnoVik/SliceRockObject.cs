/*
 * Drives one pooled rock. It spawns at the mirror of its spawn point, tweens into place, then runs
 * simple projectile motion until it drops below a y limit and deactivates itself. The trigger
 * calls Slice: a cut under the pot marks the rock as sliced and raises its sorting order, and such
 * a rock is removed at half the usual depth. Fall lets the manager drop every rock in play when
 * the game ends. Init must be called once to cache components before SpawnObject.
 */
using UnityEngine;

using DG.Tweening;

using Spine.Unity;
using OBTAVEL;


namespace ValnoVik
{
    [RequireComponent(typeof(SkeletonAnimation))]
    [RequireComponent(typeof(BoxCollider2D))]
    sealed class SliceRockObject : MonoBehaviour
    {
        private const float DEFAULT_Y_POSITION = 1f;
        private const float MINIMUM_Y_POSITION = -6f;

        /// <summary>
        /// Motion runs only while this is true; it is set when the entry tween completes or when
        /// Fall is called.
        /// </summary>
        private bool m_IsActive;
        public bool isActive { get { return m_IsActive; } }
        private float m_VerticalVelocity;
        private float m_Speed;
        private float m_RotationSpeed;
        private float m_SortingOrder;

        [SerializeField] private float m_Gravity = 2f;

        private bool m_Sliced;
        public bool sliced { get { return m_Sliced; } }

        BoxCollider2D m_Collider;
        SkeletonAnimation m_Animation;
        MeshRenderer m_MeshRenderer;
        ParticleSystem m_Particle;
        Tween m_MovingTween;

        #region Methods

        public void Init()
        {
            m_Animation = GetComponent<SkeletonAnimation>();
            m_Collider = GetComponent<BoxCollider2D>();
            m_MeshRenderer = GetComponent<MeshRenderer>();
            // The first child must carry the ParticleSystem that is played on a cut.
            m_Particle = transform.GetChild(0).GetComponent<ParticleSystem>();

            // Starting inactive marks the rock as free for the manager's pool lookup.
            gameObject.SetActive(false);
        }

        public void SpawnObject(Transform spawnPoint, string skin)
        {

            gameObject.SetActive(true);
            m_Collider.enabled = true;
            m_Sliced = false;
            m_MeshRenderer.sortingOrder = 0;

            m_Animation.skeleton.SetSkin(skin);
            m_Animation.state.SetAnimation(0, "Idle", false);

            transform.SetParent(spawnPoint.parent);
            // Starts at the spawn point's mirror across the parent's x = 0, so the rock slides in
            // horizontally from the opposite side.
            transform.localPosition = new Vector3(-spawnPoint.localPosition.x, spawnPoint.localPosition.y, spawnPoint.localPosition.z);
            m_MovingTween = transform.DOLocalMove(spawnPoint.localPosition, 3f).SetEase(Ease.OutSine).OnComplete(() =>
                {
                    m_IsActive = true;
                    // Horizontal speed points toward world x = 0: a spawn point at x = 3 gives a
                    // speed between -2.5 and -4 units per second.
                    m_Speed = Random.Range(2.5f, 4f) * Mathf.Sign(-spawnPoint.position.x);
                    m_VerticalVelocity = 1.5f;
                    // The integer overload gives a spin of -180 to 179 degrees per second.
                    m_RotationSpeed = Random.Range(-180, 180);

                });
        }

        private void Update()
        {
            if (!m_IsActive)
            {
                return;
            }

            // Gravity doubles once the rock starts falling, so it drops faster than it rose. With
            // m_Gravity 2, the upward 1.5 decays in 0.375 s, and the rock then accelerates
            // downward at 4.
            if(m_VerticalVelocity < 0)
            {
                m_VerticalVelocity -= m_Gravity * 2 * Time.deltaTime;
            }
            else
            {
                m_VerticalVelocity -= m_Gravity * Time.deltaTime;
            }
            
            transform.position += new Vector3(m_Speed, m_VerticalVelocity, m_SortingOrder) * Time.deltaTime;
            transform.Rotate(new Vector3(0, 0, m_RotationSpeed) * Time.deltaTime);

            // Disables the object if the onject is bellow the minimum Y position
            if (m_Sliced)
            {
                // Rocks sliced under the pot disappear at y -3; unsliced or missed rocks disappear
                // at y -6.
                if (transform.position.y <= MINIMUM_Y_POSITION / 2)
                {
                    Disable();
                }
            }
            else if (transform.position.y <= MINIMUM_Y_POSITION)
            {
                Disable();
            }
        }

        public void Slice(bool hitedPot = false)
        {
            // Caps upward speed at 0.5 so a cut rock barely rises before dropping; horizontal
            // motion stops.
            if (m_VerticalVelocity > 0.5f)
            {
                m_VerticalVelocity = 0.5f;
            }
            m_Speed = 0;
            // Disabling the collider keeps the trigger from hitting the same rock again.
            m_Collider.enabled = false;

            m_Particle.Play();
            m_Animation.state.SetAnimation(0, "Idle3", false);
            AudioController.PlaySound( new string[] { "Led 1", "Led 2", "Led 3", "Led 4", "Led 5", "Led 6" }.GetRandomElement(), StreamGroup.FX, 1f, false );

            if (hitedPot)
            {
                // Only a cut under the pot marks the rock as sliced, which also shortens its fall
                // before removal.
                m_Sliced = true;
                m_MeshRenderer.sortingOrder = 1;
            }
        }

        /// <summary>
        /// This can run while the spawn tween is still playing. It kills the tween and turns
        /// physics on, so the object falls from wherever it is.
        /// </summary>
        public void Fall()
        {
            m_MovingTween.Kill();
            m_IsActive = true;
            m_VerticalVelocity = 0.5f;
            m_Speed = 0;
        }

        private void Disable()
        {
            // Stops motion and deactivates the rock, which returns it to the free pool.
            m_IsActive = false;
            gameObject.SetActive(false);
            m_Particle.Stop();
        }
        #endregion
    }
}
