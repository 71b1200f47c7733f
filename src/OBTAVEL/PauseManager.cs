using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace OBTAVEL
{
    /// <summary>
    /// Pauses the game: time stops (Time.timeScale 0) and every sound that does not ignore pause
    /// (AudioListener.pause) stops with it; resuming brings both back. A scene change resumes, as
    /// it resets the time scale.
    /// </summary>
    public static class PauseManager
    {
        /// <summary>
        /// Raised with the new state whenever it changes.
        /// </summary>
        public static event Action<bool> OnPauseChanged;

        public static bool IsPaused { get; private set; }

        private static float scale_before_pause = 1f;

        [RuntimeInitializeOnLoadMethod]
        private static void Init()
        {
            SceneManager.activeSceneChanged -= OnSceneChanged;
            SceneManager.activeSceneChanged += OnSceneChanged;
        }

        private static void OnSceneChanged(Scene from, Scene to) => SetPause(false);

        public static void SetPause(bool pause)
        {
            if (pause == IsPaused)
                return;

            IsPaused = pause;
            if (pause)
            {
                scale_before_pause = Time.timeScale;
                Time.timeScale = 0f;
            }
            else
            {
                Time.timeScale = scale_before_pause;
            }
            AudioListener.pause = pause;
            OnPauseChanged?.Invoke(pause);
        }

        public static void TogglePause() => SetPause(!IsPaused);
    }
}
