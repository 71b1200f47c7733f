namespace OBTAVEL
{
    /// <summary>
    /// Where a bundle is found: a prefix and a postfix; unique marks a path that names one bundle
    /// only.
    /// </summary>
    public class PathInfo
    {
        public readonly string prefix;
        public readonly string postfix;
        public readonly bool unique;

        public PathInfo(string postfix, bool unique = true)
        {
            prefix = "";
            this.postfix = postfix;
            this.unique = unique;
        }

        public PathInfo(string prefix, string postfix)
        {
            this.prefix = prefix;
            this.postfix = postfix;
            unique = true;
        }
    }
}
