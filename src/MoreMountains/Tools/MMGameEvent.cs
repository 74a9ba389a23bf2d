namespace MoreMountains.Tools
{
	/// <summary>
	/// A named game event; the round-end event "3Points" also carries the round's figures for
	/// MMAchievementRules.
	/// </summary>
	public struct MMGameEvent
	{
		public string EventName;
		public int shots;
		public int points;
		public int perfects;
		public int money;
		public int longestStreak;
		public int longestPerfects;

		public static void Trigger(string newName)
		{
			MMEventManager.TriggerEvent(new MMGameEvent { EventName = newName });
		}

		public static void Trigger(int shots, int points, int perfects, int money, int longestStreak, int longestPerfects)
		{
			MMEventManager.TriggerEvent(new MMGameEvent
			{
				EventName = "3Points",
				shots = shots,
				points = points,
				perfects = perfects,
				money = money,
				longestStreak = longestStreak,
				longestPerfects = longestPerfects
			});
		}
	}
}
