/*
 * Keeps a static stack of requested time scales. AddScale pushes and applies a value; SetScale
 * replaces the stack with one value; RemoveScale drops every matching entry and restores the last
 * remaining one, or 1 when the stack is empty. A change of active scene clears the stack and
 * resets Time.timeScale to 1, but only while an instance is enabled to receive that event.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace ValnoVik
{
    sealed class TimeManager : MonoBehaviour
    {
        /// <summary>
        /// Static, so the stack outlives scene loads; OnSceneChanged is what empties it.
        /// </summary>
        private static List<float> m_ScaleQueue = new List<float>();
        private static TimeManager instance;

        private void Awake()
        {
            instance = this;
        }
        #region Methods
        private void OnEnable()
        {
            SceneManager.activeSceneChanged += OnSceneChanged;
        }
        private void OnDisable()
        {
            SceneManager.activeSceneChanged -= OnSceneChanged;
        }
        private void OnSceneChanged(Scene loadedScene, Scene unloadedScene)
        {
            m_ScaleQueue.Clear();

            Time.timeScale = 1;
        }

        public static void SetScale(float value)
        {
            m_ScaleQueue.Clear();

            m_ScaleQueue.Add(value);
            Time.timeScale = value;
        }

        public static void AddScale(float value)
        {
            m_ScaleQueue.Add(value);
            Time.timeScale = value;
        }

        public static void RemoveScale(float value)
        {
            // Removes every equal entry, iterating backwards so RemoveAt does not skip the next
            // one. Example: the stack [0.5, 0, 0.5] with RemoveScale(0.5) leaves [0], and
            // timeScale becomes 0.
            for (int i = m_ScaleQueue.Count - 1; i >= 0; i--)
            {
                if (m_ScaleQueue[i] == value)
                {
                    m_ScaleQueue.RemoveAt(i);
                }
            }

            if (m_ScaleQueue.Count > 0)
            {
                Time.timeScale = m_ScaleQueue[m_ScaleQueue.Count - 1];
            }
            else
            {
                Time.timeScale = 1;
            }
        }
        #endregion
    }
}
