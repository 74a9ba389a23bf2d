/*
 * Keeps the session's achievements in a static list and saves each one's progress, unlock and
 * claim state as JSON. LoadAchievementList should run before LoadSavedAchievements: it fills the
 * list from the Resources asset and sets the list ID that names the save file. The saved state is
 * then matched onto that list by achievement ID. Every AddProgress rewrites the whole file through
 * SaveAchievements.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace MoreMountains.Tools
{
	/// <summary>
	/// Holds this session's achievements, copied from the MMAchievementList asset, and saves their
	/// state as JSON under persistentDataPath, one file per list ID.
	/// </summary>
	public static class MMAchievementManager
	{
		public static List<MMAchievement> AchievementsList = new List<MMAchievement>();

		static string _listID = "AchievementsList";

		static string SavePath(string listID)
		{
			return Path.Combine(Application.persistentDataPath, "MMAchievements", listID + ".json");
		}

		/// <summary>
		/// Copies, so that progress never changes the asset.
		/// </summary>
		public static void LoadAchievementList()
		{
			MMAchievementList list = Resources.Load<MMAchievementList>("Achievements");
			_listID = list.AchievementsListID;
			// Each entry goes through JsonUtility.ToJson and back, which builds a new object with
			// the same serialized fields.
			AchievementsList = list.Achievements.Select(a => JsonUtility.FromJson<MMAchievement>(JsonUtility.ToJson(a))).ToList();
		}

		public static void LoadSavedAchievements()
		{
			string path = SavePath(_listID);
			if (!File.Exists(path))
				return;

			SerializedMMAchievementManager saved = JsonUtility.FromJson<SerializedMMAchievementManager>(File.ReadAllText(path));
			foreach (SerializedMMAchievement item in saved.Achievements)
			{
				MMAchievement achievement = AchievementsList.Find(a => a.AchievementID == item.AchievementID);
				// A saved ID that is no longer in the asset is skipped, and an asset entry absent
				// from the save keeps the asset's values.
				if (achievement != null)
				{
					achievement.UnlockedStatus = item.UnlockedStatus;
					achievement.ProgressCurrent = item.ProgressCurrent;
					achievement.claimed = item.claimed;
				}
			}
		}

		public static void SaveAchievements()
		{
			SerializedMMAchievementManager saved = new SerializedMMAchievementManager();
			saved.Achievements = AchievementsList.Select(a => new SerializedMMAchievement(a.AchievementID, a.UnlockedStatus, a.ProgressCurrent, a.claimed)).ToArray();
			string path = SavePath(_listID);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, JsonUtility.ToJson(saved));
		}

		/// <summary>
		/// Deletes the list's save and starts its achievements over.
		/// </summary>
		public static void ResetAchievements(string listID)
		{
			string path = SavePath(listID);
			if (File.Exists(path))
				File.Delete(path);
			// Another list's file is still deleted, but the loaded entries are zeroed only when
			// the ID is the current one.
			if (listID == _listID)
			{
				foreach (MMAchievement achievement in AchievementsList)
				{
					achievement.ProgressCurrent = 0;
					achievement.UnlockedStatus = false;
					achievement.claimed = false;
				}
			}
		}
	}
}
