using System;
using OBTAVEL.IAP;
using Services;
using UnityEngine;

namespace OBTAVEL.ADS
{
    /// <summary>
    /// The game's face of the ad network: interstitials and the small banner's state. Owning the
    /// remove-ads product (SKU_ADMOB) turns ads off.
    /// </summary>
    public static class ManagerGoogle
    {
        /// <summary>
        /// Raised when ads are turned on or off.
        /// </summary>
        public static event Action<bool> OnAdsEnabled;

        public static bool AdsEnabled => !BillingManager.IsProductPurchased(Products.SKU_ADMOB);

        static ManagerGoogle()
        {
            // A purchase or restore of the remove-ads product hides the banner and turns ads off.
            BillingManagerBase.OnPurchaseSucceded += prop =>
            {
                if (prop.product != Products.SKU_ADMOB.ToString()) return;
                AdsInterop.HideBanner();
                AdsInterop.HideNativeBanner();
                OnAdsEnabled?.Invoke(false);
            };
        }

        public static void ShowInterstitial()
        {
            if (AdsEnabled) AdsService.ShowInterstitial(() => { });
        }

        /// <summary>
        /// The small banner's size in screen pixels; zero while no banner shows.
        /// </summary>
        public static Vector2 GetBannerSizeInPX()
        {
            return AdsInterop.banner_visible ? AdsInterop.banner_size_px : Vector2.zero;
        }

        /// <summary>
        /// The small banner's position; UNSPECIFIED while no banner shows.
        /// </summary>
        public static AdPosition GetAdPos()
        {
            return AdsInterop.banner_visible ? AdsInterop.banner_position : AdPosition.UNSPECIFIED;
        }
    }
}
