using UnityEngine;

namespace MoreMountains.Tools
{	
	/// <summary>
	/// This class allows you to create a flat list of AIAction classes, that will be callable from the Inspector, in each AIState
	/// </summary>
	[System.Serializable]
	public class AIActionsList : ReorderableArray<AIAction>
	{

	}
}
