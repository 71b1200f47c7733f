/*
 * Switches scene on click by passing the name of the selected Scenes enum member, as a string, to
 * SceneLoaderBase.SwitchToScene.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace OBTAVEL.SceneManagement
{
    [DisallowMultipleComponent]
    [AddComponentMenu("Miscellaneous/Go To Scene Button")]
    public class GoToSceneButton : PointerClickBase
    {
        public Scenes target;

        public override void Click(PointerEventData eventData = null)
        {
            SceneLoaderBase.SwitchToScene(target.ToString());
        }
    }
}
