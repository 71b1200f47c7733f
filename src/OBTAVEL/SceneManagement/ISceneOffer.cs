using System.Collections.Generic;

namespace OBTAVEL.SceneManagement
{
    /// <summary>
    /// Something SceneLoader offers between scenes. An offer with an OfferScene is asked, with
    /// the scene being left, whether its scene is shown before the target; the first that can be
    /// shown is. An offer without one (OfferScene null) is asked, with the scene about to load,
    /// whether it acts on that switch. OnClose is called when the scene it was shown for is left.
    /// </summary>
    public interface ISceneOffer
    {
        HashSet<string> ScenesList();
        /// <summary>
        /// The scene shown before the target, or null for an offer that only acts on the switch.
        /// </summary>
        string OfferScene();
        /// <summary>
        /// Seconds that must pass after the offer showed before it shows again.
        /// </summary>
        float Interval(string current_scene);
        bool CanBeShown(string current_scene);
        OfferReply OnShow(string current_scene);
        OfferReply OnClose();
    }

    /// <summary>
    /// An offer's answer: Proceed shows it (from OnShow) or closes it as planned.
    /// </summary>
    public enum OfferReply
    {
        Proceed,
    }

    /// <summary>
    /// A class so marked is created (with no arguments) and added to SceneLoader at start-up.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Class)]
    public sealed class InitializeSceneOfferAttribute : System.Attribute
    {
    }
}
