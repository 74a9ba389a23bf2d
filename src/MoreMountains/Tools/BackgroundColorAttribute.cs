using UnityEngine;

namespace MoreMountains.Tools
{
	/// <summary>
	/// Apply this attribute to a property to specify a custom default background color (RGBA hex) 
	/// for the elements in the ReorderableList drawers 
	/// </summary>
	 
	public class BackgroundColorAttribute : PropertyAttribute
	{
		public BackgroundAttributeColor Color;

		/// <summary>
		/// Yellow is used when the attribute is applied without a color argument.
		/// </summary>
		public BackgroundColorAttribute (BackgroundAttributeColor color=BackgroundAttributeColor.Yellow)
		{
			Color = color;
		}
	}
}
