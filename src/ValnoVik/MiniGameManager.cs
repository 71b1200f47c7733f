using System;
using OBTAVEL;
using UnityEngine;

namespace ValnoVik
{
    /// <summary>
    /// A mini-game played inside the runner level (the station). While it is open the main scene
    /// is "closed": the hazards in flight listen to the events and pause.
    /// </summary>
    internal abstract class MiniGameManager : MonoBehaviour
    {
        public static event Action OnMainSceneOpened;
        public static event Action OnMainSceneClosed;

        public bool isOpened { get; protected set; }

        /// <summary>
        /// Takes the level's look and main scene; GameController calls it from its Awake.
        /// </summary>
        public abstract void Init(Scenes scene, Params param);

        public abstract void OpenScene();

        protected static void MainSceneOpened()
        {
            if (OnMainSceneOpened != null)
                OnMainSceneOpened();
        }

        protected static void MainSceneClosed()
        {
            if (OnMainSceneClosed != null)
                OnMainSceneClosed();
        }
    }
}
