using OBTAVEL.SceneManagement;

namespace OBTAVEL.ADS.Core
{
    /// <summary>
    /// Shows an interstitial while the screen is covered, on every switch except to the scenes of
    /// the list.
    /// </summary>
    public abstract class InterstitialAdsBaseOffer : SceneOffer
    {
        public override bool CanBeShown(string current_scene)
        {
            return !ScenesList().Contains(current_scene) && IntervalPassed(current_scene);
        }

        public override OfferReply OnShow(string current_scene)
        {
            ManagerGoogle.ShowInterstitial();
            return base.OnShow(current_scene);
        }
    }
}
