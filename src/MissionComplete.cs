/*
 * Shows a level's goals before play and the result after it, depending on whether GameManager's
 * next phase is COMPLETE. On the result path, Show starts WaitAndAddProgression, which sets the
 * title and button text, advances the level on success, then reveals each goal's tick or cross and
 * fills the progression bar step by step. Continuing, whether by button, reward video or skip
 * video, goes through ContinueClickCO, which pays the coins, stops that coroutine, hides the view,
 * and either builds the next court or moves on directly. moveToNextLevel and nextLevelTriggered
 * carry the outcome from the reveal to the continue step.
 */
using System.Runtime.CompilerServices;
using DG.Tweening;
using StarkSDKSpace;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TalraTia.Tech;
using TMPro;

public class MissionComplete : View<MissionComplete>
{
    public TextMeshProUGUI _score;
    public TextMeshProUGUI _perfects;
    public TextMeshProUGUI _buttonText;
    public TextMeshProUGUI _title;
    public TextMeshProUGUI _coins;

    public GameObject _button;
    public Button _rvButton;
    public Button _skipButton;
    public Animation _coinsAnimation;
    public GameObject _rewards;
    public GameObject _closeButton;

    public GoalItem[] goalItems;

    /// <summary>
    /// Set when the level was advanced, by a completed mission or a skip video, so that continuing
    /// builds a new court first.
    /// </summary>
    private bool moveToNextLevel;
    /// <summary>
    /// Becomes true once the progression fill has finished; if it is still false when continuing,
    /// the bar is updated there instead.
    /// </summary>
    private bool nextLevelTriggered;

    void Start()
    {
        Hide();
    }
    public override void Show([CallerFilePath] string callerFilePath = "")
    {
        // Stops a reveal or continue coroutine still running from an earlier showing.
        StopAllCoroutines();
        
        //set the goals
        MissionData missionData = GameManager.Instance.missionData;
        for (int i = 0; i < goalItems.Length; i++)
        {
            GoalItem item = goalItems[i];
            // Goal items beyond the mission's goal count are hidden; with two goals and three
            // items, the third is switched off.
            if (i < missionData.goals.Length)
            {
                GoalData goal = missionData.goals[i];
                item.SetGoal(goal.type, goal.value);
                item.gameObject.SetActive(true);
            }
            else
            {
                item.gameObject.SetActive(false);
            }
        }

        _closeButton.SetActive(GameManager.Instance.NewPhase != GamePhase.COMPLETE);
        
        _rvButton.gameObject.SetActive(GameManager.Instance.NewPhase == GamePhase.COMPLETE);
        _skipButton.gameObject.SetActive(GameManager.Instance.NewPhase == GamePhase.COMPLETE);
        if (GameManager.Instance.NewPhase == GamePhase.COMPLETE)
        {
            _score.text = $"{GameManager.Instance.CurrentScore}";
            _perfects.text = $"{GameManager.Instance.levelProgressionPoints}";

            // The preview is the score times the current coin bonus, cast down to an int; a score
            // of 150 with bonus 1.5 shows 225.
            _coins.text = $"{(int)(GameManager.Instance.CurrentScore * GameManager.Instance._IncrementalDefinition.CurrentCoinBonus)}";
            StartCoroutine(WaitAndAddProgression());

            _button.SetActive(true);
            _rewards.SetActive(true);
            // These override the two lines above: a completed mission offers the video for triple
            // coins, and a failed one offers the video that skips the level.
            _rvButton.gameObject.SetActive(GameManager.Instance.MissionComplete);
            _skipButton.gameObject.SetActive(!GameManager.Instance.MissionComplete);
        }
        else
        {
            _title.SetText($"LEVEL {GameManager.Instance.CurrentLevel}");
            _score.text = "0";
            _perfects.text = "0";
            _button.SetActive(false);
            _rewards.SetActive(false);
        }

        base.Show(callerFilePath);
    }

