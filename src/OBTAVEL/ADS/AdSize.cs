namespace OBTAVEL.ADS
{
    /// <summary>
    /// A banner's size in screen pixels.
    /// </summary>
    public class AdSize
    {
        /// <summary>
        /// The standard small banner.
        /// </summary>
        public static readonly AdSize Banner = new AdSize(320, 50);

        public readonly int width;
        public readonly int height;

        public AdSize(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }
}
