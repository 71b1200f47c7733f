/*
 * Obsolete static facade that hands each offer add, remove, remove-by-type and find call straight
 * to SceneLoaderBase.
 */
using System;
using UnityEngine;
using OBTAVEL.SceneManagement;

namespace OBTAVEL
{
    [System.Obsolete("Logic moved to SceneLoader.")]
    public static class OffersManager
    {
        public static void AddOffer(ISceneOffer offer) => SceneLoaderBase.AddOffer(offer);
        public static void RemoveOffer(ISceneOffer offer) => SceneLoaderBase.RemoveOffer(offer);
        public static void RemoveOffer<T>() where T : ISceneOffer => SceneLoaderBase.RemoveOffers<T>();
        /// <summary>
        /// The result, including the case where no offer matches, is decided by
        /// SceneLoaderBase.FindOffer.
        /// </summary>
        public static T Find<T>() where T : ISceneOffer => SceneLoaderBase.FindOffer<T>();
    }
}
