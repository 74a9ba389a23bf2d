using System;
using UnityEngine;

namespace MoreMountains.Tools
{
	/// <summary>
	/// This class is used internally to save and load achievements (you don't have to interact with it)
	/// </summary>
	[Serializable]
	public class SerializedMMAchievement
	{
		/// <summary>
		/// Public fields are what Unity's serializer stores, so renaming any of them changes the
		/// saved data layout.
		/// </summary>
		public string AchievementID;
		public bool UnlockedStatus;
		public int ProgressCurrent;
		public bool claimed;

		/// <summary>
		/// Constructor
		/// </summary>
		public SerializedMMAchievement(string achievementID, bool unlockedStatus, int progressCurrent, bool claimed)
		{
			AchievementID = achievementID;
			UnlockedStatus = unlockedStatus;
			ProgressCurrent = progressCurrent;
			this.claimed = claimed;
		}
	}

	/// <summary>
	/// This class is used internally to save and load achievements, you don't have to interact with it.
	/// </summary>
	[Serializable]
	public class SerializedMMAchievementManager
	{
		/// <summary>
		/// The array is wrapped in a class so the whole set is saved and loaded as one serializable
		/// object.
		/// </summary>
		public SerializedMMAchievement[] Achievements;
	}
}
