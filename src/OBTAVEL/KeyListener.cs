using System;
using System.Collections.Generic;
using UnityEngine;

namespace OBTAVEL
{
    /// <summary>
    /// Watches the keys added to it and tells OnKeyPressed of each one pressed. Its object is
    /// created when the first key is added and kept across scene loads; after a world reset
    /// destroyed it, the next AddKey starts a fresh one with no keys or handlers from before.
    /// </summary>
    public class KeyListener : MonoBehaviour
    {
        public static event Action<KeyCode> OnKeyPressed;

        private static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        private static KeyListener instance;

        /// <summary>
        /// Watches the key and adds the handler to OnKeyPressed (remove it from there).
        /// </summary>
        public static void AddKey(KeyCode key, Action<KeyCode> handler)
        {
            if (instance == null)
            {
                keys.Clear();
                OnKeyPressed = null;
                var go = new GameObject("KeyListener");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<KeyListener>();
            }

            keys.Add(key);
            OnKeyPressed += handler;
        }

        private void Update()
        {
            foreach (KeyCode key in new List<KeyCode>(keys))
                if (Input.GetKeyDown(key))
                    OnKeyPressed?.Invoke(key);
        }
    }
}
