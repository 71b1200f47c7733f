/*
 * Eases the camera along x toward the player's x plus a screen-based offset. The target x is never
 * left of the camera's current x, so the camera does not drift back left; y and z stay as they
 * are.
 */
using UnityEngine;
using OBTAVEL;

namespace ValnoVik
{
	internal sealed class CameraFollow : MonoBehaviour
	{


		/// <summary>
		/// Target(Player) reference
		/// </summary>
	    [SerializeField] private Transform m_PlayerTarget;
		
		/// <summary>
		/// Offset from left border
		/// </summary>
		private float m_Offset = 0;

		
		private void Awake()
		{
			// Example: if GetScreen.left is -8, the offset is 8 - 2.5 = 5.5 units.
			m_Offset = Mathf.Abs(GetScreen.left) - 2.5f;
		}


		private void FixedUpdate()
		{
			
			// The factor is deltaTime times 0.2, so each physics step closes only a small fraction
			// of the remaining gap.
			transform.position = Vector3.Lerp (transform.position, 
				new Vector3((Player.instance.transform.position.x + m_Offset < transform.position.x) ? transform.position.x : Player.instance.transform.position.x + m_Offset, transform.position.y, transform.position.z),
				Time.deltaTime * 0.2f);
		}
		
		
	}

}
