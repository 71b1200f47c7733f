namespace OBTAVEL.ADS.Core
{
    /// <summary>
    /// The native banner: hidden unless a subclass or an override shows it.
    /// </summary>
    public abstract class NativeBannerAdLifecycle : BannerAdLifecycle
    {
        protected override bool IsVisibleOnScene(string scene_name)
        {
            return false;
        }

        protected override void Show(AdPosition position, AdSize size)
        {
            AdsInterop.ShowNativeBanner(position, size);
        }

        protected override void Hide()
        {
            AdsInterop.HideNativeBanner();
        }
    }
}
