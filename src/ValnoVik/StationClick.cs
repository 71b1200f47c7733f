/*
 * Clicking this object's 2D collider asks MiniGameStation to spawn a character.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace ValnoVik
{
    [RequireComponent(typeof(Collider2D))]
    sealed class StationClick : MonoBehaviour, IPointerClickHandler
    {
        public void OnPointerClick(PointerEventData eventData)
        {
            MiniGameStation.SpawnCharacter();
        }
    }
}
