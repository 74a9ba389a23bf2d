/*
 * Inspector attribute holding an opaque color, defaulting to pure red with alpha fixed at one.
 */
using UnityEngine;

namespace MoreMountains.Tools
{
	public class ColorAttribute : PropertyAttribute
	{
		public Color color;

		public ColorAttribute(float red = 1f, float green = 0f, float blue = 0f)
		{
			this.color = new Color( red, green, blue, 1f);
		}
	}
}
