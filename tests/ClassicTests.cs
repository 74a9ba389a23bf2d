/*
 * Plays the classic basketball scene end to end through the Game helper, which boots a group on a
 * fresh data folder and then drives the mouse, simulated time and clicks before the test reads
 * texts, prefs and the singletons. Each test begins with Game.Start, or with Game.NewData, some
 * prefs and then Start with keepData, because the singletons and prefs belong to that start. Tests
 * run one at a time, since they share this static state and Console.Error. Shots are made by
 * holding the mouse for a set time and waiting for the ball to land, and Log captures what the
 * host writes to standard error, such as the banner and haptic lines.
 */
using System;
using System.IO;
using System.Linq;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The classic game (scene 1), played from the start.</summary>
public class ClassicTests
{
    /// <summary>
    /// This is a property, not a field, so each read gets the manager of the current start; the
    /// check at the end of the reward test depends on this to see a new match's manager replace the
    /// old one.
    /// </summary>
    static HoopGameManager Manager => HoopGameManager.Instance;

    /// <summary>
    /// Each pass is one shot: the hold is the press time, and the 1.5 s wait lets the ball land and
    /// the next one come out before the next press. The default 0.35 s is the hold that reads
    /// "Perfect" in the first scoring test.
    /// </summary>
    static void Shots(int count, float hold = 0.35f)
    {
        for (int i = 0; i < count; i++)
        {
            Game.Hold(hold);
            Game.Wait(1.5f);
        }
    }

    /// <summary>Pressed so that the ball crosses the moving ring's path as the ring gets there.</summary>
    static void ShootThroughRing()
    {
        var ring = BonusController.Instance.transform;
        Game.WaitFor(() => ring.position.z > -1.85f);
        Game.Hold(0.35f);
    }

