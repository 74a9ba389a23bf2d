using UnityEngine;
using System.Collections.Generic;

namespace MoreMountains.Tools
{	
	/// <summary>
	/// This scriptable object lists all achievements for this project
	/// </summary>
	[CreateAssetMenu(fileName = "AchievementList", menuName = "MoreMountains/Achievement List")]
	public class MMAchievementList : ScriptableObject
	{
		/// the ID of the list. Saved achievements will be stored using this ID, so you can have different lists for different progressions in the same game, just make sure the IDs are unique.
		public string AchievementsListID = "AchievementsList";
		/// the list of achievements (will be loaded once per session)
		public List<MMAchievement> Achievements;

		/// <summary>
		/// Resets all achievements.
		/// </summary>
		public virtual void ResetAchievements()
		{
			Debug.LogFormat("Reset Achievements");
			// The reset goes through the manager by this list's ID. Saves kept under a different
			// list ID are addressed separately.
			MMAchievementManager.ResetAchievements(AchievementsListID); 
		}
	}
}
