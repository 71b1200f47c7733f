/*
 * Gives the base interstitial offer a fixed set of five scene names. The set is built once in the
 * constructor, and ScenesList returns that same instance on each call.
 */
using OBTAVEL.ADS.Core;
using System.Collections.Generic;
using UnityEngine;

namespace OBTAVEL.SceneManagement
{
    [InitializeSceneOfferAttribute]
	public class InterstitialAdsOffer : InterstitialAdsBaseOffer
	{
		private readonly HashSet<string> not_allowed_interstitial;

		public InterstitialAdsOffer()
		{
			// Entries are Scenes enum names turned into strings, including None, so they must
			// match the scene names the base compares.
			HashSet<string> set = new HashSet<string>();
			set.Add(Scenes.None.ToString());
			set.Add(Scenes.MainMenu.ToString());
			set.Add(Scenes.RateMeScene.ToString());
            set.Add(Scenes.PurchaseMeNew.ToString());
			set.Add(Scenes.HomeADSBox.ToString());
			
			not_allowed_interstitial = set;
		}

		public override HashSet<string> ScenesList()
		{
			return not_allowed_interstitial;
		}
	}
}