    /// <summary>
    /// Only active children of the object named "Container" are listed, in sibling order, so a test
    /// can check that claimable rows come first and that a claimed row drops out after a restart.
    /// </summary>
    static AchievementItem[] Rows() =>
        Game.Go("Container").transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.GetComponent<AchievementItem>()).ToArray();

    /// <summary>
    /// Console.Error is swapped for a StringWriter while play runs; the finally puts the old writer
    /// back even when an assertion inside play fails, so later tests still write to the real
    /// stream.
    /// </summary>
    static string Log(Action play)
    {
        var log = new StringWriter();
        var error = Console.Error;
        Console.SetError(log);
        try { play(); }
        finally { Console.SetError(error); }
        return log.ToString();
    }

    [Fact]
    public void The_loader_opens_the_groups_scene_else_the_classic_one()
    {
        Game.Start("NewMissions");
        Assert.Equal("Incremental", SceneManager.GetActiveScene().name);
        // The banner shows once its placement is ready.
        Assert.Contains("Banner shown: banner", Log(() => Game.Start("AiMode1")));
        Assert.Equal("Classic", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void A_held_shot_flies_scores_with_sounds_and_the_rack_refills()
    {
        // A null group boots the plain classic game.
        Game.Start(null);
        var sound = Manager.GetComponent<AudioSource>();
        // One basket drives the sounds in order: the manager's AudioSource plays "net", the Net
        // object's own source plays, and then the manager's source plays "bounce".
        Game.Hold(0.35f);
        Assert.Equal("Perfect", Game.Text("Hint"));
        Assert.True(Game.WaitFor(() => Game.Text("Score") == "1" && sound.isPlaying && sound.clip.name == "net"));
        Assert.True(Game.WaitFor(() => Game.Find<AudioSource>("Net").isPlaying));
        Assert.True(Game.WaitFor(() => sound.isPlaying && sound.clip.name == "bounce"));
        Shots(4);
        // The fifth ball of a rack is a money ball worth 2; then the next five are put out.
        Assert.Equal("6", Game.Text("Score"));
        // Balls are named by their index 0 to 24 (see the rack test), so the ball in hand is now
        // "5", the first of the second rack.
        Assert.Equal("5", PlayerController.Instance.ball.name);
        // The host recorded no error during the whole play.
        Assert.Equal(0, Host.Errors);
    }

    [Fact]
    public void The_hint_follows_the_hold_and_a_miss_counts_when_it_lands()
    {
        Game.Start(null);
        // The hint depends only on how long the press lasts: 0.45 s reads "Slow", 0.25 s "Fast"
        // and 0.8 s "Too Slow", against 0.35 s for "Perfect".
        Game.Hold(0.45f);
        Assert.Equal("Slow", Game.Text("Hint"));
        Game.Wait(2);
        Game.Hold(0.25f);
        Assert.Equal("Fast", Game.Text("Hint"));
        Game.Wait(2);
        Game.Hold(0.8f);
        Assert.Equal("Too Slow", Game.Text("Hint"));
        Game.Wait(2);
        Assert.Equal(2, PlayerController.Instance.shots);
        Assert.Equal(2, Manager.GetShoots());
        Assert.Equal(0, Manager.GetScore());
    }

    [Fact]
    public void The_power_bar_fills_to_the_apex_and_gives_the_shots_accuracy()
    {
        Game.Start(null);
        var bar = SliderUpdater.Instance.slider;
        // The mouse is held directly instead of through Game.Hold, so the bar can be read
        // mid-press.
        Input.SetMouseButton(true);
        Game.Wait(0.3f);
        // The fill is 1 - (0.35 - t) / 0.35 for a hold of t before the 0.35 s apex; with t = 17/60
        // s this is 1 - 0.0667 / 0.35 ≈ 0.810, checked to 3 decimals.
        Assert.Equal(1 - (0.35f - 17 / 60f) / 0.35f, bar.value, 3);
        Game.Wait(0.05f);
        // Releasing at about 0.35 s, then one step, hides the bar and counts a perfect.
        Input.SetMouseButton(false);
        Host.Step();
        Assert.False(bar.gameObject.activeSelf);
        Assert.Equal(1, Manager.GetPerfects());
    }

    [Fact]
    public void After_25_shots_the_round_ends_saves_and_restarts()
    {
        Game.Start(null);
        // Worked totals: 25 baskets, 9 of them money balls worth 2, give 16 + 18 = 34 points, and
        // 25 of 25 gives 100.00%. A fresh data folder holds no best, so 34 is saved under
        // "highScore" and shown as a new best.
        Shots(25);
        // The extra 3 s lets the last ball land and the end screen fill in.
        Game.Wait(3);
        Assert.True(Game.Shown("EndUI"));
        Assert.Equal("Score: 34", Game.Text("EndScore"));
        Assert.Equal("25/25", Game.Text("EndShots"));
        Assert.Equal("9", Game.Text("EndMoney"));
        Assert.Equal("25", Game.Text("EndPerfects"));
        Assert.Equal("25", Game.Text("EndStreak"));
        Assert.Equal("25/25", Game.Text("EndCareer"));
        Assert.Equal("100.00%", Game.Text("EndPercent"));
        Assert.Equal("34", Game.Text("EndBest"));
        Assert.Equal("New best!", Game.Text("NewBest"));
        Assert.Equal(34, PlayerPrefs.GetInt("highScore"));
        // Restart returns to the main menu, which reads the saved best.
        Game.Click("RestartButton");
        Assert.True(Game.Shown("MainMenu"));
        Assert.Equal("HighScore: 34", Game.Text("HighScore"));
    }

    [Fact]
    public void SimplifiedUI_ends_on_the_simplified_screen()
    {
        Game.Start("SimplifiedUI");
        // This group changes which object the manager uses as its end screen.
        Assert.Equal("SimplifiedEndUI", Manager.endUI.name);
    }

    [Fact]
    public void AiMode1_plays_five_shots_each_side_by_side_and_a_win_opens_the_ranks()
    {
        // Game.Start seeds UnityEngine.Random with this value before boot, so its draws repeat
        // from run to run.
        Game.Start("AiMode1", seed: 1);
        // The floating object's starting position is kept to show that it moved during the match.
        var floating = Game.Find<FloatingObject>("FloatingObject").transform;
        var start = floating.position;
        Assert.Equal("0 : 0", Game.Text("Score"));
        // The computer jumps to shoot.
        Assert.True(Game.WaitFor(() => Manager.opponent.transform.position.y > 0.5f));
        Shots(5);
        // The 30 s limit, in place of the default 10 s, leaves time for both sides' shots before
        // the Rank screen appears.
        Assert.True(Game.WaitFor(() => Game.Shown("Rank"), 30));
        Assert.Equal("6 : 4", Game.Text("Score"));
        Assert.NotEqual(start, floating.position);
        // Five shots were taken, and five count.
        Assert.Equal(5, PlayerPrefs.GetInt("careerShoots"));
        Assert.Equal(5, MMAchievementManager.AchievementsList.Single(a => a.goalTypes == GoalTypes.shots).ProgressCurrent);
    }

    [Fact]
    public void A_lost_match_opens_the_lose_screen()
    {
        Game.Start("AiMode1");
        // Holds of 0.1 s are used here so that the player loses.
        Shots(5, 0.1f);
        Assert.True(Game.WaitFor(() => Game.Shown("Lose"), 30));
    }

    [Fact]
    public void AiMode2_the_computer_defends_then_the_sides_swap()
    {
        Game.Start("AiMode2", seed: 3);
        var player = Manager.player;
        var opponent = Manager.opponent;
        Assert.True(Game.WaitFor(() => opponent.transform.position.y > 0.5f));
        Shots(5);
        // After the player's five shots, the defend camera turns on and the roles swap.
        Assert.True(Game.WaitFor(() => Manager.cameraDefend.gameObject.activeSelf));
        Assert.True(player.isDefender);
        Assert.False(opponent.isDefender);
        // As defender, a 0.2 s press lifts the player above y = 1 and sets the Animator's "defend"
        // flag.
        Game.Hold(0.2f);
        Assert.True(player.transform.position.y > 1);
        Assert.True(player.GetComponent<Animator>().GetBool("defend"));
        Assert.True(Game.WaitFor(() => Game.Shown("Rank"), 40));
    }

    [Fact]
    public void Claiming_the_reward_levels_up_pays_ranks_and_starts_the_next_match()
    {
        // The data folder is made first and the prefs are written into it, then Start keeps it, so
        // the match begins with 80 exp.
        Game.NewData();
        PlayerPrefs.SetInt("exp", 80);
        Game.Start("AiMode1", seed: 1, keepData: true);
        Shots(5);
        Assert.True(Game.WaitFor(() => Game.Shown("Rank"), 30));
        // Starting from 80 exp, claiming raises the level to 2 and leaves exp at 0. It also pays
        // 20 coins and 20 rank points to a player who had none.
        Game.Click("ClaimRewardButton");
        Assert.Equal(2, PlayerPrefs.GetInt("level"));
        Assert.Equal(0, PlayerPrefs.GetInt("exp"));
        Assert.Equal(20, PlayerPrefs.GetInt("coins"));
        Assert.Equal(20, PlayerPrefs.GetInt("rankScore"));
        var rows = Enumerable.Range(1, 5).Select(i => Game.Text("Rank" + i)).ToList();
        Assert.Single(rows, r => r.EndsWith("You 20 <"));
        // The player's row ends with "<", so its score is the third space-separated word; for a
        // row ending "You 20 <" with one word before it, Split(' ')[2] is "20". Other rows hold
        // the score as the fourth word.
        var scores = rows.Select(r => int.Parse(r.Split(' ')[r.EndsWith("<") ? 2 : 3])).ToList();
        Assert.Equal(scores.OrderByDescending(s => s), scores);
        // The manager from before the wait is kept. After 2.1 s it compares equal to null, so it
        // was destroyed, while Instance gives another one: the next match has started and Rank has
        // closed.
        var match = Manager;
        Game.Wait(2.1f);
        Assert.True(match == null && Manager != null);
        Assert.False(Game.Shown("Rank"));
    }

    [Fact]
    public void A_round_unlocks_achievements_listed_first_then_claimed_and_kept()
    {
        // A full round of 25 perfects completes five achievements, which lights the red dot.
        Game.Start(null);
        Shots(25);
        Game.Wait(3);
        Assert.True(Manager.redDot.activeSelf);
        Game.Click("RestartButton");
        Game.Click("AchievementsButton");
        var rows = Rows();
        // Claimable rows are listed ahead of the locked ones.
        Assert.Equal(new[] { "Claim", "Claim", "Claim", "Claim", "Claim", "Locked", "Locked" }, rows.Select(r => r.buttonText.text));
        Assert.Equal("Shoot 50 times in total", rows[5].desc.text);
        Assert.Equal("25/50", rows[5].progressText.text);
        // One claim pays 50 coins to a player who had none.
        Game.Click("ClaimButton");
        Assert.Equal(50, PlayerPrefs.GetInt("coins"));
        // After a restart the claimed achievement is no longer listed, which leaves 6 rows, and
        // the 50 coins are kept.
        Game.Restart(null);
        Game.Click("AchievementsButton");
        Assert.Equal(6, Rows().Length);
        Assert.Equal("50", Game.Text("Coins"));
    }

    [Fact]
    public void The_claimed_reward_text_rises_fades_and_hides()
    {
        Game.Start(null);
        // MMGameEvent.Trigger feeds progress to the achievements directly, so rows can be claimed
        // without playing a round.
        MMGameEvent.Trigger(25, 20, 0, 3, 5, 0);
        Game.Click("AchievementsButton");
        // Every claim button is put at (2, 1, 0), so whichever row is claimed, the reward starts
        // at x = 2.
        foreach (var row in Rows()) row.button.transform.position = new Vector3(2, 1, 0);
        Game.Click("ClaimButton");
        var reward = Game.Find<FloatingText>("Reward");
        Assert.Equal("+50", reward.text.text);
        // It rises from over the claimed row.
        Assert.Equal(2, reward.transform.position.x);
        float y = reward.transform.position.y;
        // After 0.5 s the text has risen and its alpha is near 0.5, and by 1.1 s it is hidden.
        Game.Wait(0.5f);
        Assert.True(reward.transform.position.y > y);
        Assert.InRange(reward.text.color.a, 0.45f, 0.55f);
        Game.Wait(0.6f);
        Assert.False(reward.gameObject.activeSelf);
    }

    [Fact]
    public void The_first_play_tutorial_steps_from_press_to_release()
    {
        Game.Start(null);
        // On the first play the press prompt shows at once. Holding for 0.2 s swaps it for the
        // release prompt, and releasing hides that after one step.
        Assert.True(Manager.tutorialPress.activeSelf);
        Input.SetMouseButton(true);
        Game.Wait(0.2f);
        Assert.False(Manager.tutorialPress.activeSelf);
        Assert.True(Manager.tutorialRelease.activeSelf);
        Input.SetMouseButton(false);
        Host.Step();
        Assert.False(Manager.tutorialRelease.activeSelf);

        // The ImprovedTutorial group uses TutorialManager's start panel instead. Its animator's
        // HoldDown stays false while the mouse is held, and releasing closes the panel.
        Game.Start("ImprovedTutorial");
        var tutorial = TutorialManager.Instance;
        Assert.True(tutorial._startTutorial.activeSelf);
        Input.SetMouseButton(true);
        Game.Wait(0.2f);
        Assert.False(tutorial._anim.GetBool("HoldDown"));
        Input.SetMouseButton(false);
        Host.Step();
        Assert.False(tutorial._startTutorial.activeSelf);
    }

    [Fact]
    public void HapticsRewardsWording_praises_near_perfect_shots_and_buzzes_on_the_ring()
    {
        Game.Start("HapticsRewardsWording");
        // The whole play is wrapped so that the haptic line written during the ring pass is
        // caught.
        var log = Log(() =>
        {
            ShootThroughRing();
            // A ball through the ring does not show the perfect text here. Instead, the first
            // ball, named "0", shows its first child, and the reinforcement animation starts
            // within 2 s.
            Assert.False(Manager.perfectText.gameObject.activeSelf);
            Assert.True(Game.Find<Transform>("0").GetChild(0).gameObject.activeSelf);
            Assert.True(Game.WaitFor(() => ReinforcementController.Instance._animationParent.activeSelf, 2));
            Game.Wait(1);
        });
        Assert.Contains("Haptic: Success", log);
    }

    [Fact]
    public void The_bonus_ring_moves_and_a_ball_through_it_plays_confetti_and_hides_it()
    {
        Game.Start(null);
        var ring = BonusController.Instance;
        ShootThroughRing();
        // After a ball goes through, the ring hides within 2 s and its confetti plays.
        Assert.True(Game.WaitFor(() => !ring._ring.activeSelf, 2));
        Assert.True(ring._confetti.isPlaying);
        // The ring stays hidden for 2.9 s more and is back 0.2 s later. It then keeps moving,
        // reaching z above 1.9 and below -1.9, each within 5 s.
        Game.Wait(2.9f);
        Assert.False(ring._ring.activeSelf);
        Game.Wait(0.2f);
        Assert.True(ring._ring.activeSelf);
        Assert.True(Game.WaitFor(() => ring.transform.position.z > 1.9f, 5));
        Assert.True(Game.WaitFor(() => ring.transform.position.z < -1.9f, 5));
    }

    [Fact]
    public void After_the_first_play_the_main_menu_opens_until_the_first_shot_or_start()
    {
        Game.NewData();
        // With firstPlay stored as 0, the start opens the main menu and fills it from the stored
        // best, coins and level.
        PlayerPrefs.SetInt("firstPlay", 0);
        PlayerPrefs.SetInt("highScore", 12);
        PlayerPrefs.SetInt("coins", 40);
        PlayerPrefs.SetInt("level", 3);
        Game.Start(null, keepData: true);
        Assert.True(Game.Shown("MainMenu"));
        Assert.Equal("HighScore: 12", Game.Text("HighScore"));
        Assert.Equal("12", Game.Text("Best"));
        Assert.Equal("40", Game.Text("Coins"));
        Assert.Equal("Level 3", Manager.levelText.text);
        // A shot taken from the menu closes the menu and starts play.
        Game.Hold(0.35f);
        Assert.False(Game.Shown("MainMenu"));

        // The second start reuses the same data, so the menu opens again, and the start button
        // closes it.
        Game.Start(null, keepData: true);
        Game.Click("StartButton");
        Assert.False(Game.Shown("MainMenu"));
    }

    [Fact]
    public void The_sound_and_haptic_toggles_are_kept_and_sound_off_silences_the_net()
    {
        Game.Start(null);
        Game.Click("SettingsButton");
        Game.Click("SoundToggle");
        Game.Click("HapticToggle");
        // The toggles store 0 under "SoundActive" and "HapticActive"; GetInt's default of 1 means
        // a missing key reads as on.
        Assert.Equal(0, PlayerPrefs.GetInt("SoundActive", 1));
        Assert.Equal(0, PlayerPrefs.GetInt("HapticActive", 1));
        Game.Click("CloseSettings");
        // With sound off, a scored basket leaves the manager's AudioSource silent.
        Game.Hold(0.35f);
        Assert.True(Game.WaitFor(() => Game.Text("Score") == "1"));
        Assert.False(Manager.GetComponent<AudioSource>().isPlaying);
        // Restart saves and reloads the prefs, and the settings screen shows both toggles still
        // off.
        Game.Restart(null);
        Game.Click("SettingsButton");
        Assert.Contains("SoundToggle(off), HapticToggle(off)", Game.Screen);
    }

    [Fact]
    public void The_skybox_is_picked_at_start_turns_and_follows_the_dropdown()
    {
        Game.Start(null);
        Assert.Contains(RenderSettings.skybox, Manager.Skyboxes);
        Game.Wait(2);
        // After 2 s the skybox's "_Rotation" equals Time.time to 3 decimals, so the skybox turns
        // one unit per second of play.
        Assert.Equal(Time.time, RenderSettings.skybox.GetFloat("_Rotation"), 3);
        Game.Click("SettingsButton");
        // Clicking the dropdown selects Skyboxes[1].
        Game.Click("SkyboxDropdown");
        Assert.Same(Manager.Skyboxes[1], RenderSettings.skybox);
    }

    [Fact]
    public void The_settings_panel_takes_the_theme_colours()
    {
        Game.Start(null);
        Game.Click("SettingsButton");
        Assert.Equal(0.96f, Game.Find<Image>("SettingsPanel").color.r, 3);
        Assert.Equal(0.31f, Game.Find<Image>("SettingsHeader").color.b, 3);
    }

    [Fact]
    public void Five_quick_taps_on_the_logs_button_switch_the_logs_and_slow_ones_do_not()
    {
        Game.Start(null);
        Game.Click("SettingsButton");
        // Five clicks with no wait between them switch the logs on. Five clicks a second apart do
        // not switch them back.
        for (int i = 0; i < 5; i++) Game.Click("LogsButton");
        Assert.True(Dalmevan.Sauce.Internal.DalmevanLog.IsLogsEnabled());
        for (int i = 0; i < 5; i++)
        {
            Game.Click("LogsButton");
            Game.Wait(1);
        }
        Assert.True(Dalmevan.Sauce.Internal.DalmevanLog.IsLogsEnabled());
        // The logs setting outlasts a restart.
        Game.Restart(null);
        Assert.True(Dalmevan.Sauce.Internal.DalmevanLog.IsLogsEnabled());
    }

    [Fact]
    public void The_rack_takes_25_named_balls_puts_out_five_and_skins_the_money_balls()
    {
        Game.Start(null);
        // The rack is the pool's children plus the ball in hand; children without a BasketBall are
        // dropped, and the rest are sorted by their numeric names.
        var balls = Manager.ballPool.transform.Cast<Transform>().Append(PlayerController.Instance.ball.transform)
            .Select(t => t.GetComponent<BasketBall>()).Where(b => b != null).OrderBy(b => int.Parse(b.name)).ToList();
        Assert.Equal(25, balls.Count);
        for (int i = 0; i < 25; i++)
        {
            Assert.Equal(i.ToString(), balls[i].name);
            // Skins show on indices 4, 9 and 14 and on all of 15 to 24. Only 0 to 4 are active,
            // which is the first rack of five.
            Assert.Equal(i % 5 == 4 || i > 14, balls[i].ballSkin.activeSelf);
            Assert.Equal(i < 5, balls[i].gameObject.activeSelf);
        }
    }

    [Fact]
    public void Achievement_rules_add_progress_unlock_save_and_reset()
    {
        Game.Start(null);
        // Achievements are reset first, so progress starts from zero.
        Resources.Load<MMAchievementList>("Achievements").ResetAchievements();
        MMGameEvent.Trigger(25, 10, 2, 3, 4, 1);
        MMAchievement Of(GoalTypes type) => MMAchievementManager.AchievementsList.Single(a => a.goalTypes == type);
        Assert.True(Of(GoalTypes.moneyInGame).UnlockedStatus);
        Assert.Equal(0, Of(GoalTypes.points).ProgressCurrent);
        Assert.Equal(25, Of(GoalTypes.shots).ProgressCurrent);
        Assert.True(Manager.redDot.activeSelf);
        // Reloading both the list and the saved data keeps shots at 25, which shows that the
        // progress was saved.
        MMAchievementManager.LoadAchievementList();
        MMAchievementManager.LoadSavedAchievements();
        Assert.Equal(25, Of(GoalTypes.shots).ProgressCurrent);
        // A reset clears unlocks and saved progress, since loading afterwards gives 0.
        Resources.Load<MMAchievementList>("Achievements").ResetAchievements();
        Assert.False(Of(GoalTypes.moneyInGame).UnlockedStatus);
        MMAchievementManager.LoadSavedAchievements();
        Assert.Equal(0, Of(GoalTypes.shots).ProgressCurrent);
    }
}

