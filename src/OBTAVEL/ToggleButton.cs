using UnityEngine;
using UnityEngine.UI;

namespace OBTAVEL
{
    /// <summary>
    /// A setting shown on a UI Toggle: the toggle's changes come to <see cref="OnValueChanged" />.
    /// </summary>
    [RequireComponent(typeof(Toggle))]
    public abstract class ToggleButton : MonoBehaviour
    {
        Toggle toggle;

        protected virtual void Awake()
        {
            toggle = GetComponent<Toggle>();
            toggle.onValueChanged.AddListener(OnValueChanged);
        }

        protected void SetToggle(bool param)
        {
            toggle.isOn = param;
        }

        protected abstract void OnValueChanged(bool param);
    }
}
