/*
 * Groups rocks that fall and are counted together. Init resets the count and the physics flag and
 * rebinds every rock. EnableRigidbody wakes all rocks once per Init, and the count setter moves
 * the game to the next pile once the count reaches the number of rocks.
 */
using UnityEngine;

namespace ValnoVik
{
	internal sealed class ExplosionRockPile : MonoBehaviour
	{
		public int explosionsCount
		{
			get => m_ExplosionsCount;

			set
			{
				m_ExplosionsCount = value;
				// With three rocks, the third increment calls NextPile.
				if (m_ExplosionsCount >= m_ExplosionRocks.Length)
				{
					MiniGameLandslideExtinguish.NextPile();
				}
			}
		}

		[SerializeField]
		private ExplosionRock[] m_ExplosionRocks;

		private bool m_IsRigidbodyEnabled;
		private int m_ExplosionsCount;

		public void Init()
		{
			m_ExplosionsCount = 0;
			m_IsRigidbodyEnabled = false;
			for (int i = 0; i < m_ExplosionRocks.Length; i++)
			{
				m_ExplosionRocks[i].Init(this);
			}
		}

		public void EnableRigidbody()
		{
			if (!m_IsRigidbodyEnabled)
			{
				for (int i = 0; i < m_ExplosionRocks.Length; i++)
				{
					m_ExplosionRocks[i].EnableRigidbody();
				}
				m_IsRigidbodyEnabled = true;
			}
		}

		public void DisableRocks()
		{
			for (int i = 0; i < m_ExplosionRocks.Length; i++)
			{
				m_ExplosionRocks[i].gameObject.SetActive(false);
			}
		}
	}
}
