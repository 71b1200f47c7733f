using OBTAVEL.ADS.Core;

namespace OBTAVEL.ADS
{
    /// <summary>
    /// All behavior comes from the base lifecycle.
    /// </summary>
    public class NativeBannerLifecycle : NativeBannerAdLifecycle
    {
    }
}
