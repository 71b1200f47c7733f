/*
 * Empty marker PropertyAttribute that carries no data of its own.
 */
using OBTAVEL;
using UnityEngine;

namespace ValnoVik
{
	public sealed class EnumFlagsAttribute : PropertyAttribute
	{

	}
}
