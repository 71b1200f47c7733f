using UnityEngine;
using OBTAVEL.SceneManagement;

namespace OBTAVEL
{
    /// <summary>
    /// The quit dialogue: hidden at start, opened by Escape (the phone's back key); its confirm
    /// quits the application, Close keeps playing. It listens from Awake to OnDestroy, so it hears
    /// Escape while hidden.
    /// </summary>
    public class QuitMenu : DialoguePanel
    {
        private void Awake()
        {
            KeyListener.AddKey(KeyCode.Escape, ProcessKey);
            Close();
        }

        private void OnDestroy()
        {
            KeyListener.OnKeyPressed -= ProcessKey;
        }

        private void ProcessKey(KeyCode key)
        {
            if (key == KeyCode.Escape)
                Open();
        }

        public void Confirm()
        {
            Application.Quit();
        }
    }
}
