/*
 * A breakable rock hazard that, on Init, shows its sprite and collider and can pick a random
 * sprite from m_RandomSprites. Extinguish hides it and plays an explosion effect, and when a sound
 * name is set it plays that sound once in the effects group. A player pickup extinguishes the rock
 * and deals damage.
 */
using OBTAVEL;
using UnityEngine;

namespace ValnoVik
{
    internal sealed class Rock : SpawnerObject, IExtinguishable, IPickable, IInizializable
    {
        [SerializeField] private ParticleSystem m_ExplosionFX;
        [SerializeField] private Sprite[] m_RandomSprites;
        [SerializeField] private string m_SoundName = "Led 7";
        
        private BoxCollider2D m_Collider;
        private SpriteRenderer m_SpriteRenderer;
        private bool m_IsExtinguished;
        public bool isExtinguished => m_IsExtinguished;
        
        private void Awake()
        {
            m_Collider = GetComponent<BoxCollider2D>();
            m_SpriteRenderer = GetComponent<SpriteRenderer>();
        }

        public void Init()
        {
            m_SpriteRenderer.enabled = true;
            m_Collider.enabled = true;
            m_IsExtinguished = false;
            // The length check skips Random.Range(0, 0), which would index an empty array; with
            // three sprites, the integer overload returns 0, 1 or 2.
            if (m_RandomSprites.Length > 0)
            {
                m_SpriteRenderer.sprite = m_RandomSprites[Random.Range(0, m_RandomSprites.Length)];
            }
        }

        public void Extinguish()
        {
            m_ExplosionFX.Play();
            m_Collider.enabled = false;
            m_SpriteRenderer.enabled = false;
            m_IsExtinguished = true;
            if (!string.IsNullOrEmpty(m_SoundName))
            {
                AudioController.PlaySound(m_SoundName, StreamGroup.FX, 1f, false);
            }
        }
        
        public void OnPickupObject(Player player)
        {
            Extinguish();
            player.TakeDamage();
        }
    }
}
