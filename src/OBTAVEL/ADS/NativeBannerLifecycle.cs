/*
 * Registers one new native banner lifecycle instance as a ServiceFade receiver during static
 * awake.
 */
using OBTAVEL.ADS.Core;

namespace OBTAVEL.ADS
{
    public class NativeBannerLifecycle : NativeBannerAdLifecycle
    {
        [AwakeStatic(@async: false)]
        public static void StaticAwake() => ServiceFade.AddReceiver(new NativeBannerLifecycle());
    }
}
