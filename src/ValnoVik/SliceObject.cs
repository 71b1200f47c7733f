/*
 * Each instance is one pooled flying object. Init caches its components and disables it, and
 * SpawnObject reactivates it, resets its state and places it at height 1. Update then moves it
 * under its own gravity, spins it, and disables it once it falls low enough. Slice, called by the
 * trigger, stops horizontal motion, caps the rise, and plays particles, an animation and a sound.
 * Slice marks the object as sliced only for pot hits; the manager uses Fall to drop it when the
 * game stops.
 */
using Spine.Unity;
using UnityEngine;

namespace ValnoVik
{
    using OBTAVEL;

    [RequireComponent(typeof(SkeletonAnimation))]
    [RequireComponent(typeof(BoxCollider2D))]
    internal sealed class SliceObject : MonoBehaviour
    {
        // CONSTATS:

        private const float DEFAULT_Y_POSITION = 1f;
        /// <summary>
        /// This is the disable height for objects not cut over the pot; those cut over the pot
        /// disable at half of it, y = -3.
        /// </summary>
        private const float MINIMUM_Y_POSITION = -6;

        // PRIVATE MEMBERS:

        private bool m_IsActive;

        /// <summary>
        /// Downward acceleration while rising; Update doubles it once the object is falling.
        /// </summary>
        [SerializeField] private float m_Gravity = 2f;

        private float m_VerticalVelocity;
        private float m_Speed;
        private float m_RotationSpeed;
        /// <summary>
        /// Used both as the spawn z and as a z velocity in Update.
        /// </summary>
        private float m_SortingOrder;
        private bool m_Sliced = false;

        private BoxCollider2D m_Collider;
        private SkeletonAnimation m_Animation;
        private MeshRenderer m_MeshRenderer;
        private ParticleSystem m_Particle;

        public bool sliced => m_Sliced;

        // PUBLIC METHODS:

        public void Init()
        {
            m_Animation = GetComponent<SkeletonAnimation>();
            m_Collider = GetComponent<BoxCollider2D>();
            m_MeshRenderer = GetComponent<MeshRenderer>();
            // The first child must carry a ParticleSystem.
            m_Particle = transform.GetChild(0).GetComponent<ParticleSystem>();

            gameObject.SetActive(false);
        }

        public void SpawnObject(float verticalVelocity, float speed, float spawnPositionX,string skin,float sortingOrder=0)
        {
            gameObject.SetActive(true);

            m_Collider.enabled = true;
            m_IsActive = true;
            m_Sliced = false;
            m_Speed = speed;
            m_VerticalVelocity = verticalVelocity;
            m_SortingOrder = sortingOrder;
            // The int overload gives degrees per second in [-180, 179].
            m_RotationSpeed = Random.Range(-180, 180);

            transform.localScale = Vector3.one * Random.Range(0.8f, 1.4f);
            // Reset here because a pot hit raises the sorting order to 1.
            m_MeshRenderer.sortingOrder = 0;
            m_Animation.skeleton.SetSkin(skin);

            PlayAnimation("Idle");

            transform.position = new Vector3(spawnPositionX, DEFAULT_Y_POSITION,m_SortingOrder);
        }

        private void Update()
        {
            if (m_IsActive == false)
                return;

            // With the default gravity of 2, a launch speed of 4 rises for 2 seconds at 2 units/s²
            // and then falls at 4 units/s².
            if (m_VerticalVelocity < 0) m_VerticalVelocity -= m_Gravity * 2 * Time.deltaTime;
            else m_VerticalVelocity -= m_Gravity * Time.deltaTime;

            // The z component also advances by m_SortingOrder per second, so depth keeps changing
            // after spawn.
            transform.position += new Vector3(m_Speed, m_VerticalVelocity,m_SortingOrder) * Time.deltaTime;
            transform.Rotate(new Vector3(0, 0, m_RotationSpeed) * Time.deltaTime);

            // DISABLE OBJECT //
            if (m_Sliced == true)
            {
                if (transform.position.y <= MINIMUM_Y_POSITION / 2)
                {
                    Disable();
                }
            }
            else
            {
                if (transform.position.y <= MINIMUM_Y_POSITION)
                {
                    Disable();
                }
            }
        }

        private void PlayAnimation(string name)
        {
            if (m_Animation != null)
            {
                m_Animation.state.SetAnimation(0, name, false);
            }
        }

        public void Slice(bool hitedPot = false)
        {
            // Capping upward speed at 0.5 makes a cut object stop climbing almost at once; a
            // falling object keeps its speed.
            if (m_VerticalVelocity > 0.5f)
            {
                m_VerticalVelocity = 0.5f;
            }
            m_Speed = 0;
            // With the collider off, the trigger cannot hit the object again, including cuts
            // outside the pot, which leave m_Sliced false.
            m_Collider.enabled = false;

            m_Particle.Play();

            PlayAnimation("Idle3");
            AudioController.PlaySound(Utils.GetRandomElement(new string[] { "Led 1", "Led 2", "Led 3" ,"Led 4","Led 5","Led 6" }),StreamGroup.FX);

            if (hitedPot == true)
            {
                m_Sliced = true;
                m_MeshRenderer.sortingOrder = 1;
            }
        }

        public void Fall()
        {
            // The vertical speed is set, not capped, so an object that is already falling is
            // pushed slightly up before dropping again.
            m_VerticalVelocity = 0.5f;
            m_Speed = 0;
        }

        private void Disable()
        {
            m_IsActive = false;
            gameObject.SetActive(false);

            m_Particle.Stop();
        }
    }
}
