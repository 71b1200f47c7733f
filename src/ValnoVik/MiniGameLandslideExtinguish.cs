using DG.Tweening;
using OBTAVEL;
using UnityEngine;

namespace ValnoVik
{
	/// <summary>
	/// Landslide mini-game. The piles of rocks come one at a time; tapping a rock explodes it, and a
	/// cleared pile brings the next. When the last pile is cleared the congratulations show, then
	/// Office loads.
	/// </summary>
	internal sealed class MiniGameLandslideExtinguish : MonoBehaviour
	{
		private static MiniGameLandslideExtinguish instance;

		[SerializeField]
		private ExplosionRockPile[] m_Piles;

		private int m_CurrentPile;

		private void Awake()
		{
			instance = this;
			for (int i = 0; i < m_Piles.Length; i++)
			{
				m_Piles[i].gameObject.SetActive(i == 0);
			}
		}

		/// <summary>
		/// After Awake, so the rocks have found their colliders.
		/// </summary>
		private void Start()
		{
			m_Piles[0].Init();
		}

		/// <summary>
		/// Called when the current pile's last rock explodes. The cleared pile goes once the last
		/// explosion has played (1 s, as DisableRock).
		/// </summary>
		public static void NextPile()
		{
			ExplosionRockPile cleared = instance.m_Piles[instance.m_CurrentPile];
			instance.m_CurrentPile++;

			DOVirtual.DelayedCall(1f, () =>
			{
				cleared.DisableRocks();

				if (instance.m_CurrentPile < instance.m_Piles.Length)
				{
					instance.m_Piles[instance.m_CurrentPile].gameObject.SetActive(true);
					instance.m_Piles[instance.m_CurrentPile].Init();
				}
				else
				{
					Congratulations.Show(() =>
					{
						AudioController.PlaySound(Utils.GetRandomElement(new string[] { "p-20", "p-21", "p-22", "p-23" }), StreamGroup.VOICE);
						DOVirtual.DelayedCall(2f, () =>
						{
							AudioControllerBase.Release(true);
							SceneLoader.SwitchToScene(Scenes.Office);
						});
					});
				}
			});
		}

		/// <summary>
		/// Hides an exploded rock once its explosion has played.
		/// </summary>
		public static void DisableRock(Collider2D rock)
		{
			rock.gameObject.SetActive(false);
		}
	}
}
