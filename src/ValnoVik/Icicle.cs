/*
 * An icicle hazard that, on Init, is placed one screen width ahead of the player at a random
 * height and moves in a straight line at constant speed to one screen width behind, then
 * deactivates itself. A player pickup extinguishes it and deals damage. Extinguishing hides it and
 * plays a destroy effect, and can pause the tween. Scene open and close events from
 * MiniGameManager resume or pause the tween, with handlers added in Awake and removed in
 * OnDestroy.
 */
using DG.Tweening;
using OBTAVEL;
using UnityEngine;

namespace ValnoVik
{
    internal sealed class Icicle : SpawnerObject, IExtinguishable, IPickable, IInizializable
    {
        /// <summary>
        /// The speed is in units per second because the tween is speed based.
        /// </summary>
        [SerializeField] private float m_Speed = 6f;
        [SerializeField] private SpriteRenderer m_IcicleRenderer;
        [SerializeField] private ParticleSystem m_DestroyFX;
        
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
            m_IcicleRenderer.enabled = true;
            m_Collider.enabled = true;
            // For bottom -5, top 5 and height 10, the random y falls between -2.5 and 4.5, which
            // keeps it off the lowest quarter and the top twentieth of the screen.
            transform.position = new Vector3(Player.instance.transform.position.x + OBTAVEL.GetScreen.width, Random.Range(GetScreen.bottom + GetScreen.height * 0.25f, GetScreen.top - GetScreen.height * 0.05f));
            m_MoveTween = transform.DOMove(new Vector3(Player.instance.transform.position.x - GetScreen.width, transform.position.y), m_Speed)
                .SetSpeedBased()
                .SetEase(Ease.Linear)
                .OnComplete(() => { gameObject.SetActive(false); });
        }

        public void Extinguish()
        {
            m_DestroyFX.Play();
            m_Collider.enabled = false;
            m_IcicleRenderer.enabled = false;
            if (m_StopObject)
            {
                // With m_StopObject off, the invisible icicle continues to its endpoint and the
                // OnComplete callback then deactivates it.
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
