/*
 * Subclasses OBTAVEL.SettingsPanel, adding a LinkerWarning field; the empty menu path hides it.
 */
using UnityEngine;

namespace OBTAVEL.Linker
{
	[AddComponentMenu("")]
	public class SettingsPanel : OBTAVEL.SettingsPanel
	{
		public LinkerWarning lm;
	}
}
