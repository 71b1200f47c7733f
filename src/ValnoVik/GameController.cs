/*
 * Sets up a level scene: it registers itself as the static instance, then passes the scene's sky,
 * mountain, island, water-color and main-scene settings to the mini-game station. It also exposes
 * in-game UI handles and a distance counter through static members. Every static accessor reads
 * through instance, so each one works only after Awake has run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using OBTAVEL;
using OBTAVEL.Audio;
using Random = UnityEngine.Random;
using UnityEngine.UI;

namespace ValnoVik
{
    /// <summary>
    /// Main game controller component.
    /// </summary>
    [DisallowMultipleComponent]
    public class GameController : MonoBehaviour
    {
        private const float EXTINGUISH_LOW_LEVEL = 0.5f;
        public static GameController instance;

        [Header("Level")]
        [SerializeField] private MiniGameManager m_MiniGameStation;
        [SerializeField] private Sprite m_StationSkySprite;
        [SerializeField] private Sprite m_StationMountainSprite;
        [SerializeField] private Sprite m_StationIslandSprite;
        [SerializeField] private Color m_StationWaterColor;
        [SerializeField] private Scenes m_MiniGameScene;


        [SerializeField] private Scenes m_MainScene;

        /// <summary>
        /// These static getters throw if no GameController has woken yet.
        /// </summary>
        internal static MiniGameManager miniGameStation { get { return instance.m_MiniGameStation; } }
        public static Scenes minigameScene { get { return instance.m_MiniGameScene; } }

        [Header("UI")]
        [SerializeField] private GameObject m_InGameUI;
        [SerializeField] private Image m_PickedAnimalsFillIcon;
        [SerializeField] private Image m_PickedWaterFillIcon;
        [SerializeField] private RectTransform m_IconTransform;

        public static Image pickedAnimalsFillIcon { get { return instance.m_PickedAnimalsFillIcon; } }
        public static Image pickedWaterFillIcon { get { return instance.m_PickedWaterFillIcon; } }
        public static RectTransform iconTransform { get { return instance.m_IconTransform; } }


        private void Awake()
        {
            instance = this;

            // Values are stored as objects under these string keys and wrapped in Params for the
            // station's Init.
            Dictionary<string, object> paramsForTheStation = new Dictionary<string, object>() {
                { "sky",            m_StationSkySprite },
                { "mountains",      m_StationMountainSprite },
                { "island",         m_StationIslandSprite },
                { "water_color",    m_StationWaterColor },
                { "scene",          m_MainScene }
            };

            Params param = new Params(paramsForTheStation);
            // Init receives Scenes.NULL as its first argument, with the settings in param.
            m_MiniGameStation.Init(Scenes.NULL, param);

            // Frees loaded assets that nothing references any more once the scene is set up.
            Resources.UnloadUnusedAssets();
        }

        private void Start()
        {
            // Passes three voice clip names and two float arguments to the VOICE group.
            AudioController.PlaySound(new string[] { "p-9" , "p-10", "p-11" }, StreamGroup.VOICE, 0f, 1f);
        }

        public static void ShowInGameUI()
        {
            instance.m_InGameUI.SetActive(true);
        }

        public static void HiddeInGameUI()
        {
            instance.m_InGameUI.SetActive(false);
        }

        public static void BlobIcon()
        {
            // The pulse grows to 1.2 in 0.2 s and shrinks back to 1 in 0.1 s. It runs on scaled
            // time, so it stalls while timeScale is 0.
            instance.m_IconTransform.DOScale(1.2f, 0.2f).OnComplete(()=> {
                instance.m_IconTransform.DOScale(1f, 0.1f);
            });
        }

        /// <summary>
        /// The counter lives on the instance, so each new GameController starts it at 0.
        /// </summary>
        public static int distance { get { return instance.m_Distance; } set { instance.m_Distance = value; } }
        private int m_Distance = 0;

    }
}
