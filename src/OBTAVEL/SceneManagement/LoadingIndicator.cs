/*
 * Fills the required Image from scene-load progress events while the indicator is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace OBTAVEL.SceneManagement
{
    [RequireComponent(typeof(Image))]
    public class LoadingIndicator : MonoBehaviour
    {
        Image indicator;

        void Awake()
        {
            indicator = GetComponent<Image>();
        }

        void UpdateIndicator(float progress)
        {
            indicator.fillAmount = progress;
        }

        void OnEnable()
        {
            // Resetting to 0 before subscribing clears the fill left from an earlier load, and
            // OnDisable unsubscribes so the static event stops calling this object.
            UpdateIndicator(0);
            SceneLoaderBase.OnLoadProgressChange += UpdateIndicator;
        }

        void OnDisable()
        {
            SceneLoaderBase.OnLoadProgressChange -= UpdateIndicator;
        }
    }
}
