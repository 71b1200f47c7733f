using UnityEngine;

namespace OBTAVEL
{
    /// <summary>
    /// Shown while the game is paused (PauseManager), hidden otherwise. It listens from Awake to
    /// OnDestroy, so it hears the pause while it is hidden.
    /// </summary>
    public class PausePanel : MonoBehaviour
    {
        private void Awake()
        {
            PauseManager.OnPauseChanged += Show;
            Show(PauseManager.IsPaused);
        }

        private void OnDestroy()
        {
            PauseManager.OnPauseChanged -= Show;
        }

        private void Show(bool paused)
        {
            gameObject.SetActive(paused);
        }
    }
}
