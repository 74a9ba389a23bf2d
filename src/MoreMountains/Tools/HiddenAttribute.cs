using UnityEngine;

namespace MoreMountains.Tools
{
	/// <summary>
	/// Simple attribute that lets you hide a property from the inspector, while keeping it serialized.
	/// </summary>
	public class HiddenAttribute : PropertyAttribute
	{
	}
}
