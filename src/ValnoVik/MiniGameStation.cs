using OBTAVEL;
using UnityEngine;

namespace ValnoVik
{
    /// <summary>
    /// The rescue station. When the basket is full the player flies away and the station shows
    /// with the level's sky, mountains, island and water colour; each tap drops one of the basket's
    /// animals; when all have landed the station closes and the player flies back.
    /// </summary>
    internal sealed class MiniGameStation : MiniGameManager
    {
        private static MiniGameStation instance;

        /// <summary>
        /// Set by the first animal that lands in the water, so its voice line plays once a level.
        /// </summary>
        public static bool isHelped;

        /// <summary>
        /// The station's objects, around the world origin, with their own camera (tagged
        /// MainCamera) that takes over from the runner's camera while the station is shown.
        /// </summary>
        [SerializeField] private GameObject m_Station;
        [SerializeField] private Camera m_RunnerCamera;
        [SerializeField] private SpriteRenderer m_Sky;
        [SerializeField] private SpriteRenderer m_Mountains;
        [SerializeField] private SpriteRenderer m_Island;
        [SerializeField] private SpriteRenderer m_Water;
        /// <summary>
        /// Where the animals are dropped from (the station balloon's basket).
        /// </summary>
        [SerializeField] private Transform m_DropPoint;
        /// <summary>
        /// Inactive animals, one per basket slot.
        /// </summary>
        [SerializeField] private StationAnimal[] m_Animals;
        [SerializeField] private ParticleSystem m_Star;

        private Scenes m_MainScene;
        private int m_SpawnedCount;
        private int m_LandedCount;

        public static Scenes mainScene { get { return instance.m_MainScene; } }

        public override void Init(Scenes scene, Params param)
        {
            instance = this;
            isHelped = false;
            // GameController passes Scenes.NULL and the main scene under "scene".
            m_MainScene = param.GetStruct<Scenes>("scene");

            m_Sky.sprite = param.Get<Sprite>("sky");
            m_Mountains.sprite = param.Get<Sprite>("mountains");
            m_Island.sprite = param.Get<Sprite>("island");
            m_Water.color = param.GetStruct<Color>("water_color");
        }

        /// <summary>
        /// Player sets the basket count again on every pickup, so a second call while open does
        /// nothing.
        /// </summary>
        public override void OpenScene()
        {
            if (isOpened)
                return;

            isOpened = true;
            m_SpawnedCount = 0;
            m_LandedCount = 0;

            GameController.HiddeInGameUI();
            MainSceneClosed();
            Player.instance.FlyAway(() => ShowStation(true));
        }

        /// <summary>
        /// Drops the next of the basket's animals; taps beyond the basket's count do nothing.
        /// </summary>
        public static void SpawnCharacter()
        {
            if (instance.m_SpawnedCount >= animalsCount)
                return;

            StationAnimal animal = instance.m_Animals[instance.m_SpawnedCount++];
            animal.transform.position = instance.m_DropPoint.position;
            animal.gameObject.SetActive(true);
            animal.Init();
        }

        public static void CharacterBased()
        {
            instance.m_LandedCount++;
        }

        public static bool IsFinished()
        {
            return instance.m_LandedCount >= animalsCount;
        }

        public static void SpawnStar(Vector3 position)
        {
            instance.m_Star.transform.position = position;
            instance.m_Star.Play();
        }

        /// <summary>
        /// Empties the basket, hides the station and flies the player back; the main scene opens
        /// again when the player is back.
        /// </summary>
        public static void CloseStation()
        {
            Player.basketAnimalsCount = 0;
            for (int i = 0; i < instance.m_Animals.Length; i++)
                instance.m_Animals[i].gameObject.SetActive(false);
            instance.ShowStation(false);

            Player.instance.FlyBack(() =>
            {
                instance.isOpened = false;
                GameController.ShowInGameUI();
                MainSceneOpened();
            });
        }

        private void ShowStation(bool show)
        {
            m_Station.SetActive(show);
            m_RunnerCamera.enabled = !show;
        }

        private static int animalsCount
        {
            get { return Mathf.Min(Player.basketAnimalsCount, instance.m_Animals.Length); }
        }
    }
}
