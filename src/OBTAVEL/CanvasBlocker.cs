using UnityEngine;
using UnityEngine.UI;
using OBTAVEL.SceneManagement;

namespace OBTAVEL
{
    /// <summary>
    /// A clear full-screen image on top of the canvas that catches every pointer press while a
    /// scene transition runs (SceneLoader), so nothing under it can be clicked then.
    /// </summary>
    [RequireComponent(typeof(Image))]
    public class CanvasBlocker : MonoBehaviour
    {
        private Image image;

        private void Awake()
        {
            image = GetComponent<Image>();
        }

        private void Update()
        {
            image.raycastTarget = SceneLoaderBase.IsTransitioning;
        }
    }
}
