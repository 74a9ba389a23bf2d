/*
 * Plays the incremental scene through the Game helper. A round is started from the main menu,
 * lasts 20 shots and ends in the COMPLETE phase, after which the mission screen offers continue, a
 * reward video or a skip. Coins, level, high score, offline time and upgrade levels are seeded and
 * read through BinaryPrefs with Constants keys, while career figures and sound use PlayerPrefs.
 * Tests that seed values therefore make the data folder first and then start with keepData. The
 * lines written to Console.Error show when an ad plays.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The incremental game (scene 2), played from the start.</summary>
public class IncrementalTests
{
    const string Group = "NewProgression";
    static GameManager Manager => GameManager.Instance;

    /// <summary>A start with this many coins stored.</summary>
    static void Start(int coins)
    {
        // NewData must come before the write, so the coins land in the folder the start reads;
        // keepData stops Start from making another, empty folder.
        Game.NewData();
        BinaryPrefs.SetInt(Constants.Coins, coins);
        Game.Start(Group, keepData: true);
    }

    /// <summary>Plays a whole round and waits until its results are counted.</summary>
    static void Round(float hold = 0.35f)
    {
        // A round is 20 shots, each a hold and then 1 s for the ball. COMPLETE must follow within
        // WaitFor's default 10 s, and the further 2.5 s lets the results show before a test reads
        // them.
        Game.Click("StartButton");
        for (int i = 0; i < 20; i++)
        {
            Game.Hold(hold);
            Game.Wait(1);
        }
        Assert.True(Game.WaitFor(() => Manager.CurrentPhase == GamePhase.COMPLETE));
        Game.Wait(2.5f);
    }

    /// <summary>
    /// The default of -1 tells a missing key apart from a stored 0.
    /// </summary>
    static int StoredCoins => BinaryPrefs.GetInt(Constants.Coins, -1);

    [Fact]
    public void The_main_menu_shows_best_level_goals_and_shop_and_starts_a_round()
    {
        // A new player on this group sees level 1's first goal, a best of 0, no coins and accuracy
        // at level 0, with the menu, mission and shop shown together; pressing Start hides all
        // three.
        Game.Start("IncrementalSystem");
        Assert.True(Game.Shown("MainMenu") && Game.Shown("Mission") && Game.Shown("Shop"));
        Assert.Equal("0", Game.Text("HighScore"));
        Assert.Equal("LEVEL 1", Game.Text("MissionTitle"));
        Assert.Equal("Score 15 points", Game.Text("Goal1Text"));
        Assert.Equal("lv 0", Game.Text("AccuracyLevel"));
        Assert.Equal("0", Game.Text("Coins"));
        Game.Click("StartButton");
        Assert.True(Game.Shown("ScoreScreen"));
        Assert.False(Game.Shown("MainMenu") || Game.Shown("Shop") || Game.Shown("Mission"));
    }

    [Fact]
    public void A_round_scores_perfects_and_combos_and_ends_after_20_shots()
    {
        Game.Start(Group);
        Game.Click("StartButton");
        Game.Hold(0.35f);
        // A perfect shows "Perfect +2" and starts the reinforcement animation.
        Assert.True(Game.WaitFor(() => Game.Text("Score") == "2"));
        Assert.Equal("Perfect +2", Game.Text("Combo"));
        Assert.True(Game.WaitFor(() => ReinforcementController.Instance._animationParent.activeSelf));
        Game.Wait(1);
        Game.Hold(0.35f);
        Game.Wait(1.5f);
        Game.Hold(0.35f);
        // Worked score: 2 for the first perfect, 2 for the second and 3 for the third at combo x3,
        // so 2 + 2 + 3 = 7.
        Assert.True(Game.WaitFor(() => Game.Text("Score") == "7"));
        Assert.Equal("Combo X3 +3", Game.Text("Combo"));
        // 3 + 17 = 20 shots. The phase stays GAME before each one, and COMPLETE follows within 4 s
        // of the last.
        for (int i = 0; i < 17; i++)
        {
            Assert.Equal(GamePhase.GAME, Manager.CurrentPhase);
            Game.Hold(0.35f);
            Game.Wait(1);
        }
        Assert.True(Game.WaitFor(() => Manager.CurrentPhase == GamePhase.COMPLETE, 4));
        Assert.Equal(0, Host.Errors);
    }

    [Fact]
    public void A_met_mission_ticks_levels_up_and_continue_pays_the_score()
    {
        // With 0.35 s holds the level 1 goal is met and the level moves to 2. Continue then pays
        // the round's score onto the 1000 stored coins, counted after 1 s.
        Start(1000);
        Round();
        Assert.Equal("LEVEL COMPLETE", Game.Text("MissionTitle"));
        Assert.Equal("met", Game.Text("Goal1Tick"));
        Assert.Equal("2", Game.Text("CurrentLevel"));
        Assert.Equal(2, Manager.CurrentLevel);
        int score = Manager.CurrentScore;
        Game.Click("ContinueButton");
        Game.Wait(1);
        Assert.Equal(1000 + score, StoredCoins);
    }

    [Fact]
    public void The_reward_video_pays_three_times_the_score()
    {
        // Starting from 0 coins makes the stored total exactly 3 × the round's score after the 1.1
        // s video.
        Start(0);
        Round();
        int score = Manager.CurrentScore;
        Game.Click("RvButton");
        Game.Wait(1.1f);
        Assert.Equal(3 * score, StoredCoins);
    }

    [Fact]
    public void A_failed_level_crosses_its_goal_and_a_reward_video_skips_it()
    {
        Game.Start(Group);
        // Holds of 0.1 s fail the goal, so the level stays 1, and Continue goes back to a menu
        // that still shows the goal.
        Round(0.1f);
        Assert.Equal("LEVEL FAILED", Game.Text("MissionTitle"));
        Assert.Equal("missed", Game.Text("Goal1Cross"));
        Assert.Equal(1, Manager.CurrentLevel);
        Game.Click("ContinueButton");
        Game.Wait(1.5f);
        Assert.Contains("Goal1Text", Game.Screen);
        Round(0.1f);
        // After another failed round, SkipButton moves the level to 2 without the goal being met.
        Game.Click("SkipButton");
        Assert.Equal(2, Manager.CurrentLevel);
    }

    [Fact]
    public void An_interstitial_shows_after_every_second_round()
    {
        Game.Start(Group);
        // Console.Error is captured inline, and the finally restores it even when an assertion
        // fails. No video ad is logged after the first round; one is logged after the second.
        var log = new StringWriter();
        var error = Console.Error;
        Console.SetError(log);
        try
        {
            Round(0.1f);
            Assert.DoesNotContain("Ad shown: video", log.ToString());
            Game.Click("ContinueButton");
            Game.Wait(1.1f);
            Round(0.1f);
        }
        finally { Console.SetError(error); }
        Assert.Contains("Ad shown: video", log.ToString());
    }

    [Fact]
    public void A_new_level_slides_the_next_court_in_and_drops_the_hoop()
    {
        Game.Start(Group);
        Round();
        var courts = CourtManager.Instance;
        var next = courts._nextCourtParent.transform;
        var hoop = courts._hoop.transform;
        var follow = CameraController.Instance.CMFollowPlayer;
        // After Continue, the transition runs in order: the hoop drops below y = -0.99 with the
        // follow camera off, the next court slides to x ≈ 0, the hoop rises to 3.05, the phase
        // returns to MAIN_MENU, and the follow camera comes back within 6 s.
        Game.Click("ContinueButton");
        Assert.True(Game.WaitFor(() => hoop.position.y < -0.99f, 3));
        Assert.False(follow.enabled);
        Assert.True(Game.WaitFor(() => Mathf.Abs(next.position.x) < 0.01f, 2));
        Assert.True(Game.WaitFor(() => Mathf.Abs(hoop.position.y - 3.05f) < 0.01f, 2));
        Assert.True(Game.WaitFor(() => Manager.CurrentPhase == GamePhase.MAIN_MENU, 1));
        Assert.True(Game.WaitFor(() => follow.enabled, 6));
    }

    [Fact]
    public void Buying_an_upgrade_costs_its_price_and_compounds_and_an_ad_item_is_free()
    {
        Start(1000);
        var items = IncrementalUI.Instance.incrementalItems;
        var paid = items.First(i => !i.IsRv);
        // The first paid item costs 50, taking 1000 to 950 both in memory and in storage, and its
        // next price shows as 55.
        Game.Click(paid.name);
        Assert.Equal(950, Manager.Coins);
        Assert.Equal(950, StoredCoins);
        Assert.Equal("55", Game.Text(paid.name.Replace("Button", "Cost")));
        var free = items.First(i => i.IsRv);
        var level = Game.Text(free.name.Replace("Button", "Level"));
        // The first ad item leaves coins at 950 and changes its level text within 0.1 s.
        Game.Click(free.name);
        Game.Wait(0.1f);
        Assert.Equal(950, StoredCoins);
        Assert.NotEqual(level, Game.Text(free.name.Replace("Button", "Level")));
    }

    [Fact]
    public void Time_away_offers_offline_earnings_paid_four_times_after_a_video()
    {
        Game.NewData();
        BinaryPrefs.SetInt(Constants.Coins, 0);
        // The offline time is stored as a FileTime string two hours back. The start then offers
        // 100 coins, and the video pays four times that, 400, onto 0 coins before the panel
        // closes.
        BinaryPrefs.SetString(Constants.OfflineTime, DateTime.Now.AddHours(-2).ToFileTime().ToString());
        Game.Start(Group, keepData: true);
        Assert.True(Game.Shown("OfflineEarnings"));
        Assert.Equal("100", Game.Text("OfflineCoins"));
        Game.Click("OfflineRvButton");
        Game.Wait(1.1f);
        Assert.Equal(400, StoredCoins);
        Assert.False(Game.Shown("OfflineEarnings"));
    }

    [Fact]
    public void Progress_is_kept_across_starts()
    {
        Start(1000);
        Round();
        Game.Click("ContinueButton");
        // The 5 s wait covers the move to the next level before the upgrade is bought.
        Game.Wait(5);
        Game.Click(IncrementalUI.Instance.incrementalItems.First(i => !i.IsRv).name);
        var offline = BinaryPrefs.GetString(Constants.OfflineTime, "");
        var shown = Game.Screen;
        Game.Restart(Group);
        Assert.Equal("LEVEL 2", Game.Text("MissionTitle"));
        // Each listed text after the restart must match its line in the screen recorded before the
        // restart, in Game.Screen's "name: value" form.
        foreach (var name in new[] { "HighScore", "Coins", "AccuracyLevel", "CoinsLevel", "OfflineLevel" })
            Assert.Contains($"{name}: {Game.Text(name)}\n", shown);
        // The restart itself leaves the stored offline time unchanged.
        Assert.Equal(offline, BinaryPrefs.GetString(Constants.OfflineTime, ""));
    }

    [Fact]
    public void The_settings_screen_shows_career_figures_and_switches_sound_and_the_objective_shows_in_a_round()
    {
        Game.Start(Group);
        Game.Click("SettingsButton");
        // A new player has no career yet.
        Assert.Equal("0/0", Game.Text("SettingsShots"));
        Assert.Equal("0.00%", Game.Text("SettingsPercentage"));
        Game.NewData();
        // Career figures go in PlayerPrefs and the best goes in BinaryPrefs; 30 points from 40
        // shots shows as 30 / 40 = 75.00%.
        PlayerPrefs.SetInt("careerPoints", 30);
        PlayerPrefs.SetInt("careerShoots", 40);
        BinaryPrefs.SetInt(Constants.HighScore, 77);
        Game.Start(Group, keepData: true);
        // The settings panel is a CanvasGroup: closed, it has alpha 0 and takes no input; open, it
        // has alpha 1, is interactable and blocks raycasts.
        var settings = SettingUI.Instance.GetComponent<CanvasGroup>();
        Assert.Equal(0, settings.alpha);
        Game.Click("SettingsButton");
        Assert.Equal(1, settings.alpha);
        Assert.True(settings.interactable && settings.blocksRaycasts);
        Assert.Equal("77", Game.Text("SettingsHighScore"));
        Assert.Equal("30/40", Game.Text("SettingsShots"));
        Assert.Equal("75.00%", Game.Text("SettingsPercentage"));
        // Sound off stores 0 under "SoundActive" and removes the tick from the screen.
        Game.Click("SoundButton");
        Assert.Equal(0, PlayerPrefs.GetInt("SoundActive", 1));
        Assert.DoesNotContain("SoundTick", Game.Screen);
        Game.Click("CloseSettings");
        Assert.False(settings.alpha > 0 || settings.interactable || settings.blocksRaycasts);
        Game.Click("CloseButton");
        Game.Click("StartButton");
        // During a round, the objective button shows the mission together with a close button.
        Game.Click("ObjectiveButton");
        Assert.True(Game.Shown("Mission"));
        Assert.Contains("CloseButton", Game.Screen);
        Game.Click("CloseButton");
        // One round adds its 20 shots: 40 + 20 = 60 career shots.
        Round();
        Assert.Equal(60, PlayerPrefs.GetInt("careerShoots"));
    }

    [Fact]
    public void A_round_start_puts_the_follow_cameras_back()
    {
        Game.Start(Group);
        var camera = CameraController.Instance.CMFollowBall.transform;
        var pose = camera.localPosition;
        // The follow-ball camera is moved off its pose, and starting a round puts it back exactly.
        camera.localPosition = new Vector3(5, 5, 5);
        Game.Click("StartButton");
        Assert.Equal(pose, camera.localPosition);
    }

    [Fact]
    public void The_accuracy_upgrade_widens_the_power_bar()
    {
        Game.NewData();
        // Accuracy level 50 gives a = 1.5. The bar at t = 0.3 s against the 0.35 s apex then reads
        // 1 - 1.5 × 0.05 / 0.35 ≈ 0.786, against about 0.857 with a = 1.
        BinaryPrefs.SetInt(Constants.AccuracyLevel, 50);
        Game.Start(Group, keepData: true);
        Game.Click("StartButton");
        Assert.Equal(1.5f, SliderUpdater.Instance.a, 3);
        Assert.Equal(1 - 1.5f * 0.05f / 0.35f, SliderUpdater.Instance.UpdateSlider(0.3f, 0.35f), 3);
    }

    [Fact]
    public void Perfects_in_a_row_count_from_the_first_after_another_shot()
    {
        Game.NewData();
        BinaryPrefs.SetInt(Constants.CurrentLevel, 4);
        Game.Start(Group, keepData: true);
        // Level 4 asks for 2 perfects in a row: a plain basket, then two perfects.
        Assert.Equal("Make 2 perfects in a row", Game.Text("Goal2Text"));
        Game.Click("StartButton");
        foreach (var hold in new[] { 0.33f, 0.35f, 0.35f })
        {
            Game.Hold(hold);
            Game.Wait(1.5f);
        }
        // Seventeen short holds finish the 20-shot round.
        for (int i = 0; i < 17; i++)
        {
            Game.Hold(0.1f);
            Game.Wait(1);
        }
        // goalItems[1] is the second goal, whose tick or cross appears within 8 s.
        var goal = MissionComplete.Instance.goalItems[1];
        Assert.True(Game.WaitFor(() => goal._imageTick.activeSelf || goal._imageCross.activeSelf, 8));
        Assert.True(goal._imageTick.activeSelf);
    }

    [Fact]
    public void Too_slow_shows_its_hint()
    {
        Game.Start(Group);
        Game.Click("StartButton");
        // The 0.1 s wait lets the round begin before the press, and a 0.8 s hold then shows "Too
        // Slow", as in the classic scene.
        Game.Wait(0.1f);
        Game.Hold(0.8f);
        Assert.Equal("Too Slow", Game.Text("Hint"));
    }
}
