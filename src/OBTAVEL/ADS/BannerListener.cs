/*
 * Keeps a derived component told the ad banner's size and screen anchor. On enable it pushes the
 * current values once, then subscribes to the ads-enabled, banner hide, show and refresh events.
 * Each handler ignores its arguments and rereads both values from ManagerGoogle. On disable it
 * removes the same delegates, so subclasses that override OnEnable or OnDisable must call the base
 * versions. Subclasses react by overriding BannerUpdated.
 */
using UnityEngine;
using System;

namespace OBTAVEL.ADS
{
	public abstract class BannerListener : MonoBehaviour
	{
		/// <summary>
		/// The lambdas are kept in fields so OnDisable removes the exact delegate instances
		/// OnEnable added; writing a new lambda at removal would leave the original subscribed.
		/// </summary>
		private Action<bool> adsEnabledHandler;
		private Action<bool> showBannerHandler;
		private Action<AdPosition, AdSize> refreshBannerHandler;

		[ContextMenu("UpdateBanner")]
		protected void UpdateBannerPanel()
		{
            // The ad position is converted to a normalized anchor before both values reach the
            // override, so subclasses never deal with AdPosition.
            BannerUpdated(ManagerGoogle.GetBannerSizeInPX(), GetAnchor(ManagerGoogle.GetAdPos()));
        }

		protected virtual void BannerUpdated(Vector2 sz, Vector2 anchor)
		{
		}

		protected virtual void OnEnable()
		{
			UpdateBannerPanel();

            adsEnabledHandler = (bool enable) => UpdateBannerPanel();
            showBannerHandler = (state) => UpdateBannerPanel();
            refreshBannerHandler = (pos, size) => UpdateBannerPanel();

            ManagerGoogle.OnAdsEnabled += adsEnabledHandler;

			// The hide event takes the method group directly because UpdateBannerPanel has no
			// parameters. Removing it by method group works since delegates for the same method
			// and target compare equal.
			AdsInterop.OnHideBannerAd += UpdateBannerPanel;
			AdsInterop.OnShowBannerAd += showBannerHandler;
			AdsInterop.OnRefreshBannerAd += refreshBannerHandler;
		}

		protected virtual void OnDisable()
		{
            ManagerGoogle.OnAdsEnabled -= adsEnabledHandler;

            AdsInterop.OnHideBannerAd -= UpdateBannerPanel;
			AdsInterop.OnShowBannerAd -= showBannerHandler;
			AdsInterop.OnRefreshBannerAd -= refreshBannerHandler;
		}

        /// <summary>
        /// Maps an ad position to a normalized screen anchor, with x running from 0 on the left to
        /// 1 on the right and y from 0 at the bottom to 1 at the top; TopRight gives (1, 1). Any
        /// value not listed, such as UNSPECIFIED, hits the default and returns (0, 0), the
        /// bottom-left corner.
        /// </summary>
        private Vector2 GetAnchor(AdPosition ad_position)
        {
            Vector2 anchor = Vector2.zero;

            switch (ad_position)
            {
                case AdPosition.Bottom:
                    anchor.y = 0;
                    anchor.x = 0.5f;
                    break;

                case AdPosition.Top:
                    anchor.y = 1;
                    anchor.x = 0.5f;
                    break;

                case AdPosition.BottomLeft:
                    anchor.y = 0;
                    anchor.x = 0;
                    break;

                case AdPosition.BottomRight:
                    anchor.y = 0;
                    anchor.x = 1;
                    break;

                case AdPosition.TopLeft:
                    anchor.y = 1;
                    anchor.x = 0;
                    break;

                case AdPosition.TopRight:
                    anchor.y = 1;
                    anchor.x = 1;
                    break;
                case AdPosition.Center:
                    anchor.y = 0.5f;
                    anchor.x = 0.5f;
                    break;
                case AdPosition.CenterLeft:
                    anchor.y = 0.5f;
                    anchor.x = 0;
                    break;
                case AdPosition.CenterRight:
                    anchor.y = 0.5f;
                    anchor.x = 1f;
                    break;
                default:
                    break;
            }
            return anchor;
        }
	}
}
