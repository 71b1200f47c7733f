/*
 * Subclasses OBTAVEL.Alignment, adding a LinkerWarning field; the empty menu path hides it.
 */
using UnityEngine;

namespace OBTAVEL.Linker
{
	[AddComponentMenu("")]
	public class Alignment : OBTAVEL.Alignment
	{
		public LinkerWarning lm;
	}
}
