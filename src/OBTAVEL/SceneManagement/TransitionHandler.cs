namespace OBTAVEL.SceneManagement
{
    public enum TransitionMethod
    {
        /// <summary>
        /// The screen fades to black, the scene changes, and it fades back in.
        /// </summary>
        Fade,
    }

    /// <summary>
    /// A running scene transition.
    /// </summary>
    public class TransitionHandler
    {
        /// <summary>
        /// True once the new scene has faded in.
        /// </summary>
        public bool isDone { get; internal set; }
    }
}
