using UnityEngine;

namespace OBTAVEL
{
    /// <summary>
    /// A dialogue shown over the scene: Open shows it, Close hides it (its buttons call them).
    /// </summary>
    public class DialoguePanel : MonoBehaviour
    {
        public void Open()
        {
            gameObject.SetActive(true);
        }

        public void Close()
        {
            gameObject.SetActive(false);
        }
    }
}
