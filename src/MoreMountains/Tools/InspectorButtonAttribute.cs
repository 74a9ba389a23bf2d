using System;
using UnityEngine;

namespace MoreMountains.Tools
{	
	/// <summary>
	/// Include this attribute on your methods to create buttons that will make them callable from the inspector
	/// </summary>
	[System.AttributeUsage(System.AttributeTargets.Method)]
	public class InspectorButtonAttribute : PropertyAttribute
	{
		public readonly string MethodName;

		/// <summary>
		/// AttributeUsage limits this to methods; the readonly name is fixed once constructed.
		/// </summary>
		public InspectorButtonAttribute (string MethodName)
		{
			this.MethodName = MethodName;
		}
	}
}
