// Stand-in for the ad network's SDK that the game's ManagerGoogle and AdsInterop talk to.
// Written from what the game calls: a banner loads blank at the requested size, an interstitial
// opens and closes at once; each is logged with Debug.Log.
using System;
using UnityEngine;

namespace Services
{
    public static class AdsService
    {
        /// <summary>Shows a blank banner of width x height pixels at position; loaded gets the size it loaded at.</summary>
        public static void ShowBanner(string kind, int width, int height, string position, Action<int, int> loaded)
        {
            Debug.Log($"[ads] {kind} banner {width}x{height} at {position} (blank)");
            loaded(width, height);
        }

        public static void HideBanner(string kind) => Debug.Log($"[ads] {kind} banner hidden");

        /// <summary>Opens an interstitial, which closes at once; closed is then called.</summary>
        public static void ShowInterstitial(Action closed)
        {
            Debug.Log("[ads] interstitial opened");
            Debug.Log("[ads] interstitial closed");
            closed();
        }
    }
}
