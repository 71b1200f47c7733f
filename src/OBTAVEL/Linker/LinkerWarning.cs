using System;

namespace OBTAVEL.Linker
{
	/// <summary>
	/// The type of the Linker subclasses' lm field. It holds nothing: the field only marks these
	/// subclasses as the ones kept for the scenes (not for use in code).
	/// </summary>
	[Serializable]
	public class LinkerWarning
	{
	}
}
