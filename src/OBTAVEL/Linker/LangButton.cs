/*
 * Subclasses Localization.LangButton, adding a LinkerWarning field; the empty menu path hides it.
 */
using UnityEngine;

namespace OBTAVEL.Linker
{
	[AddComponentMenu("")]
	public class LangButton : OBTAVEL.Localization.LangButton
	{
		public LinkerWarning lm;
	}
}
