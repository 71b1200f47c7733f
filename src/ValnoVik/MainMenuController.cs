/*
 * Sets up the main menu. Awake places one random zone prefab under m_ZoneContainer at its local
 * origin with unit scale. Start plays the background music and then a random voice line every 10
 * seconds after a 1-second delay. OpenOffice switches to the Office scene and releases the audio
 * controller.
 */
using UnityEngine;
using OBTAVEL;
using OBTAVEL.Audio;


namespace ValnoVik
{
	internal sealed class MainMenuController : MonoBehaviour
	{
		
        [SerializeField] private GameObject[] m_Zones;
        [SerializeField] private Transform m_ZoneContainer;
        
        private string BackMusic = "GameBackground";

        private void Awake()
        {
            // Random.Range with ints excludes the upper bound, so every index of m_Zones can be
            // chosen; the array must not be empty.
            var zone = Instantiate(m_Zones[Random.Range(0, m_Zones.Length)]);
            zone.transform.SetParent(m_ZoneContainer);
            zone.transform.localPosition = Vector3.zero;
            zone.transform.localScale = Vector3.one;
        }

        private void Start()
        {
            AudioControllerBase.PlayMusic(BackMusic, 1);
            // InvokeRepeating finds the method by its name string, so renaming PlaySound stops the
            // voice lines without a compile error.
            InvokeRepeating("PlaySound", 1.0f, 10.0f);
        }

        public void PlaySound()
        {
            AudioController.PlaySound(Utils.GetRandomElement(new [] { "p-1", "p-2", "p-3" }), StreamGroup.VOICE);
        }

        public void OpenOffice( )
        {
            SceneLoader.SwitchToScene(Scenes.Office);
            AudioControllerBase.Release();
        }
    }

}
