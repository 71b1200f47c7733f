/*
 * Reports clouds entering and leaving its trigger to the CloudsManager given by Init, raising or
 * lowering the sun fade count by one.
 */
using UnityEngine;


namespace ValnoVik
{
	
	[RequireComponent(typeof(Collider2D))]
	internal sealed class Sun : MonoBehaviour
	{
		private CloudsManager m_CloudManager;

		public void Init(CloudsManager cloudManager)
		{
			this.m_CloudManager = cloudManager;
		}

		private void OnTriggerEnter2D(Collider2D collision)
		{
			if( collision.CompareTag("Cloud") )
			{
				// Builds on the clamped count, so with four clouds already in, a fifth stores 5,
				// which still reads as 4.
				m_CloudManager.SetSunFade(m_CloudManager.sunHitCount + 1);
			}
		}

		private void OnTriggerExit2D(Collider2D collision)
		{
			if( collision.CompareTag("Cloud") )
			{
				m_CloudManager.SetSunFade(m_CloudManager.sunHitCount - 1);
			}
		}
	}

}
