/*
 * Base respawn position for looped scenery: two units past the screen's right edge, keeping y and
 * z. The offset is ignored.
 */
using UnityEngine;

namespace ValnoVik
{
	[DisallowMultipleComponent]
	internal class LoopObject : MonoBehaviour
	{
		public virtual Vector3 GetPosition(float offset = 0f)
		{
			return new Vector3(OBTAVEL.GetScreen.right + 2f, transform.position.y, transform.position.z);
		}
	}
}
