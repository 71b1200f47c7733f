// The home ads box, shown when forced before the next scene: the publisher's own promotion (a
// button opening its page) and a close button (or the back key) going on to the office.
using Host;
using OBTAVEL;

namespace Host.Builders
{
    public static class HomeADSBox
    {
        public static void Build()
        {
            SceneKit.MainCamera();
            var panel = SceneKit.Ui("HomeAdsPanel", SceneKit.Canvas().transform, 0, 0, 1400, 900);
            SceneKit.Clickable<OpenURL>("PromoButton", panel, 0, 0, 1000, 600);
            PurchaseMeNew.CloseButton(panel, Scenes.Office);
        }
    }
}
