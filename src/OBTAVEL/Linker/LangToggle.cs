/*
 * Subclasses Localization.LangToggle, adding a LinkerWarning field; the empty menu path hides it.
 */
using UnityEngine;

namespace OBTAVEL.Linker
{
	[AddComponentMenu("")]
	public class LangToggle : OBTAVEL.Localization.LangToggle
	{
		public LinkerWarning lm;
	}
}
