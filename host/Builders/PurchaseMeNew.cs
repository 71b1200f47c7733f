// The purchase offer scene, shown between a game's end and its target: the button buying the
// ad-free product (shown while it is unbought), the restore button (iOS only) and a close button
// (or the back key) going on to the office, where those games lead.
using Host;
using OBTAVEL;
using OBTAVEL.IAP;
using OBTAVEL.SceneManagement;
using UnityEngine;

namespace Host.Builders
{
    public static class PurchaseMeNew
    {
        public static void Build()
        {
            SceneKit.MainCamera();
            var panel = SceneKit.Ui("PurchasePanel", SceneKit.Canvas().transform, 0, 0, 1000, 700);
            SceneKit.Clickable<PurchaseButton>("BuyButton", panel, 0, -100, 400, 150).product = Products.SKU_ADMOB;
            SceneKit.Clickable<RestorePurchaseButton>("RestoreButton", panel, 0, -270, 300, 80);
            CloseButton(panel, Scenes.Office);
        }

        /// <summary>The close button of an offer scene, and the back key doing the same.</summary>
        internal static void CloseButton(RectTransform panel, Scenes target)
        {
            var close = SceneKit.Clickable<GoToSceneButton>("CloseButton", panel, panel.sizeDelta.x / 2 - 60, panel.sizeDelta.y / 2 - 60, 100, 100);
            close.target = target;
            SceneKit.Add<ButtonClickSound>(close.gameObject);
            SceneKit.Add<SwitchBackToScene>(panel.gameObject).target_scene = target;
        }
    }
}
