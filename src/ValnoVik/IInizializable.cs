namespace ValnoVik
{
    /// <summary>
    /// An object that resets itself each time it is taken from a pool.
    /// </summary>
    internal interface IInizializable
    {
        void Init();
    }
}