    IEnumerator WaitAndAddProgression()
    {
        nextLevelTriggered = false;
        moveToNextLevel = false;
        if (GameManager.Instance.MissionComplete)
        {
            moveToNextLevel = true;
            _buttonText.text = Lean.Localization.LeanLocalization.GetTranslationText("NEXT LEVEL");
            _title.SetText(Lean.Localization.LeanLocalization.GetTranslationText("LEVEL COMPLETE"));

            GameManager.Instance.CurrentLevel++;
            GameManager.Instance.CurrentProgression = 0;
        }
        else
        {
            _buttonText.text = Lean.Localization.LeanLocalization.GetTranslationText("TRY AGAIN");
            _title.SetText(Lean.Localization.LeanLocalization.GetTranslationText("LEVEL FAILED"));
        }

        // With three goals, the marks appear 1.0, 1.5 and 2.0 seconds after the coroutine starts.
        yield return new WaitForSeconds(0.5f);

        for (int i = 0; i < GameManager.Instance.GoalComplete.Length; i++)
        {
            yield return new WaitForSeconds(0.5f);
            if (GameManager.Instance.GoalComplete[i])
            {
                goalItems[i]._imageTick.SetActive(true);
            }
            else
            {
                goalItems[i]._imageCross.SetActive(true);
            }
        }

        // A completed mission fills the level's required progression steps, 0.1 seconds apart; a
        // failure adds none.
        int progress = GameManager.Instance.MissionComplete ? GameManager.Instance._LevelDef.CurrentProgressionRequired : 0;

        // A requirement of 5 takes five steps, about half a second, each adding one point to the
        // bar.
        while (progress > 0)
        {         
            yield return new WaitForSeconds(0.1f);

            progress--;
            if (!nextLevelTriggered)
            {
                ProgressionBar.Instance.AddProgression(1, false, () =>
                {                  
                });
            }
        }

        if (GameManager.Instance.MissionComplete)
        {
            yield return new WaitForSeconds(0.2f);
            nextLevelTriggered = true;
        }
        
        // Only a completed mission reaches this point with the flag set, redrawing the bar for the
        // new level with its current progression.
        if (nextLevelTriggered)
        {
            ProgressionBar.Instance.UpdateProgression(GameManager.Instance.CurrentLevel,
                GameManager.Instance.CurrentProgression, GameManager.Instance._LevelDef.CurrentProgressionRequired, true);
        }
    }

    public void OnRVClicked()
    {
        AdsManager.Instance.ShowRewardVideo((check) =>
        {
            if (check)
            {
                // Pays three times the score and then continues like the normal button.
                ContinueClick(3);
            }
        });
    }

    public void OnSkipClicked()
    {
        AdsManager.Instance.ShowRewardVideo((check) =>
        {
            if (check)
            {
                // Advances the level here, since a failed mission did not; the coin payment is the
                // plain score.
                GameManager.Instance.CurrentLevel++;
                GameManager.Instance.CurrentProgression = 0;
                moveToNextLevel = true;
                ContinueClick(1);
            }
        });
    }

    IEnumerator ContinueClickCO(int times)
    {
        _coinsAnimation.gameObject.SetActive(true);
        yield return new WaitForSeconds(1);
        _coinsAnimation.gameObject.SetActive(false);
        // AddCoins applies the coin bonus, so a single payment matches the preview.
        GameManager.Instance.AddCoins(GameManager.Instance.CurrentScore * times);
        // Stops the progression coroutine if it is still running, and hides before the phase
        // change, whose main menu shows this view again with the goals.
        StopAllCoroutines();
        Hide();
        // When the reveal coroutine was cut short or never advanced the bar, the bar is redrawn
        // here; the next court is generated before NextLevelClick runs as its callback.
        if (moveToNextLevel)
        {
            if (!nextLevelTriggered)
            {
                ProgressionBar.Instance.UpdateProgression(GameManager.Instance.CurrentLevel,
                    GameManager.Instance.CurrentProgression, GameManager.Instance._LevelDef.CurrentProgressionRequired, true);
            }
            CourtManager.Instance.GenerateNextCourt(()=>GameManager.Instance.NextLevelClick());
        }
        else
        {
            GameManager.Instance.NextLevelClick();
        }
    }

    public void ContinueClick(int times = 1)
    {
        StartCoroutine(ContinueClickCO(times));
    }

    protected override void Update()
    {
        // Polled every frame, so both video buttons are clickable only while a video is ready.
        _rvButton.interactable = AdsManager.Instance.IsRewardVideoReady();
        _skipButton.interactable = AdsManager.Instance.IsRewardVideoReady();
        base.Update();
    }
}
