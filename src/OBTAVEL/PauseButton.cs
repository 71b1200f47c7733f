/*
 * Sets pause to the Inspector flag on each click, so one component serves as both pause and
 * resume.
 */
using UnityEngine;

namespace OBTAVEL
{
    [DisallowMultipleComponent]
    [AddComponentMenu("UI/OBTAVEL/Pause Button")]
    public class PauseButton : ButtonClickHandler
    {
        public bool pause;

        protected override void OnButtonClick()
        {
            PauseManager.SetPause(pause);
        }
    }
}
