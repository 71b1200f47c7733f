namespace ValnoVik
{
    /// <summary>
    /// An object the player's gun can put out.
    /// </summary>
    internal interface IExtinguishable
    {
        bool isExtinguished { get; }

        void Extinguish();
    }
}
