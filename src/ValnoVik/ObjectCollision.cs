using UnityEngine;

namespace ValnoVik
{
    /// <summary>
    /// Forwards 2D collisions to the delegate set by Init, as ObjectTrigger does for triggers.
    /// </summary>
    [RequireComponent(typeof(Collider2D))]
    sealed class ObjectCollision : MonoBehaviour
    {
        public delegate void CollisionDelegate(Collision2D collision);

        CollisionDelegate m_CollisionEnterDelegate;

        public void Init(CollisionDelegate enterDelegate)
        {
            m_CollisionEnterDelegate = enterDelegate;
        }

        void OnCollisionEnter2D(Collision2D collision)
        {
            if (m_CollisionEnterDelegate != null)
                m_CollisionEnterDelegate(collision);
        }
    }
}
