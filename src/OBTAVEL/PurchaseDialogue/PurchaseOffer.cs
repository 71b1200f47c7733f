/*
 * Defines the offer that opens PurchaseMeNew after the five extinguish game scenes, using the base
 * interval. CanBeShown adds a persistent counter check on top of the base check. That counter
 * lives in PlayerPrefs and is shared with RateMeOffer, so both classes move the same count.
 */
using OBTAVEL.SceneManagement;
using System.Collections.Generic;
using UnityEngine;

namespace OBTAVEL.PurchaseDialogue
{
    [InitializeSceneOfferAttribute]
	public class PurchaseOffer : PurchaseBaseOffer
	{
		private readonly HashSet<string> purchase_dialogue_after;

		public PurchaseOffer()
		{
			HashSet<string> set = new HashSet<string>();
			set.Add(Scenes.GameAvalancheExtinguish.ToString());
			set.Add(Scenes.GameFloodExtinguish.ToString());
			set.Add(Scenes.GameForestExtinguish.ToString());
			set.Add(Scenes.GameLandslideExtinguish.ToString());
			set.Add(Scenes.GameVolcanoExtinguish.ToString());

			purchase_dialogue_after = set;
		}

		public override HashSet<string> ScenesList()
		{
			return purchase_dialogue_after;
		}

		public override string OfferScene()
		{
			return Scenes.PurchaseMeNew.ToString();
		}

		public override float Interval(string current_scene)
		{
			return base.Interval(current_scene);
		}

		public override bool CanBeShown(string current_scene)
		{
			// && short-circuits, so the counter only advances when the base check has already
			// passed.
			return base.CanBeShown(current_scene) && ExtraConditions();
		}

		private bool ExtraConditions()
		{
			// The key is the same one RateMeOffer increments, so calls from either class shift the
			// other's count.
			int scene_amount = UnityEngine.PlayerPrefs.GetInt("RateMeSceneAmount", 0) + 1;
			UnityEngine.PlayerPrefs.SetInt("RateMeSceneAmount", scene_amount);

			// Example: a stored 2 becomes 3 and passes; a stored 3 becomes 4 and fails.
			return scene_amount % 3 == 0;
		}
	}
}
