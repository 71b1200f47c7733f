namespace OBTAVEL.ADS
{
    /// <summary>
    /// Where a banner sits on the screen. UNSPECIFIED leaves the position to the default.
    /// </summary>
    public enum AdPosition
    {
        UNSPECIFIED,
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        Center,
        CenterLeft,
        CenterRight,
    }
}
