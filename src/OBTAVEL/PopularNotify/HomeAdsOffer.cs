/*
 * Defines the offer that leads to the HomeADSBox scene. Its scene list is empty and its interval
 * is float.MaxValue. ForceShowNextScene sets the base is_force_show flag on the offer the
 * SceneLoader already holds, or adds a new offer built with that flag if the loader finds none.
 */
using System.Collections.Generic;
using OBTAVEL.SceneManagement;
using Debug = UnityEngine.Debug;

namespace OBTAVEL.PopularNotify
{
    [InitializeSceneOfferAttribute]
    public class HomeAdsOffer : HomeAdsBaseOffer
    {
        /// <summary>
        /// Nothing here adds to this set, so ScenesList hands back an empty set unless a caller
        /// fills it.
        /// </summary>
        private readonly HashSet<string> home_ads_after_end = new HashSet<string>();

        public HomeAdsOffer()
            : base(false)
        {
        }

        public HomeAdsOffer(bool is_force_show)
            : base(is_force_show)
        {
        }

        public override HashSet<string> ScenesList()
        {
            return home_ads_after_end;
        }

        public override string OfferScene()
        {
            return Scenes.HomeADSBox.ToString();
        }

        public override float Interval(string current_scene)
        {
            // The largest float, so no finite elapsed time reaches this interval.
            return float.MaxValue;
        }
        
        public static void ForceShowNextScene()
        {
            HomeAdsOffer offer = SceneLoader.FindOffer<HomeAdsOffer>();
            // If the loader already holds one, it is flagged instead of a second instance being
            // added.
            if (offer == null)
            {
                SceneLoader.AddOffer(new HomeAdsOffer(true));
            }
            else
            {
                offer.is_force_show = true;
            }
        }
    }
}
