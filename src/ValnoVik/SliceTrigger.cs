/*
 * A trigger collider that follows the pointer and cuts the objects it touches. A hit counts only
 * while isActive is set, the other collider is on the layer named Slice, and it carries a
 * SliceObject not yet sliced. The manager then decides whether that hit is under the pot, and only
 * such hits are counted.
 */
using UnityEngine;

namespace ValnoVik
{
    /// <summary>
    /// Unity sends trigger messages only when one of the two colliders has a Rigidbody2D.
    /// </summary>
    [RequireComponent(typeof(CircleCollider2D))]
    [RequireComponent(typeof(Rigidbody2D))]
    internal sealed class SliceTrigger : MonoBehaviour
    {
        private const string LAYER_NAME = "Slice";

        private int m_LayerId;
        private SliceManager m_SliceManager;

        private bool m_IsActive;
        private Vector3 m_PrevPosition;

        public bool isActive
        {
            get => m_IsActive;

            set
            {
                m_IsActive = value;
            }
        }

        private void Awake()
        {
            m_LayerId = LayerMask.NameToLayer(LAYER_NAME);
        }

        /// <summary>
        /// Must be called before the first trigger contact, because OnTriggerEnter2D uses the
        /// stored manager.
        /// </summary>
        public void Init(SliceManager sliceManager)
        {
            m_SliceManager = sliceManager;
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (m_IsActive == true && collision.gameObject.layer == m_LayerId)
            {
                var sliceObject = collision.gameObject.GetComponent<SliceObject>();
                if (sliceObject != null && sliceObject.sliced == false)
                {
                    if (m_SliceManager.IsUnderPot(collision.gameObject.transform.position.x))
                    {
                        sliceObject.Slice(true);
                        m_SliceManager.AdjustSliceCount();
                    }
                    else
                    {
                        sliceObject.Slice();
                    }
                }
            }
        }
    }
}
