/*
 * Registers a sleepless scene offer whose ScenesList returns a set that starts empty; nothing here
 * adds entries to it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace OBTAVEL.SceneManagement
{
    [InitializeSceneOfferAttribute]
    public class SleeplessSceneOffer : SleeplessSceneBaseOffer
    {
        private readonly HashSet<string> slepless_scenes = new HashSet<string>();

        public SleeplessSceneOffer() 
        : base()
        {
        }

        public override HashSet<string> ScenesList()
        {
            return slepless_scenes;
        }
    }
}
