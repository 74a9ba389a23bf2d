using UnityEngine;
using MoreMountains.Tools;

namespace MoreMountains.Tools
{	
	/// <summary>
	/// A class meant to force display an informational message in the inspector 
	/// </summary>
	public class InformationAttribute : PropertyAttribute
	{
		/// <summary>
		/// Enum specifying the nature of the message.
		/// </summary>
		public enum InformationType 
		{
			Error, 
			Info, 
			None,
			Warning
		}

		/// <summary>
		/// The arguments are not stored, so they cannot be read back from this attribute instance.
		/// </summary>
		public InformationAttribute(string message, 
			InformationType type, 
			bool messageAfterProperty)
		{
			//nothing, we just make sure that our attribute ain't considered deprecated by Unity
		}
	}
}
