using UnityEngine;
using DG.Tweening;

namespace OBTAVEL.Localization
{
    /// <summary>
    /// A panel that slides into its place from offset each time it is shown. The slide runs on
    /// unscaled time, so it also works while the game is paused.
    /// </summary>
    public class SlidingPanel : MonoBehaviour
    {
        public Vector3 offset = new Vector3(0f, -300f, 0f);
        public float duration = 0.3f;

        private Vector3 home;

        private void Awake()
        {
            home = transform.localPosition;
        }

        private void OnEnable()
        {
            transform.localPosition = home + offset;
            transform.DOLocalMove(home, duration).SetUpdate(true);
        }
    }
}
