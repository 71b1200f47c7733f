using UnityEngine;

namespace ValnoVik
{
    /// <summary>
    /// An animal waiting for rescue in the runner. Picking it puts it in the basket; the tenth
    /// opens the station (Player.basketAnimalsCount).
    /// </summary>
    internal sealed class AnimalPickup : SpawnerObject, IPickable
    {
        public void OnPickupObject(Player player)
        {
            // The player's body and its balloon trigger both report the touch.
            if (!gameObject.activeSelf)
                return;

            gameObject.SetActive(false);
            GameController.BlobIcon();
            Player.basketAnimalsCount++;
        }
    }
}
