/*
 * A hose follows the pointer while the left mouse button is held. During that time it plays a
 * looping sound and water particles and enables its trigger collider. The static isActive flag
 * lets fires check that water is actually flowing rather than only touching the collider.
 */
using OBTAVEL;
using OBTAVEL.Audio;
using UnityEngine;

namespace ValnoVik
{
	[RequireComponent(typeof(Collider2D))]
	internal sealed class FireHose : MonoBehaviour
	{
		/// <summary>
		/// This holds the last hose to wake, and isActive reads through it, so a hose must have
		/// woken before any fire asks.
		/// </summary>
		private static FireHose instance;

		[SerializeField]
		private ParticleSystem m_WaterParticle;
		[SerializeField]
		private string m_SoundName;

		private bool m_Active;
		private Behaviour m_Collider;
		private PlayingSound m_HoseSource;

		public static bool isActive { get { return instance.m_Active; } }

		private void Awake()
		{
			instance = this;
			m_Collider = GetComponent<Collider2D>();
		}

		private void OnDisable()
		{
			StopHose();
		}

		void Update()
		{
			if (Input.GetMouseButtonDown(0))
			{
				// Stopping the previous loop before starting a new one keeps repeated presses from
				// stacking hose sounds.
				StopHose();
				m_HoseSource = AudioControllerBase.Play(m_SoundName).Loop(true).Start();
				m_Active = true;
				m_WaterParticle.Play();
				m_Collider.enabled = true;
			}
			else if (Input.GetMouseButtonUp(0))
			{
				m_Active = false;
				m_WaterParticle.Stop();
				m_Collider.enabled = false;
				StopHose();
			}

			if (m_Active)
			{
				Vector3 touch = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				// The hose keeps its own depth, so only x and y track the pointer.
				transform.position = new Vector3(touch.x, touch.y, transform.position.z);
			}
		}

		private void StopHose()
		{
			if (m_HoseSource != null)
				m_HoseSource.Stop();
		}
	}
}
