/*
 * Turns the stats carried by game events into achievement progress. Awake loads the achievement
 * list and saved state through MMAchievementManager, and OnEnable and OnDisable subscribe and
 * unsubscribe for MMGameEvent. A "Save" event persists achievements. A "3Points" event passes its
 * six counters to CheckAchievements, which walks the manager's shared list and raises
 * "UpdateAchievementUI" when this pass unlocked something.
 */
using UnityEngine;
using System.Collections.Generic;

namespace MoreMountains.Tools
{
    public class MMAchievementRules : MonoBehaviour, MMEventListener<MMGameEvent>
    {
        /// <summary>
        /// Runs before OnEnable on the same object, so the list is loaded before this component
        /// starts receiving events.
        /// </summary>
        protected virtual void Awake()
        {
            MMAchievementManager.LoadAchievementList();
            MMAchievementManager.LoadSavedAchievements();
        }

        protected virtual void OnEnable()
        {
            this.MMEventStartListening<MMGameEvent>();
        }

        protected virtual void OnDisable()
        {
            this.MMEventStopListening<MMGameEvent>();
        }

        /// <summary>
        /// Event names are matched exactly, and any name other than these two is ignored.
        /// </summary>
        public virtual void OnMMEvent(MMGameEvent gameEvent)
        {
            switch (gameEvent.EventName)
            {
                case "Save":
                    MMAchievementManager.SaveAchievements();
                    break;
       
                case "3Points":
                    CheckAchievements(gameEvent.shots, gameEvent.points, gameEvent.perfects, gameEvent.money, gameEvent.longestStreak, gameEvent.longestPerfects);
                    break;
            }
        }

        /// <summary>
        /// Use this public method to check for achievements
        /// </summary>
        /// <param name="shots"></param>
        /// the total number of shots
        /// <param name="points"></param>
        /// points
        /// <param name="perfects"></param>
        /// number of perfects
        /// <param name="money"></param>
        /// amount of money
        /// <param name="longestStreak"></param>
        /// longest streak
        /// <param name="longestPerfects"></param>
        /// longest number of perfects in row
        public void CheckAchievements(
            int shots,
            int points,
            int perfects,
            int money,
            int longestStreak,
            int longestPerfects)
        {
            // Works on the manager's shared list directly rather than on a local list.
            List<MMAchievement> achievements = MMAchievementManager.AchievementsList;
            bool achievementUnlocked = false;
            for (var i = 0; i < achievements.Count; i++)
            {
                MMAchievement achievement = achievements[i];
                // Achievements that are already unlocked are skipped, so achievementUnlocked only
                // reports ones unlocked during this call.
                if (!achievement.UnlockedStatus)
                {
                    // Threshold goals add progress only when their stat reaches the target: with
                    // ProgressTarget 100, money 80 adds nothing, while money 120 calls
                    // AddProgress(120). Goal types not listed here get no progress.
                    switch (achievement.goalTypes)
                    {
                        case GoalTypes.moneyInGame:
                            if (money >= achievement.ProgressTarget)
                                achievement.AddProgress(money);
                            break;
                        
                        case GoalTypes.perfect:
                            if (perfects >= achievement.ProgressTarget)
                                achievement.AddProgress(perfects);
                            break;
                        
                        case GoalTypes.perfectInRow:
                            if (longestPerfects >= achievement.ProgressTarget)
                                achievement.AddProgress(longestPerfects);
                            break;
                        
                        case GoalTypes.points:
                            if (points >= achievement.ProgressTarget)
                                achievement.AddProgress(points);
                            break;
                        
                        case GoalTypes.pointsInRow:
                            if (longestStreak >= achievement.ProgressTarget)
                                achievement.AddProgress(longestStreak);
                            break;
                        
                        // Shots and totalPoints pass their stat to AddProgress on every call, with
                        // no threshold check.
                        case GoalTypes.shots:
                            achievement.AddProgress(shots);
                            break;
                        
                        case GoalTypes.totalPoints:
                            achievement.AddProgress(points);
                            break;
                    }

                    // UnlockedStatus is read again after AddProgress to see whether this call
                    // unlocked the achievement.
                    if (achievement.UnlockedStatus)
                        achievementUnlocked = true;
                }
            }

            // The UI refresh event fires at most once per call, however many achievements
            // unlocked.
            if (achievementUnlocked)
                MMGameEvent.Trigger("UpdateAchievementUI");
        }

    }
}
