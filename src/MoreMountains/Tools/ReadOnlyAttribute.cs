using UnityEngine;

namespace MoreMountains.Tools
{
    /// <summary>
    /// Attaching this attribute to a serialized property in your classes will prevent it from being modified 
    /// via the inspector, while remaining visible
    /// </summary>
    public class ReadOnlyAttribute : PropertyAttribute
	{
	}
}
