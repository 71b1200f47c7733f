// The rate-me offer scene, shown between a game's end and its target: a rate button opening the
// store page and a close button (or the back key) going on to the office, where those games lead.
using Host;
using OBTAVEL;
using OBTAVEL.SceneManagement;

namespace Host.Builders
{
    public static class RateMeScene
    {
        public static void Build()
        {
            SceneKit.MainCamera();
            var panel = SceneKit.Ui("RatePanel", SceneKit.Canvas().transform, 0, 0, 1000, 700);
            SceneKit.Clickable<OpenURL>("RateButton", panel, 0, -150, 400, 150).URL = "market://details?id=game.example";
            PurchaseMeNew.CloseButton(panel, Scenes.Office);
        }
    }
}
