/*
 * A trigger that recycles scrolling pieces. A LoopObject entering it moves to its GetPosition and
 * becomes the last sibling, so the next piece chains after it. A Cell entering it is disabled and
 * a random cell is enabled. The cache blocks repeated moves until the collider exits.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ValnoVik
{
	[DisallowMultipleComponent]
	internal sealed class Looper : MonoBehaviour
	{
		[SerializeField]
		private float m_Offset = 0.1f;

		private List<Collider2D> m_CachedColliders = new List<Collider2D>();

		private void OnTriggerEnter2D(Collider2D other)
		{
			if (other.CompareTag("LoopObject"))
			{
				if (!m_CachedColliders.Contains(other))
				{
					LoopObject loop = other.GetComponent<LoopObject>();
					other.transform.position = loop.GetPosition(m_Offset);
					other.transform.SetAsLastSibling();
					m_CachedColliders.Add(other);
				}
			}
			else if (other.CompareTag("Cell"))
			{
				CellManager.DisableCell(other.GetComponent<Cell>());
				CellManager.EnableRandomCell();
			}
		}

		private void OnTriggerExit2D(Collider2D other)
		{
			if (m_CachedColliders.Contains(other))
			{
				m_CachedColliders.Remove(other);
			}
		}
	}
}
