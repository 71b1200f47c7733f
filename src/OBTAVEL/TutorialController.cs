using IxlaLia;

namespace OBTAVEL
{
    /// <summary>
    /// Starts a scene's finger tutorial. Whether a tutorial is shown at all (once per device) is
    /// the caller's rule.
    /// </summary>
    public static class TutorialController
    {
        /// <summary>
        /// With play_now, plays the tutorial on the scene's finger, in place of any other.
        /// </summary>
        public static void SetTutorial(FingerTutorial tutorial, bool play_now)
        {
            if (play_now) tutorial.Play();
        }
    }
}
