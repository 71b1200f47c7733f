namespace OBTAVEL.ADS.Core
{
    /// <summary>
    /// The small banner: shown on every scene at the bottom unless a subclass says otherwise.
    /// BannerListener components follow it through AdsInterop's events.
    /// </summary>
    public abstract class SmallBannerAdLifecycle : BannerAdLifecycle
    {
        protected override void Show(AdPosition position, AdSize size)
        {
            AdsInterop.ShowBanner(position, size);
        }

        protected override void Hide()
        {
            AdsInterop.HideBanner();
        }
    }
}
