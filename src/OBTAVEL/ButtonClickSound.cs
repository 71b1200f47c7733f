/*
 * Gives click feedback on every pointer click: the configured click sound plus Vibrate(20). The
 * static Play lets other code trigger the same feedback.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using OBTAVEL.Audio;

namespace OBTAVEL
{
    [DisallowMultipleComponent]
    [AddComponentMenu("Audio/Click Sound", 100)]
    public class ButtonClickSound : MonoBehaviour, IPointerClickHandler
    {
        public static void Play()
        {
            AudioControllerBase.Play(OBTAVELSettings.settings.click_btn_sound).IgnorePause().Start();
            Vibration.Vibrate(20);
        }

        void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
        {
            Play();
        }
    }
}
