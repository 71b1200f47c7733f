/*
 * Runs the office scene: picks a random level differing from the one stored in PlayerPrefs, starts
 * the alarm, turns on the TV with a new presenter skin and sends m_Characters to their waypoints.
 * Each arrival calls the static MoveExit; when all have arrived the level's voice lines play and
 * that level's characters walk out. Each exit calls LoadLevel, and the last one releases audio and
 * switches to the level's scene. The static instance links these callbacks to the live controller,
 * and m_FinishedCharacterCount serves both counting phases.
 */
using System;
using OBTAVEL;
using OBTAVEL.Audio;
using Spine;
using Spine.Unity;
using DG.Tweening;
using UnityEngine;

namespace ValnoVik
{
    sealed class OfficeController : MonoBehaviour
    {
        [SerializeField] SkeletonAnimation m_Alert;

        [SerializeField] OfficeCharacter[] m_Characters;
        int m_FinishedCharacterCount;

        [SerializeField] Level[] m_Levels;

        [SerializeField] SkeletonAnimation m_TVAnimation;
        [SerializeField] SkeletonAnimation m_TVCharacterAnimation;

        Level m_CurrentLevel;

        PlayingSound m_TVAudio;
        PlayingSound m_SirenAudio;
        PlayingSound m_KolokolAudio;

        [Serializable]
        class Level
        {
            [SerializeField] Scenes m_Scene;
            public Scenes scene { get { return m_Scene; } }

            [SerializeField] GameObject m_TVAnimation;
            public GameObject TVAnimation { get { return m_TVAnimation; } }

            [SerializeField] string[] m_Sounds;
            public string[] sounds { get { return m_Sounds; } }

            [SerializeField] OfficeCharacter[] m_Characters;
            public OfficeCharacter[] characters { get { return m_Characters; } }
        }

        /// <summary>
        /// Static, so it outlives this scene; only the first Start in the process plays the intro
        /// voices before a level is chosen.
        /// </summary>
        static bool m_FirstLoad;
        /// <summary>
        /// Set by the latest Awake; the static MoveExit and LoadLevel reach the scene's controller
        /// through it.
        /// </summary>
        static OfficeController instance = null;
        void OnDestroy()
        {
            // Kills all active DOTween tweens and delayed calls, not only this controller's.
            DOTween.KillAll();
        }
        void Awake()
        {
            instance = this;
        }
        void Start()
        {
            m_TVAnimation.state.SetAnimation(0, "Idle", true);

            StopTV();

            // Looping TV sound at 0.3 volume; SelectLevel stops it through StopTV.
            m_TVAudio = AudioControllerBase.Play("Televisor").Loop(true).Volume(0.3f).Start(); 

            var levelId = UnityEngine.Random.Range(0, m_Levels.Length);

            // Rerolls while the index matches the stored one; with a single level the loop is
            // skipped. With three levels and LastLevel 1, a roll of 1 repeats until 0 or 2 comes
            // up.
            if (PlayerPrefs.HasKey("LastLevel"))
            {
                var last_level = PlayerPrefs.GetInt("LastLevel"); 
                while (last_level == levelId && m_Levels.Length > 1)
                    levelId = UnityEngine.Random.Range(0, m_Levels.Length);           
            }

            // Stored at once so the next Start avoids this index.
            PlayerPrefs.SetInt("LastLevel", levelId);

            if (!m_FirstLoad)
            {
                // The float returned by PlaySound becomes the wait before SelectLevel runs.
                var delay = AudioController.PlaySound(new string[] { "p-4", "p-5" }, StreamGroup.VOICE);
                DOVirtual.DelayedCall(delay, () => SelectLevel(m_Levels[levelId]));
               
                m_FirstLoad = true;
            }
            else
            {
                SelectLevel(m_Levels[levelId]);
            }
        }

        void StopTV()
        {
            if(m_TVAudio != null)
            {
                m_TVAudio.Stop();
            }
        }

        /// <summary>
        /// Order: TV sound stops, alarm loops start, then the TV sequence is scheduled half a
        /// second later.
        /// </summary>
        void SelectLevel(Level level)
        {
            StopTV();
            m_CurrentLevel = level;

            EnableAlert();
            EnableTV(level);
        }

        public void EnableAlert()
        {
            m_KolokolAudio = AudioControllerBase.Play("kolokol pozar").Loop(true).Start();

            m_SirenAudio = AudioControllerBase.Play("Serena").Loop(true).Start();

            m_Alert.state.SetAnimation(0, "On", true);      
        }

        void EnableTV(Level level)
        {
            DOVirtual.DelayedCall(0.5f,() => 
            {

                var skin = m_TVCharacterAnimation.skeleton.GetRandomSkinName(false);

                if (PlayerPrefs.HasKey("LastTVCharacter"))
                {
                    var last_skin = PlayerPrefs.GetString("LastTVCharacter");

                    // Rerolls until the skin differs from the one shown last time, while another
                    // selectable skin exists.
                    while (skin == last_skin && m_TVCharacterAnimation.skeleton.Data.Skins.Exists(s => s.Name != "default" && s.Name != last_skin))
                        skin = m_TVCharacterAnimation.skeleton.GetRandomSkinName(false);
                }

                // Saved so the next run's reroll avoids this skin.
                PlayerPrefs.SetString("LastTVCharacter", skin);

                m_TVCharacterAnimation.skeleton.SetSkin(skin);

                // Both are queued behind the current track-0 entry: On plays once, then NewsLine
                // loops.
                m_TVAnimation.state.AddAnimation(0, "On", false, 0f);

                m_TVAnimation.state.AddAnimation(0, "NewsLine", true, 0f);

                level.TVAnimation.SetActive(true);

                // Uses m_Characters, the same array MoveExit counts arrivals against.
                for (int i = 0; i < m_Characters.Length; i++)
                {
                    m_Characters[i].MoveToWaypoint();
                }

                AudioController.PlaySound("p-6", StreamGroup.VOICE);
            });
        }

        public static void MoveExit()
        {
            // Counts arrivals; the voice lines and exit walk start only when the count reaches
            // m_Characters.Length, for example on the third call with three characters.
            instance.m_FinishedCharacterCount++;

            if(instance.m_FinishedCharacterCount == instance.m_Characters.Length)
            {
                float voiceDelay = 0f;

                voiceDelay = AudioController.PlaySound(instance.m_CurrentLevel.sounds, StreamGroup.VOICE);

                DOVirtual.DelayedCall(voiceDelay, () => 
                {
                    for (int i = 0; i < instance.m_CurrentLevel.characters.Length; i++)
                    {
                        instance.m_CurrentLevel.characters[i].MoveExit();
                    }
                    // Clears the count so LoadLevel tallies exits from zero.
                    instance.m_FinishedCharacterCount = 0;
                });
            }
        }
        public static void LoadLevel()
        {
            UnityEngine.Debug.Log("OfficeController::LoadLevel " + instance.m_CurrentLevel.scene);
            // Counts exits against the current level's own character list, whose length can differ
            // from m_Characters.
            instance.m_FinishedCharacterCount++;
            if(instance.m_FinishedCharacterCount == instance.m_CurrentLevel.characters.Length)
            {
                // Audio is released before switching to the level's scene; the count then resets.
                AudioController.Release(true);
                SceneLoader.SwitchToScene(instance.m_CurrentLevel.scene);
                instance.m_FinishedCharacterCount = 0;
            }
        }
    }
}
