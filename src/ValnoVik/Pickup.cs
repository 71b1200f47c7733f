namespace ValnoVik
{
    /// <summary>
    /// Something the player collects in the runner: picking it hides it, pulses the icon and counts.
    /// </summary>
    internal abstract class Pickup : SpawnerObject, IPickable
    {
        public void OnPickupObject(Player player)
        {
            // The player's body and its balloon trigger both report the touch.
            if (!gameObject.activeSelf)
                return;

            gameObject.SetActive(false);
            GameController.BlobIcon();
            Count();
        }

        protected abstract void Count();
    }

    /// <summary>
    /// A drop of water (pool "Water"); the tenth shows NextLevel (Player.pickedWaterCount).
    /// </summary>
    internal sealed class WaterPickup : Pickup
    {
        protected override void Count() => Player.pickedWaterCount++;
    }

    /// <summary>
    /// An animal waiting for rescue; the tenth in the basket opens the station
    /// (Player.basketAnimalsCount).
    /// </summary>
    internal sealed class AnimalPickup : Pickup
    {
        protected override void Count() => Player.basketAnimalsCount++;
    }
}
