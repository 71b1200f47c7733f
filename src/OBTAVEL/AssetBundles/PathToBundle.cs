/*
 * Keeps the obsolete PathToBundle name usable by passing both constructor forms unchanged to
 * PathInfo.
 */
namespace OBTAVEL.AssetBundles
{
    [System.Obsolete("Class renamed to OBTAVEL.PathInfo")]
    public class PathToBundle : PathInfo
    {
        public PathToBundle(string postfix, bool unique = true) : base(postfix, unique) { }

        public PathToBundle(string prefix, string postfix) : base(prefix, postfix) { }
    }
}
