/*
 * Subclasses OBTAVEL.PausePanel, adding a LinkerWarning field; the empty menu path hides it.
 */
using UnityEngine;

namespace OBTAVEL.Linker
{
	[AddComponentMenu("")]
	public class PausePanel : OBTAVEL.PausePanel
	{
		public LinkerWarning lm;
	}
}
