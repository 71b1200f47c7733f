using UnityEngine;
using OBTAVEL.ADS;

namespace OBTAVEL
{
    /// <summary>
    /// Keeps a UI element on the banner's edge clear of the ad banner: moved down by the banner's
    /// height under a top banner, up over a bottom one, back in place when there is none.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class Alignment : BannerListener
    {
        private Vector2 home;

        private void Awake()
        {
            home = ((RectTransform)transform).anchoredPosition;
        }

        protected override void BannerUpdated(Vector2 sz, Vector2 anchor)
        {
            // anchor.y 0 / 0.5 / 1 (bottom / centre / top) gives the factor 1 / 0 / -1. Only an
            // element in the banner's half of the screen (home.y against the factor) sits on its edge.
            float factor = 1f - 2f * anchor.y;
            ((RectTransform)transform).anchoredPosition = home + new Vector2(0f, home.y * factor < 0f ? sz.y * factor : 0f);
        }
    }
}
