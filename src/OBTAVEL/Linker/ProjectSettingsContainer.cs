using UnityEngine;
using OBTAVEL;

namespace OBTAVEL.Linker
{
	/// <summary>
	/// Concrete type for the settings data; every member comes from OBTAVELSettingsData.
	/// </summary>
	public class ProjectSettingsContainer : OBTAVEL.OBTAVELSettingsData
	{}
}
