using UnityEngine;
using OBTAVEL;


namespace ValnoVik
{
	[RequireComponent(typeof (Collider2D))]
	internal class ColliderDamage : MonoBehaviour
	{


		/// <summary>
		/// The player reference is static and shared by every damage collider. So one collider's
		/// exit clears it for all of them.
		/// </summary>
		private static Player m_PlayerInside = null;

		
		private float m_Timer = 0;
		[SerializeField] private float m_Cooldown = 2.0f;

		
		protected virtual void OnPlayerEnter (Player player)
		{
			// The first contact does damage at once. Repeat damage then waits for the cooldown
			// while the player stays.
			m_PlayerInside = player;
			m_PlayerInside.TakeDamage ();
		}

		protected virtual void OnPlayerStay ()
		{

			// The timer keeps running across contacts and is not reset on exit, so the next hit
			// after re-entry may come sooner than the full cooldown.
			m_Timer += Time.deltaTime;
			if (m_Timer >= m_Cooldown) 
			{
				m_Timer = 0;
				m_PlayerInside.TakeDamage ();
			}
		}

		protected virtual void OnPlayerExit ()
		{
			m_PlayerInside = null;
		}
		
		
		/// <summary>
		/// OnTriggerEnter is called when the Collider2D other enters the trigger (2D physics only).
		/// </summary>
		/// <param name="other">The other Collider2D involved in this collision (2D physics only).</param>
		private void OnTriggerEnter2D (Collider2D other)
		{

			if (other.CompareTag ("Player")) 
			{
				OnPlayerEnter (other.GetComponent<Player> ());
			}


		}

		/// <summary>
		/// OnTriggerStay is called once per frame for every Collider2D other that is touching the trigger (2D physics only).
		/// </summary>
		/// <param name="other">The other Collider2D involved in this collision (2D physics only).</param>
		private void OnTriggerStay2D (Collider2D other)
		{
			// Only the player's stay ticks damage, and only while a player reference is held.
			if (other.CompareTag ("Player") && m_PlayerInside != null)
			{
				OnPlayerStay ();
			}

		}

		/// <summary>
		/// OnTriggerExit is called when the Collider2D other has stopped touching the trigger (2D physics only).
		/// </summary>
		/// <param name="other">The other Collider2D involved in this collision (2D physics only).</param>
		private void OnTriggerExit2D (Collider2D other)
		{
			// Another collider's exit may have cleared the shared reference already; lava still
			// counts this exit.
			if (other.CompareTag ("Player")) 
			{
				OnPlayerExit ();
			}
		}

	}

}
