/*
 * Relays the 2D trigger enter, exit and stay callbacks of this object's collider to delegates
 * supplied through Init, skipping any that are not set.
 */
using UnityEngine;

namespace ValnoVik
{
    [RequireComponent(typeof(Collider2D))]
    sealed class ObjectTrigger : MonoBehaviour
    {
        public delegate void ColliderDelegate(Collider2D collision);

        ColliderDelegate m_ColliderEnterDelegate;
        ColliderDelegate m_ColliderExitDelegate;
        ColliderDelegate m_ColliderStayDelegate;

        /// <summary>
        /// Only the enter handler lacks a default; calling Init again replaces all three, so
        /// omitted handlers become null.
        /// </summary>
        public void Init(ColliderDelegate enterDelegate, ColliderDelegate exitDelegate = null, ColliderDelegate stayDelegate = null)
        {
            m_ColliderEnterDelegate = enterDelegate;
            m_ColliderExitDelegate = exitDelegate;
            m_ColliderStayDelegate = stayDelegate;
        }

        void OnTriggerEnter2D(Collider2D collision)
        {
            // Before Init runs, or while this handler is null, the event is dropped.
            if (m_ColliderEnterDelegate != null)
                m_ColliderEnterDelegate(collision);
        }

        void OnTriggerExit2D(Collider2D collision)
        {
            if (m_ColliderExitDelegate != null)
                m_ColliderExitDelegate(collision);
        }

        void OnTriggerStay2D(Collider2D collision)
        {
            if (m_ColliderStayDelegate != null)
                m_ColliderStayDelegate(collision);
        }
    }
}
