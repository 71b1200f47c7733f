using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace OBTAVEL
{
    /// <summary>
    /// A service that hears each scene switch.
    /// </summary>
    public interface IFadeReceiver
    {
        void OnSceneSwitched(string scene_name);
    }

    /// <summary>
    /// Tells the receivers of each scene that loads. One receiver per type: adding another of the
    /// same type replaces the earlier one, so a start-up run again registers nothing twice.
    /// </summary>
    public static class ServiceFade
    {
        private static readonly List<IFadeReceiver> receivers = new List<IFadeReceiver>();

        public static void AddReceiver(IFadeReceiver receiver)
        {
            receivers.RemoveAll(r => r.GetType() == receiver.GetType());
            receivers.Add(receiver);

            SceneManager.sceneLoaded -= OnSceneLoaded;
            SceneManager.sceneLoaded += OnSceneLoaded;
        }

        public static T FindReceiver<T>() where T : class
        {
            return receivers.OfType<T>().FirstOrDefault();
        }

        private static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            foreach (IFadeReceiver receiver in receivers.ToArray())
                receiver.OnSceneSwitched(scene.name);
        }
    }
}
