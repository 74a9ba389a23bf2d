using UnityEngine;

namespace MoreMountains.Tools
{
	/// <summary>
	/// This class allows you to create a flat list of AITransition classes, that will be callable from the Inspector, in each AIState
	/// </summary>
	[System.Serializable]
	public class AITransitionsList : ReorderableArray<AITransition>
	{
	}

	/// <summary>
	/// Holds a decision and two target state names stored as plain strings, one per outcome.
	/// </summary>
	[System.Serializable]
	public class AITransition
	{
		public AIDecision Decision;
		public string     TrueState;
		public string     FalseState;
	}
}
