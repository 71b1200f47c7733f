/*
 * Subclasses Localization.SlidingPanel, adding a LinkerWarning field; the empty menu path hides
 * it.
 */
using UnityEngine;

namespace OBTAVEL.Linker
{
	[AddComponentMenu("")]
	public class SlidingPanel : OBTAVEL.Localization.SlidingPanel
	{
		public LinkerWarning lm;
	}
}
