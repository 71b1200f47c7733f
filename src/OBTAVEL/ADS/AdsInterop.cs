using System;
using Services;
using UnityEngine;

namespace OBTAVEL.ADS
{
    /// <summary>
    /// The bridge to the ad network's banners. It keeps what the network last answered and tells
    /// listeners when the small banner is shown, hidden or moved.
    /// </summary>
    public static class AdsInterop
    {
        public static event Action OnHideBannerAd;
        /// <summary>
        /// Raised when the banner has loaded and shows; the argument tells whether it loaded.
        /// </summary>
        public static event Action<bool> OnShowBannerAd;
        /// <summary>
        /// Raised when a banner already on screen takes a new position or size.
        /// </summary>
        public static event Action<AdPosition, AdSize> OnRefreshBannerAd;

        internal static bool banner_visible;
        internal static AdPosition banner_position = AdPosition.UNSPECIFIED;
        internal static Vector2 banner_size_px;
        private static bool native_visible;

        internal static void ShowBanner(AdPosition position, AdSize size)
        {
            if (!ManagerGoogle.AdsEnabled) return;
            bool was_visible = banner_visible;
            AdsService.ShowBanner("small", size.width, size.height, position.ToString(), (width, height) =>
            {
                banner_visible = true;
                banner_position = position;
                banner_size_px = new Vector2(width, height);
            });

            if (was_visible)
                OnRefreshBannerAd?.Invoke(position, size);
            else
                OnShowBannerAd?.Invoke(banner_visible);
        }

        internal static void HideBanner()
        {
            if (!banner_visible) return;

            AdsService.HideBanner("small");
            banner_visible = false;
            OnHideBannerAd?.Invoke();
        }

        /// <summary>
        /// The native banner has no listeners; it is only shown or hidden.
        /// </summary>
        internal static void ShowNativeBanner(AdPosition position, AdSize size)
        {
            if (!ManagerGoogle.AdsEnabled) return;
            AdsService.ShowBanner("native", size.width, size.height, position.ToString(), (width, height) => native_visible = true);
        }

        internal static void HideNativeBanner()
        {
            if (!native_visible) return;

            AdsService.HideBanner("native");
            native_visible = false;
        }
    }
}
