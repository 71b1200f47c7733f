/*
 * A fire shrinks its particles while the hose's trigger overlaps it and water is flowing. Once its
 * first particle system is small enough, it stops its particles, reports itself once to the forest
 * mini-game and plays a sound.
 */
using UnityEngine;
using OBTAVEL;
using DG.Tweening;

namespace ValnoVik
{
	[RequireComponent(typeof(Collider2D))]
	internal sealed class ExtinguishableFire : MonoBehaviour
	{
		private ParticleSystem[] m_Particles;
		private bool m_IsActive;

		private void Awake()
		{
			m_Particles = GetComponentsInChildren<ParticleSystem>();
			m_IsActive = true;
			if (!m_Particles.IsNullOrEmpty())
			{
				// The integer Range overload gives a start size of 1 to 4. Each second of overlap
				// removes about 1, so a fire needs roughly 0.5 to 3.5 seconds of spraying.
				m_Particles[0].startSize = Random.Range(1, 5);
			}
		}

		private void OnTriggerStay2D(Collider2D collision)
		{
			if (collision.CompareTag("FireHose") && m_IsActive && FireHose.isActive)
			{
				for (int i = 0; i < m_Particles.Length; i++)
				{
					if (m_Particles[i].startSize > 0)
						m_Particles[i].startSize -= Time.deltaTime;
				}
				if (m_Particles[0].startSize <= 0.5f)
				{
					StopParticles();
					// Clearing the flag keeps later overlaps from counting the same fire again.
					m_IsActive = false;
					MiniGameForestExtinguish.extinguishCount++;
					MiniGameForestExtinguish.Check();
					AudioController.PlaySound("din", StreamGroup.FX);
				}
			}
		}

		private void StopParticles()
		{
			for (int i = 0; i < m_Particles.Length; i++)
			{
				m_Particles[i].Stop();
			}
		}
	}
}
