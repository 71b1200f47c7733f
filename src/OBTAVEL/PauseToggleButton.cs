/*
 * Flips the current pause state on each click, unlike PauseButton, which always sets a fixed
 * value.
 */
using UnityEngine;

namespace OBTAVEL
{
    [DisallowMultipleComponent]
    [AddComponentMenu("UI/OBTAVEL/Pause Toggle Button")]
    public class PauseToggleButton : ButtonClickHandler
    {
        protected override void OnButtonClick()
        {
            PauseManager.TogglePause();
        }
    }
}
