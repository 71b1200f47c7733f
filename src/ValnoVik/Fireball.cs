/*
 * A fireball hazard that, on Init, appears one screen width ahead of the player at a random height
 * and tweens at constant speed to one screen width behind the player, deactivating itself on
 * arrival. Touching the player extinguishes it and deals damage. Extinguishing hides it and plays
 * a stream effect, and can also freeze the tween. Static MiniGameManager scene events pause and
 * resume the movement; the handlers are subscribed in Awake and removed in OnDestroy.
 */
using DG.Tweening;
using OBTAVEL;
using UnityEngine;

namespace ValnoVik
{
    internal sealed class Fireball : SpawnerObject, IExtinguishable, IPickable, IInizializable
    {
        /// <summary>
        /// Units per second, because SetSpeedBased turns the tween's time argument into a speed.
        /// </summary>
        [SerializeField] private float m_Speed = 6f;
        [SerializeField] private SpriteRenderer m_FireballRenderer;
        [SerializeField] private ParticleSystem m_StreamFX;
        [SerializeField] private bool m_StopObject;
        
        private BoxCollider2D m_Collider;
        private Tween m_MoveTween;
        private bool m_IsExtinguished;
        public bool isExtinguished { get => m_IsExtinguished; set => m_IsExtinguished = value; }
        #region Unity Methods
        private void Awake()
        {
            m_Collider = GetComponent<BoxCollider2D>();
            MiniGameManager.OnMainSceneOpened += OnSceneOpened;
            MiniGameManager.OnMainSceneClosed += OnSceneClosed;
        }

        private void OnDestroy()
        {
            MiniGameManager.OnMainSceneOpened -= OnSceneOpened;
            MiniGameManager.OnMainSceneClosed -= OnSceneClosed;
        }
        #endregion
        public void Init()
        {
            gameObject.SetActive(true);
            m_FireballRenderer.enabled = true;
            m_Collider.enabled = true;
            // The height range runs from a quarter of the screen height above the bottom to a
            // twentieth below the top; for example, bottom -5, top 5 and height 10 give a range of
            // -2.5 to 4.5.
            transform.position = new Vector3(Player.instance.transform.position.x + OBTAVEL.GetScreen.width, Random.Range(GetScreen.bottom + GetScreen.height * 0.25f, GetScreen.top - GetScreen.height * 0.05f));
            m_MoveTween = transform.DOMove(new Vector3(Player.instance.transform.position.x - GetScreen.width, transform.position.y), m_Speed)
                .SetSpeedBased()
                .SetEase(Ease.Linear)
                .OnComplete(() => { gameObject.SetActive(false); });
        }

        public void Extinguish()
        {
            m_StreamFX.Play();
            m_Collider.enabled = false;
            m_FireballRenderer.enabled = false;
            if (m_StopObject)
            {
                // When m_StopObject is off, the hidden fireball keeps moving until its tween
                // completes and deactivates it.
                m_MoveTween.Pause();
            }
        }

        public void OnPickupObject(Player player)
        {
            Extinguish();
            player.TakeDamage();
        }

        private void OnSceneOpened()
        {
            if (m_MoveTween != null && m_MoveTween.IsActive() && !m_MoveTween.IsPlaying())
            {
                m_MoveTween.Play();
            }
        }
        
        private void OnSceneClosed()
        {
            if (m_MoveTween != null && m_MoveTween.IsActive() && m_MoveTween.IsPlaying())
            {
                m_MoveTween.Pause();
            }
        }
    }
}
