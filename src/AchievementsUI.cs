/*
 * Shows every unclaimed achievement as a UI item under container, with unlocked achievements
 * listed before locked ones. Start creates one item per unclaimed achievement in that order and
 * then sets inited. Refresh runs on enable and after each claim; it walks the same two passes,
 * rewrites the existing children in place and hides any children left over. UpdateItem fills an
 * item's text and progress and wires its button, so a claim adds the reward, marks the achievement
 * claimed, shows floating text, triggers a "Save" event and refreshes the list. A
 * "UpdateAchievementUI" game event turns on the red dot.
 */
using System.Collections.Generic;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.UI;
using Lean.Localization;
using TalraTia.Tool.Vibrations;

public class AchievementsUI : MonoBehaviour, MMEventListener<MMGameEvent>
{
    public GameObject container;
    public GameObject itemPrefeb;
    public ScrollRect scrollRect;
    public GameObject redDot;
    public FloatingText reward;
    /// <summary>
    /// OnEnable can run before Start has built the items, and Refresh only reuses children that
    /// already exist, so Refresh does nothing until Start sets this.
    /// </summary>
    private bool inited = false;

    void Refresh()
    {
        if(inited)
        {
            List<MMAchievement> achievements = MMAchievementManager.AchievementsList;
            int count = 0;
            // Pass 0 matches unlocked achievements (status true) and pass 1 matches locked ones.
            // This is the same order Start uses, so the running index count lines up with the
            // children Start created.
            for (int j = 0; j < 2; j++)
            {
                bool status = j==0;
                for(int i = 0; i < achievements.Count; i++)
                {
                    MMAchievement achievement = achievements[i];
                    if (achievement.claimed ==false && achievement.UnlockedStatus == status)
                    {
                        // Items are created only in Start. Refresh reuses the child at the running
                        // index, so the list can shrink after claims but cannot grow.
                        AchievementItem ai = container.transform.GetChild(count++).GetComponent<AchievementItem>();
                        UpdateItem(ai, achievement);
                    }
                }
            }

            // Children past count belonged to achievements that have since been claimed. They are
            // hidden, not destroyed.
            for(int i = count; i < container.transform.childCount; i++)
            {
                container.transform.GetChild(i).gameObject.SetActive(false);
            }
        }
    }

    void UpdateItem(AchievementItem ai, MMAchievement achievement)
    {
        string message = "";
        // Every achievement's Points is forced to 50 before display, so the shown reward, the
        // floating text and the AddCoin amount are all 50.
        achievement.Points = 50;
        // Goal types not listed here leave message empty.
        switch (achievement.goalTypes)
        {
            case GoalTypes.moneyInGame:
                message = LeanLocalization.GetTranslationText("Make") + " " + achievement.ProgressTarget + " " + LeanLocalization.GetTranslationText("money balls in a game");
                    break;
            case GoalTypes.points:
            message = LeanLocalization.GetTranslationText("Make") + " " + achievement.ProgressTarget + " " + LeanLocalization.GetTranslationText("points in a game");
                break;
            case GoalTypes.pointsInRow:
            message = LeanLocalization.GetTranslationText("Make") + " " + achievement.ProgressTarget + " " + LeanLocalization.GetTranslationText("shots in a row");
                break;
            case GoalTypes.shots:
            message = LeanLocalization.GetTranslationText("Shoot") + " " + achievement.ProgressTarget + " " + LeanLocalization.GetTranslationText("times in total");
                break;
            case GoalTypes.totalPoints:
            message = LeanLocalization.GetTranslationText("Make") + " " + achievement.ProgressTarget + " " + LeanLocalization.GetTranslationText("shots in total");
                break;
            case GoalTypes.perfect:
            message = LeanLocalization.GetTranslationText("Make") + " " + achievement.ProgressTarget + " " + LeanLocalization.GetTranslationText("perfect ball in a game");
                break;
            case GoalTypes.perfectInRow:
            message = LeanLocalization.GetTranslationText("Make") + " " + achievement.ProgressTarget + " " + LeanLocalization.GetTranslationText("perfects in a row");
                break;
        }

        ai.SetValue(achievement.ProgressCurrent, achievement.ProgressTarget, achievement.Points, message, achievement);
        // Items are reused for different achievements across refreshes, so the old claim handler
        // must be removed first. Without this, one click would run the handlers of every
        // achievement the item ever showed.
        ai.button.onClick.RemoveAllListeners();
        ai.button.onClick.AddListener(()=>{
            Debug.Log("claim:" + achievement.AchievementID);
            // With a GameManager, the reward goes to Diamonds as a fixed 50. Otherwise it goes to
            // HoopGameManager coins as Points, which is also 50 after the assignment above.
            if(GameManager.Instance!=null)
            {
                GameManager.Instance.Diamonds+=50;
            }
            else
            {
                if(HoopGameManager.Instance!=null)
                    HoopGameManager.Instance.AddCoin(achievement.Points);
            }
            achievement.claimed = true;
            reward.SetText("+"+achievement.Points);
            reward.Play(ai.button.transform.position);
            // This runs after claimed is set, so any "Save" listener sees the claim.
            MMGameEvent.Trigger("Save");
            // Only unclaimed achievements are listed, so the claimed item drops out here.
            Refresh();
        });
    }

    void Start()
    {
        List<MMAchievement> achievements = MMAchievementManager.AchievementsList;
        for (int j = 0; j < 2; j++)
        {
            bool status = j==0;
            for(int i = 0; i < achievements.Count; i++)
            {
                MMAchievement achievement = achievements[i];
                if (achievement.claimed ==false && achievement.UnlockedStatus == status)
                {
                    GameObject go = GameObject.Instantiate(itemPrefeb);
                    go.transform.SetParent(container.transform);
                    // SetParent keeps the world transform by default, which would give the item an
                    // odd scale under a scaled canvas. The scale is reset to one.
                    go.transform.localScale = Vector3.one;
                    AchievementItem ai = go.GetComponent<AchievementItem>();
                    UpdateItem(ai, achievement);
                }
            }
        }

        inited = true;
        // A normalized vertical position of 1 is the top of the scroll view.
        scrollRect.verticalNormalizedPosition = 1;
    }

    void OnEnable()
    {
        Refresh();
    }

    void NewAchievement()
    {
        redDot.SetActive(true);
    }

    public void OnMMEvent(MMGameEvent eventType)
    {
        switch (eventType.EventName)
        {
            case "UpdateAchievementUI":
                NewAchievement();
                break;
        }
    }
}
