/*
 * Subclasses OBTAVEL.CanvasBlocker, adding a LinkerWarning field; the empty menu path hides it.
 */
using UnityEngine;

namespace OBTAVEL.Linker
{
	[AddComponentMenu("")]
	public class CanvasBlocker : OBTAVEL.CanvasBlocker
	{
		public LinkerWarning lm;
	}
}
