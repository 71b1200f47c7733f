namespace ValnoVik
{
    /// <summary>
    /// Sides of a grid cell. Pipes and mirrors combine them into the set of their openings.
    /// </summary>
    [System.Flags]
    public enum Direction
    {
        None = 0,
        Left = 1,
        Right = 2,
        Top = 4,
        Bottom = 8
    }
}
