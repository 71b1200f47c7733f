/*
 * Repeatedly produces water objects from the "Water" pool above itself. A cloud sprite grows,
 * rises and fades; then a pooled object is taken, parented, placed 1.5 units up and initialised.
 * Update watches that object. Once the object has been deactivated and no cloud is in progress,
 * Update waits 0.5 s and starts a new cloud, but only while no Player-tagged collider is inside
 * the trigger. m_Creating blocks overlapping cycles from the start of a cloud until its fade
 * completes.
 */
using UnityEngine;
using DG.Tweening;

namespace ValnoVik
{
    sealed class SmolderingObject : MonoBehaviour, IInizializable
    {
        [SerializeField] private SpriteRenderer m_Cloud;

        private GameObject m_WaterObject;
        private bool m_Spawned;
        private bool m_Creating;

        private Collider2D m_Collider;
        private bool m_PlayerIsNear;

        public void Init()
        {
            if (m_Collider == null)
            {
                m_Collider = GetComponent<Collider2D>();
            }
            m_WaterObject = null;
            m_Spawned = false;
            // Marked as creating before the cloud starts, so Update cannot queue a second cycle
            // meanwhile.
            m_Creating = true;
            
            SpawnCloud();
        }

        public void Update()
        {
            // Once the spawned water object is inactive and no cloud is running, the spawner is
            // freed for another cycle.
            if (m_WaterObject != null && !m_WaterObject.activeSelf && m_Spawned)
            {
                if (!m_Creating)
                {
                    m_Spawned = false;
                }
            }
            // Respawn waits while the player is inside the trigger. Setting m_Creating first means
            // the delayed call is queued once, not every frame.
            if (!m_Spawned && !m_Creating && !m_PlayerIsNear)
            {
                m_Creating = true;
                DOVirtual.DelayedCall(.5f, () =>
                {
                    SpawnCloud();
                });
            }
        }

        /// <summary>
        /// Animates the cloud, then spawns a water object from the water pool.
        /// </summary>
        private void SpawnCloud()
        {
            // Resets the cloud to zero scale at the object's origin and full opacity, so every
            // cycle replays the same 1 s grow-and-rise from y 0 to 2, followed by a 0.5 s fade.
            m_Cloud.transform.localPosition = Vector3.zero;
            m_Cloud.transform.localScale = Vector3.zero;
            m_Cloud.color = Color.white;
            m_Cloud.gameObject.SetActive(true);
            m_Cloud.transform.DOScale(1f, 1f);
            m_Cloud.transform.DOLocalMoveY(2f, 1f).OnComplete(() =>

            {
                m_Cloud.DOFade(0f, 0.5f).OnComplete(() =>
                {
                    Pool waterPool = PoolManager.GetPoolByName("Water");
                    if (waterPool != null)
                    {
                        // When the pool is missing or empty, the water is not marked as spawned,
                        // so Update starts another cloud.
                        m_WaterObject = waterPool.GetPooledObject();
                        if (m_WaterObject != null)
                        {
                            // Parented to this object so the water moves with it; the position is
                            // then set in world space.
                            m_WaterObject.transform.SetParent(transform);
                            m_WaterObject.transform.position = transform.position + new Vector3(0, 1.5f, 0);
                            m_WaterObject.SetActive(true);
                            IInizializable iinizializable = m_WaterObject.GetComponent<IInizializable>();
                            if(iinizializable != null)
                            {
                                iinizializable.Init();
                            }
                        }
                    }

                    m_Cloud.gameObject.SetActive(false);
                    m_Spawned = m_WaterObject != null;
                    m_Creating = false;
                });
            });
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.CompareTag("Player"))
            {
                m_PlayerIsNear = true;
            }
        }

        private void OnTriggerExit2D(Collider2D collision)
        {
            if (collision.CompareTag("Player"))
            {
                m_PlayerIsNear = false;
            }
        }
    }
}
