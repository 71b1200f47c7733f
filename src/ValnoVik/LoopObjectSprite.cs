/*
 * Places a sprite right after its parent's last child, one full sprite width to the right minus
 * the offset, so tiles join with a slight overlap.
 */
using UnityEngine;

namespace ValnoVik
{
	[DisallowMultipleComponent]
	internal sealed class LoopObjectSprite : LoopObject
	{
		private SpriteRenderer m_SpriteRenderer;

		private void Awake()
		{
			m_SpriteRenderer = GetComponent<SpriteRenderer>();
		}

		public override Vector3 GetPosition(float offset = 0)
		{
			return new Vector3(transform.parent.GetChild(transform.parent.childCount - 1).transform.position.x + (m_SpriteRenderer.bounds.extents.x * 2f) - offset, transform.position.y, transform.position.z);
		}
	}
}
