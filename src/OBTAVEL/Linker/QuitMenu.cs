/*
 * Subclasses OBTAVEL.QuitMenu, adding a LinkerWarning field; the empty menu path hides it.
 */
using UnityEngine;

namespace OBTAVEL.Linker
{
	[AddComponentMenu("")]
	public class QuitMenu : OBTAVEL.QuitMenu
	{
		public LinkerWarning lm;
	}
}
