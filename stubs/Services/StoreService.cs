// Stand-in for the app store's in-app purchase service that the game's BillingManagerBase talks to.
// Written from what the game calls: every purchase answers unpaid, a restore finds only what a test owned.
using System;
using System.Collections.Generic;

namespace Services
{
    public static class StoreService
    {
        static readonly HashSet<string> owned = new HashSet<string>();

        /// <summary>Asks the store to buy sku; answer(paid) is always told unpaid here.</summary>
        public static void Buy(string sku, Action<bool> answer)
        {
            UnityEngine.Debug.Log($"[store] buy {sku}: unpaid");
            answer(false);
        }

        /// <summary>Reports each owned sku to found.</summary>
        public static void Restore(Action<string> found)
        {
            foreach (string sku in owned) found(sku);
        }

        public static bool IsOwned(string sku) => owned.Contains(sku);

        /// <summary>For tests only (internal, visible to Game.Tests): the one way a product becomes (or stops being) owned.</summary>
        internal static void SetOwned(string sku, bool is_owned)
        {
            if (is_owned) owned.Add(sku); else owned.Remove(sku);
        }
    }
}
