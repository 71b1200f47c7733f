/*
 * Runs the avalanche mini-game through a static instance that the ice pieces call into. When the
 * count equals the snow total, Check activates the ice. When it equals snow plus ice, the hose is
 * hidden, the house door opens and characters run to the waypoint. After a delay the door closes,
 * congratulations show, and the game returns to the Office scene. Awake must run before any static
 * member is used.
 */
using UnityEngine;
using Spine.Unity;
using DG.Tweening;
using OBTAVEL;

namespace ValnoVik
{
	internal sealed class MiniGameAvalancheExtinguish : MonoBehaviour
	{
		/// <summary>
		/// Set in Awake and read by every static member; a later Awake replaces it.
		/// </summary>
		private static MiniGameAvalancheExtinguish instance;

		public static int extinguishCount
		{
			get => instance.m_ExtinguishCount;
			set => instance.m_ExtinguishCount = value;
		}

		private int m_ExtinguishCount;

		[SerializeField]
		private ExtinguishableIce[] m_IceObjects;

		[SerializeField]
		private ExtinguishableIce[] m_SnowObjects;

		[SerializeField]
		private SkeletonAnimation m_House;
		[SerializeField]
		private SkeletonAnimation[] m_Characters;
		[SerializeField]
		private Transform m_Waypoint;
		[SerializeField]
		private GameObject m_FireHose;

		private float m_LastTouchTime = -999;

		private bool isGameOver => m_IceObjects.Length + m_SnowObjects.Length == extinguishCount;

		private void Awake()
		{
			instance = this;
			// SnowSound first fires after 10 s, then every 15 s. It plays only while the count is
			// below the snow total.
			InvokeRepeating(nameof(SnowSound), 10, 15);
			// The PlayerPrefs key makes the finger tutorial appear only on the first run.
			if (!PlayerPrefs.HasKey("TutorialAvalancheExtinguish"))
			{
				var tutorial = new IxlaLia.FingerTutorial(new Wipe(new Vector2(-1, -1)).SetLoops(3));
				TutorialController.SetTutorial(tutorial, true);
				PlayerPrefs.SetInt("TutorialAvalancheExtinguish", 1);
			}
		}

		private void Start()
		{
			AudioController.PlaySound(new string[] { "p-47", "p-48" }, StreamGroup.VOICE);
		}

		private void Update()
		{
			if (isGameOver)
			{
				return;
			}
			if (Input.GetMouseButtonDown(0))
			{
				m_LastTouchTime = Time.time;
			}

			if (m_LastTouchTime + 15 <= Time.time)
			{
				m_LastTouchTime = Time.time;
			}
		}

		private void SnowSound()
		{
			if (instance.m_SnowObjects.Length > extinguishCount)
			{
				AudioController.PlaySound("p-49", StreamGroup.VOICE);
			}
		}

		public static void Check()
		{
			// With 4 snow and 3 ice pieces, a count of 4 activates the ice and a count of 7 ends
			// the game; counts in between match neither branch.
			if (instance.m_SnowObjects.Length == extinguishCount)
			{
				for (int i = 0; i < instance.m_IceObjects.Length; i++)
				{
					instance.m_IceObjects[i].SetActive(true);
				}
			}
			else if (instance.m_IceObjects.Length + instance.m_SnowObjects.Length == extinguishCount)
			{
				instance.m_FireHose.SetActive(false);
				instance.m_House.state.SetAnimation(0, "OpeningDoor", false);
				instance.m_House.state.AddAnimation(0, "OpenedDoor", false, 0);
				for (int i = 0; i < instance.m_Characters.Length; i++)
				{
					instance.Run(i);
				}

				DOVirtual.DelayedCall(3, delegate
				{
					instance.m_House.state.SetAnimation(0, "TurnTheLight", false);
					instance.m_House.state.SetAnimation(1, "ClosingDoor", false);
					instance.m_House.state.AddAnimation(1, "ClosedDoor", false, 0);

					Congratulations.Show(delegate
					{
						AudioController.PlaySound(new string[] { "p-20", "p-21", "p-22", "p-23" }.GetRandomElement(), StreamGroup.VOICE);

						DOVirtual.DelayedCall(2, delegate
						{
							AudioController.Release(true);
							SceneLoader.SwitchToScene(Scenes.Office);
						});
					});
				});
			}
		}

		public void Run(int id)
		{
			instance.m_Characters[id].state.SetAnimation(0, "Run", true);
			instance.m_Characters[id].transform.DOMove(instance.m_Waypoint.transform.position, 2).OnComplete(delegate
			{
				// Once a character reaches the waypoint, its sorting order drops to -2, placing it
				// behind renderers with higher orders. It then steps one unit right and idles.
				instance.m_Characters[id].gameObject.GetComponent<MeshRenderer>().sortingOrder = -2;
				instance.m_Characters[id].transform.DOLocalMoveX(instance.m_Characters[id].transform.localPosition.x + 1f, 1f).OnComplete(delegate
				{
					instance.m_Characters[id].state.SetAnimation(0, "Idle1", true);
				});
			});
		}
	}
}
