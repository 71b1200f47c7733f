namespace OBTAVEL
{
    /// <summary>
    /// Where a bundle is found: a prefix and a postfix; unique marks a path that names one bundle
    /// only. Nothing in the game reads them back, so none is kept.
    /// </summary>
    public class PathInfo
    {
        public PathInfo(string postfix, bool unique = true)
        {
        }

        public PathInfo(string prefix, string postfix)
        {
        }
    }
}
