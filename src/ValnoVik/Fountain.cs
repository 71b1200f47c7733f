/*
 * A stationary fountain hazard whose particle effect and enabled collider mark it as live. Init
 * restarts both and clears the extinguished flag. Extinguish, or a player pickup, stops them, and
 * the pickup also damages the player.
 */
using UnityEngine;

namespace ValnoVik
{
    internal sealed class Fountain : SpawnerObject, IExtinguishable, IPickable, IInizializable
    {
        [SerializeField] private ParticleSystem m_FountainFX;
        
        private BoxCollider2D m_Collider;
        private bool m_IsExtinguished;
        public bool isExtinguished => m_IsExtinguished;
        
        private void Awake()
        {
            m_Collider = GetComponent<BoxCollider2D>();
        }

        public void Init()
        {
            m_FountainFX.Play();
            m_Collider.enabled = true;
            m_IsExtinguished = false;
        }
        
        #region Unity Methods
        /// <summary>
        /// The enabled collider serves as the live marker, so reactivating an extinguished fountain
        /// leaves its effect off until Init runs again.
        /// </summary>
        private void OnEnable()
        {
            //We need to replay the fountainFX on case if it was extinguish and return it back to cell
            if (m_Collider.enabled)
            {
                m_FountainFX.Play();
            }
        }
        #endregion

        public void Extinguish()
        {
            m_FountainFX.Stop();
            m_Collider.enabled = false;
            m_IsExtinguished = true;
        }
        
        public void OnPickupObject(Player player)
        {
            Extinguish();
            player.TakeDamage();
        }
    }
}
