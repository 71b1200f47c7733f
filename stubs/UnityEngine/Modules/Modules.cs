// Stand-in for the Unity engine (UnityEngine): the modules' shared state, cleared by Driver.Reset.
namespace UnityEngine
{
    internal static class Modules
    {
        /// <summary>Forgets contacts, the pointer press, playing sources and directors.</summary>
        internal static void Reset()
        {
            Physics2D.Reset();
            EventSystems.EventSystem.Reset();
            AudioSource.Reset();
            Playables.PlayableDirector.Reset();
        }
    }
}
