/*
 * Counts the fires present at wake and plays a looping fire sound. Each time a fire reports being
 * put out, that sound is lowered in proportion to the fires extinguished. When all fires are out,
 * the hose hides, the sound stops, congratulations show and the office scene loads.
 */
using OBTAVEL;
using UnityEngine;
using DG.Tweening;
using IxlaLia;
using OBTAVEL.Audio;

namespace ValnoVik
{
	internal sealed class MiniGameForestExtinguish : MonoBehaviour
	{
		private static MiniGameForestExtinguish instance;

		[SerializeField]
		private GameObject m_FireHose;

		private int m_FiresCount, m_ExtinguishCount;
		private PlayingSound m_FireSource;

		/// <summary>
		/// Static access through the last-woken instance lets fires raise the count without holding
		/// a reference.
		/// </summary>
		public static int extinguishCount { get { return instance.m_ExtinguishCount; } set { instance.m_ExtinguishCount = value; } }

		private void Awake()
		{
			instance = this;
			// Only fires that exist at this moment count toward the total.
			m_FiresCount = FindObjectsOfType<ExtinguishableFire>().Length;
			StopFire();
			m_FireSource = AudioControllerBase.Play("voda").Loop(true).Start();

			if (!PlayerPrefs.HasKey("TutorialForestExtinguish"))
			{
				// The PlayerPrefs key makes the wipe tutorial show only on the first play.
				TutorialController.SetTutorial(new FingerTutorial(new Wipe(new Vector2(0, 0)).SetLoops(2)), true);
				PlayerPrefs.SetInt("TutorialForestExtinguish", 1);
			}
		}

		private void Start()
		{
			AudioController.PlaySound(new string[] { "p-17", "p-18", "p-19" }, StreamGroup.VOICE, 0f);
		}

		private static void StopFire()
		{
			if (instance.m_FireSource != null)
				instance.m_FireSource.Stop();
		}

		public static void Check()
		{
			// For example, 2 of 5 fires out gives volume 0.6, and 5 of 5 gives 0.
			instance.m_FireSource.Volume(1 - (float)extinguishCount / instance.m_FiresCount);
			if (instance.m_FiresCount == extinguishCount)
			{
				instance.m_FireHose.SetActive(false);
				StopFire();
				Congratulations.Show(() => {
					AudioController.PlaySound(Utils.GetRandomElement(new string[]{
						"p-20",
						"p-21",
						"p-22",
						"p-23"
					}), StreamGroup.VOICE);
					DOVirtual.DelayedCall(2f, () =>
					{
						AudioControllerBase.Release(true);
						SceneLoader.SwitchToScene(Scenes.Office);
					});
				});
			}
		}
	}
}
