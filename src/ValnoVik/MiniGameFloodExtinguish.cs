/*
 * Runs a matching game in which rocks are shuffled and then taken in array order. Pressing the
 * button whose sprite matches the selected rock flies a hidden copy of that button onto the rock,
 * whitens the rock and advances the arrow. After the last rock, the siren stops, the UI hides and
 * the water drops. Then, after a pause and the congratulations screen, a random voice line plays
 * and the office scene loads. m_IsRockBusy blocks further presses while a copy is in flight.
 */
using OBTAVEL;
using OBTAVEL.Audio;
using IxlaLia;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

namespace ValnoVik
{
	internal sealed class MiniGameFloodExtinguish : MonoBehaviour
	{
		[SerializeField]
		private Image[] m_ButtonsImages;
		[SerializeField]
		private SpriteRenderer[] m_RocksRenderers;
		[SerializeField]
		private Transform m_SelectArrow;
		[SerializeField]
		private Transform m_WaterTransform;
		[SerializeField]
		private SpriteRenderer m_CloudsRenderer, m_SkyRenderer;
		[SerializeField]
		private Transform m_SunTransform;
		[SerializeField]
		private ParticleSystem m_RainParticle;
		[SerializeField]
		private GameObject m_UIObject;

		private static MiniGameFloodExtinguish instance;
		private int m_SelectedRockId = -1;
		private PlayingSound m_AlertSource;
		private bool m_IsRockBusy;
		private Image[] m_ButtonsTempImages;

		private void Awake()
		{
			instance = this;

			// Mix images
			m_RocksRenderers = m_RocksRenderers.Shuffle(true);

			SelectRock(0);
			StopAlert();
			// The siren keeps looping until the last rock is covered.
			m_AlertSource =
				AudioControllerBase.Play("Serena")
				.Loop(true)
				.Start();

			if (!PlayerPrefs.HasKey("TutorialFloodExtinguish"))
			{
				Vector3 tapPosition = Vector3.zero;
				// The one-time tutorial tap points at the button whose sprite matches the first
				// rock. If no sprite matches, the tap stays at the world origin.
				for (int i = 0; i < m_ButtonsImages.Length; i++)
				{
					if (m_ButtonsImages[i].sprite == m_RocksRenderers[m_SelectedRockId].sprite)
					{
						tapPosition = m_ButtonsImages[i].transform.position;
						break;
					}
				}
				TutorialController.SetTutorial(new FingerTutorial(new Tap(tapPosition, false).SetLoops(5)), true);
				PlayerPrefs.SetInt("TutorialFloodExtinguish", 1);
			}

			// These hidden clones share each button's parent, position and scale and act as the
			// flying images, so the real buttons stay put. They are indexed in step with
			// m_ButtonsImages.
			m_ButtonsTempImages = new Image[m_ButtonsImages.Length];
			for (int i = 0; i < m_ButtonsTempImages.Length; i++)
			{
				var go = Instantiate(m_ButtonsImages[i].gameObject);
				go.transform.SetParent(m_ButtonsImages[i].transform.parent);
				go.transform.position = m_ButtonsImages[i].transform.position;
				go.transform.localScale = m_ButtonsImages[i].transform.localScale;
				go.SetActive(false);
				m_ButtonsTempImages[i] = go.GetComponent<Image>();
			}
		}

		private void StopAlert()
		{
			if (m_AlertSource != null)
				m_AlertSource.Stop();
		}

		private void Start()
		{
			AudioController.PlaySound(new string[] { "p-41", "p-42" }, StreamGroup.VOICE, 0f);
		}

		public void SelectRock(int id)
		{
			m_SelectedRockId = id;
			m_SelectArrow.transform.position = m_RocksRenderers[id].transform.position;
			m_SelectArrow.gameObject.SetActive(true);
		}

		public void Check(int buttonId)
		{
			// A wrong button, or any press while a copy is still flying, does nothing.
			if (m_RocksRenderers[m_SelectedRockId].sprite == m_ButtonsImages[buttonId].sprite && !m_IsRockBusy)
			{
				m_IsRockBusy = true;
				m_ButtonsTempImages[buttonId].transform.position = m_ButtonsImages[buttonId].transform.position;
				m_ButtonsTempImages[buttonId].gameObject.SetActive(true);
				m_ButtonsTempImages[buttonId].transform
					.DOMove(m_RocksRenderers[m_SelectedRockId].transform.position, 1f)
					.SetEase(Ease.Linear)
					.OnComplete(() =>
					{
						m_ButtonsTempImages[buttonId].gameObject.SetActive(false);
						m_RocksRenderers[m_SelectedRockId].color = Color.white;
						AudioController.PlaySound("Led 3", StreamGroup.FX);
						// For example, with 4 rocks, ids 0 to 2 advance to the next rock and id 3
						// ends the game.
						if (m_SelectedRockId + 1 < m_RocksRenderers.Length)
						{
							SelectRock(m_SelectedRockId + 1);
						}
						else
						{
							StopAlert();
							m_SelectArrow.gameObject.SetActive(false);
							m_UIObject.SetActive(false);
							// The water sinks to local y -3.25 over 2 seconds, followed by a
							// 2-second pause before congratulations.
							m_WaterTransform
								.DOLocalMoveY(-3.25f, 2f)
								.OnComplete(() =>
								{
									DOVirtual.DelayedCall(2f, () =>
									{
										Congratulations.Show(() => {
											AudioController.PlaySound(Utils.GetRandomElement(new string[]{
												"p-20",
												"p-21",
												"p-22",
												"p-23"
											}), StreamGroup.VOICE);
											DOVirtual.DelayedCall(2f, () =>
											{
												// Audio is released 2 seconds after the voice line
												// starts, just before leaving the scene.
												AudioControllerBase.Release(true);
												SceneLoader.SwitchToScene(Scenes.Office);
											});
										});
									});
								});
						}
						// The flag is reset after either branch, so presses are accepted again
						// once the flight completes.
						m_IsRockBusy = false;
					});
			}
		}
	}
}
