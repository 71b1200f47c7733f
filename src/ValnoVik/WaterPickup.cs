using UnityEngine;

namespace ValnoVik
{
    /// <summary>
    /// A drop of water in the runner (pool "Water"). Picking it fills the water icon; the tenth
    /// shows NextLevel (Player.pickedWaterCount).
    /// </summary>
    internal sealed class WaterPickup : SpawnerObject, IPickable
    {
        public void OnPickupObject(Player player)
        {
            // The player's body and its balloon trigger both report the touch.
            if (!gameObject.activeSelf)
                return;

            gameObject.SetActive(false);
            GameController.BlobIcon();
            Player.pickedWaterCount++;
        }
    }
}
