using System;
using UnityEngine;

namespace MoreMountains.Tools
{
	/// <summary>
	/// One achievement: progress toward a target for a goal type, unlocked at the target and then
	/// claimed for its points.
	/// </summary>
	[Serializable]
	public class MMAchievement
	{
		public string AchievementID;
		public GoalTypes goalTypes;
		public int ProgressTarget;
		public int ProgressCurrent;
		public int Points;
		public bool UnlockedStatus;
		public bool claimed;

		/// <summary>
		/// Progress stops at the target, which unlocks it. It is saved at once, since a restart reloads
		/// the list from the save.
		/// </summary>
		public void AddProgress(int newProgress)
		{
			ProgressCurrent = Mathf.Min(ProgressCurrent + newProgress, ProgressTarget);
			if (ProgressCurrent >= ProgressTarget)
			{
				UnlockedStatus = true;
			}
			MMAchievementManager.SaveAchievements();
		}
	}
}
