namespace ValnoVik
{
    /// <summary>
    /// An object the player picks up (or is hurt by) on touch.
    /// </summary>
    internal interface IPickable
    {
        void OnPickupObject(Player player);
    }
}
