namespace Languages
{
    /// <summary>
    /// The languages the localization data holds, in the order of its columns.
    /// </summary>
    public enum Language
    {
        russian,
        english
    }
}
