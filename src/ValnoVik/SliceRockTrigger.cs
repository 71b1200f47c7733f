/*
 * Cuts rocks with the cursor-following trigger. When the trigger is armed and enters a collider on
 * the "Slice" layer, it cuts the rock if the rock is in flight and not already sliced. A cut
 * between the manager's borders counts toward the win through AdjustSliceCount; a cut elsewhere
 * only cuts the rock. Init must pass the manager before any hit.
 */
using UnityEngine;

namespace ValnoVik
{
    [RequireComponent(typeof(CircleCollider2D))]
    [RequireComponent(typeof(Rigidbody2D))]
    sealed class SliceRockTrigger : MonoBehaviour
    {
        private const string LAYER_NAME = "Slice";

        int m_LayerId;

        SliceRockManager m_SliceManager;

        bool m_IsActive;
        public bool isActive { get { return m_IsActive; } set { m_IsActive = value; } }

        Vector3 m_PrevPosition;

        #region Methods

        private void Awake()
        {
            // Resolved once, because layer ids are compared on every trigger entry.
            m_LayerId = LayerMask.NameToLayer(LAYER_NAME);
        }

        public void Init(SliceRockManager sliceManager)
        {
            m_SliceManager = sliceManager;
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (m_IsActive && collision.gameObject.layer == m_LayerId)
            {
                var baseObject = collision.gameObject.GetComponent<SliceRockObject>();
                if (baseObject != null)
                {
                    // isActive is false during the entry tween, so rocks still sliding in cannot
                    // be cut.
                    if (!baseObject.sliced && baseObject.isActive)
                    {
                        if (m_SliceManager.IsUnderPot(collision.gameObject.transform.position.x))
                        {
                            baseObject.Slice(true);
                            m_SliceManager.AdjustSliceCount();
                        }
                        else
                        {
                            baseObject.Slice();
                        }
                    }
                }
            }
        }
        #endregion
    }
}
