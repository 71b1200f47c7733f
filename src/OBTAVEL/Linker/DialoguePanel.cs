/*
 * Subclasses OBTAVEL.DialoguePanel, adding a LinkerWarning field; the empty menu path hides it.
 */
using UnityEngine;

namespace OBTAVEL.Linker
{
	[AddComponentMenu("")]
	public class DialoguePanel : OBTAVEL.DialoguePanel
	{
		public LinkerWarning lm;
	}
}
