namespace OBTAVEL
{
    /// <summary>
    /// The groups audio streams play in. Music-like groups are MUSIC and AMBIENT.
    /// </summary>
    public enum StreamGroup
    {
        FX,
        MUSIC,
        VOICE,
        AMBIENT
    }
}
