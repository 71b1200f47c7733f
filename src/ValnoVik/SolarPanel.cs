/*
 * Runs the same respawn loop as the smoldering object but without the cloud animation. Init takes
 * a water object from the "Water" pool at once and places it 1 unit above the panel. Update
 * schedules another 0.5 s after that object is deactivated, while no Player-tagged collider is
 * inside the trigger. The delayed call is kept in m_Tween so OnDestroy can cancel it.
 */
using DG.Tweening;
using UnityEngine;

namespace ValnoVik
{
    sealed class SolarPanel : MonoBehaviour, IInizializable
    {
        private Tween m_Tween;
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
            // Set before spawning, so Update cannot schedule a second attempt while this one runs.
            m_Creating = true;

            SpawnCloud();
        }

        public void Update()
        {
            // Only once the placed water object is inactive and no attempt is pending does the
            // panel count as empty again.
            if (m_WaterObject != null && !m_WaterObject.activeSelf && m_Spawned)
            {
                if (!m_Creating)
                {
                    m_Spawned = false;
                }
            }
            if (!m_Spawned && !m_Creating && !m_PlayerIsNear)
            {
                // Set before scheduling, so the 0.5 s delay is queued once rather than every
                // frame.
                m_Creating = true;
                m_Tween = DOVirtual.DelayedCall(.5f, () =>
                {
                    SpawnCloud();
                });
            }
        }

        /// <summary>
        /// Spawns a water object from the water pool above the panel.
        /// </summary>
        private void SpawnCloud()
        {
            // Without a PoolManager instance both flags keep their values, so m_Creating stays
            // true and no later attempt is scheduled.
            if (PoolManager.instance != null)
            {
                Pool waterPool = PoolManager.GetPoolByName("Water");
                if (waterPool != null)
                {
                    m_WaterObject = waterPool.GetPooledObject();
                    if (m_WaterObject != null)
                    {
                        m_WaterObject.transform.SetParent(transform);
                        // World position, set after parenting, so the water lands 1 unit above the
                        // panel whatever the parent's scale.
                        m_WaterObject.transform.position = transform.position + new Vector3(0, 1f, 0);
                        m_WaterObject.SetActive(true);
                        IInizializable iinizializable = m_WaterObject.GetComponent<IInizializable>();
                        if(iinizializable != null)
                        {
                            iinizializable.Init();
                        }
                    }
                }
                // An empty or missing pool does not count as spawned, so Update tries again.
                m_Spawned = m_WaterObject != null;
                m_Creating = false;
            }
        }

        private void OnDestroy()
        {
            // The pending respawn must not run on a destroyed panel.
            if (m_Tween != null)
            {
                m_Tween.Kill();
            }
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
