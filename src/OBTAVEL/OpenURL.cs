/*
 * Opens the address in the URL field with Application.OpenURL when the PointerClickBase click
 * fires. The field can be set per button in the Inspector.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace OBTAVEL
{
    [DisallowMultipleComponent]
    [AddComponentMenu("UI/OBTAVEL/Open URL Button")]
    public class OpenURL : PointerClickBase
    {
        public string URL = "http://www.publisher.example/";

        public override void Click(PointerEventData eventData = null)
        {
            Application.OpenURL(URL);
        }
    }
}
