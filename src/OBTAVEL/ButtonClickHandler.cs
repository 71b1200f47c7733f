using UnityEngine;
using UnityEngine.UI;

namespace OBTAVEL
{
    /// <summary>
    /// Base of the components that act when the Button on their object is clicked.
    /// </summary>
    [RequireComponent(typeof(Button))]
    public abstract class ButtonClickHandler : MonoBehaviour
    {
        private void Awake()
        {
            GetComponent<Button>().onClick.AddListener(OnButtonClick);
        }

        protected abstract void OnButtonClick();
    }
}
