/*
 * Registers a small banner lifecycle with ServiceFade and narrows the base rules for each scene. A
 * fixed set of scene names hides the banner. A second map places it at the top on three game
 * scenes. Scene names are compared as strings made by the Scenes enum's ToString, so the names
 * passed in must match those exactly. Any scene in neither collection falls through to the base
 * class answers.
 */
using UnityEngine;
using OBTAVEL;
using OBTAVEL.ADS.Core;
using System.Collections.Generic;

namespace OBTAVEL.ADS
{
    public class SmallBannerLifecycle : SmallBannerAdLifecycle
    {
        /// <summary>
        /// Scenes where the banner is hidden whatever the base rule says; filled once in the
        /// constructor.
        /// </summary>
        private readonly HashSet<string> not_allowed_scenes;
        private readonly Dictionary<string, AdPosition> position_override_scenes;

        public SmallBannerLifecycle()
            : base()
        {
            HashSet<string> set = new HashSet<string>();
            set.Add(Scenes.MainMenu.ToString());
            set.Add(Scenes.PurchaseMeNew.ToString());
            set.Add(Scenes.RateMeScene.ToString());
            set.Add(Scenes.HomeADSBox.ToString());
            set.Add(Scenes.GameAvalancheExtinguish.ToString());
            set.Add(Scenes.GameFloodExtinguish.ToString());

            not_allowed_scenes = set;

            Dictionary<string, AdPosition> dict = new Dictionary<string, AdPosition>();
            // Each override key maps to Top; Dictionary.Add throws if a name is added twice.
            dict.Add(Scenes.GameForestExtinguish.ToString(), AdPosition.Top);
            dict.Add(Scenes.GameRefillMirrors.ToString(), AdPosition.Top);
            dict.Add(Scenes.GameLandslideExtinguish.ToString(), AdPosition.Top);


            position_override_scenes = dict;
        }

        [AwakeStatic(@async: false)]
        public static void StaticAwake()
        {
            // Calls AwakeStatic.Done for this type before a fresh instance joins ServiceFade.
            AwakeStatic.Done(typeof(SmallBannerLifecycle));
            ServiceFade.AddReceiver(new SmallBannerLifecycle());
        }

        protected override bool IsVisibleOnScene(string scene_name)
        {
            // A listed scene returns false at once, so the base visibility check is never
            // consulted for it.
            if (not_allowed_scenes.Contains(scene_name))
            {
                return false;
            }

            return base.IsVisibleOnScene(scene_name);
        }

        protected override AdPosition GetPositionOnScene(string scene_name)
        {
            // For example, GameForestExtinguish returns Top here, while a scene such as
            // GameVolcanoExtinguish takes the base position.
            if (position_override_scenes.ContainsKey(scene_name))
            {
                return position_override_scenes[scene_name];
            }

            return base.GetPositionOnScene(scene_name);
        }
    }
}
