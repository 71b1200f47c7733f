/*
 * Defines the offer that opens RateMeScene after the five extinguish game scenes. CanBeShown
 * combines the base check with a persistent counter that passes only at its values 2 and 5. While
 * the stored count only grows, the prompt can pass at most twice.
 */
using OBTAVEL;
using OBTAVEL.SceneManagement;
using System.Collections.Generic;
using UnityEngine;

namespace RateMePlugin
{
    [InitializeSceneOfferAttribute]
    public class RateMeOffer : RataMeBaseOffer
    {
        private readonly HashSet<string> rate_me_after_end;

        public RateMeOffer()
		{
			HashSet<string> set = new HashSet<string>();
			set.Add(Scenes.GameAvalancheExtinguish.ToString());
			set.Add(Scenes.GameFloodExtinguish.ToString());
			set.Add(Scenes.GameForestExtinguish.ToString());
			set.Add(Scenes.GameLandslideExtinguish.ToString());
			set.Add(Scenes.GameVolcanoExtinguish.ToString());

			rate_me_after_end = set;
		}

		public override HashSet<string> ScenesList()
		{
			return rate_me_after_end;
		}

		public override string OfferScene()
		{
			return Scenes.RateMeScene.ToString();
		}

		public override float Interval(string current_scene)
		{
			return base.Interval(current_scene);
		}

        public override bool CanBeShown(string current_scene)
        {
            // Short-circuit: the counter advances only when the base check passes.
            return base.CanBeShown(current_scene) && ExtraConditions();
        }

        private bool ExtraConditions()
        {
            // PurchaseOffer increments this same RateMeSceneAmount key, so its calls also count
            // toward the 2 and 5 checked here.
            int scene_amount = UnityEngine.PlayerPrefs.GetInt("RateMeSceneAmount", 0) + 1;
            UnityEngine.PlayerPrefs.SetInt("RateMeSceneAmount", scene_amount);

            // Example: a stored 1 becomes 2 and passes; a stored 5 becomes 6, and no later value
            // passes.
            return scene_amount == 2 || scene_amount == 5;
        }

        public override OfferReply OnShow(string current_scene)
        {
            return base.OnShow(current_scene);
        }

		public override OfferReply OnClose()
		{
			return base.OnClose();
		}
	}
}
