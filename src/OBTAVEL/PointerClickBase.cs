using UnityEngine;
using UnityEngine.EventSystems;

namespace OBTAVEL
{
    /// <summary>
    /// Base of the click components: a pointer click on the object (its UI graphic or 2D collider)
    /// calls Click.
    /// </summary>
    public abstract class PointerClickBase : MonoBehaviour, IPointerClickHandler
    {
        /// <summary>
        /// The base needs no setup; it is here for subclasses that hide Awake and call base.Awake().
        /// </summary>
        protected void Awake()
        {
        }

        public abstract void Click(PointerEventData eventData = null);

        void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
        {
            Click(eventData);
        }
    }
}
