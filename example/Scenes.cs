// The host's part: the game's three scenes, built in code with every object their scripts use (blank placeholders for art).
using System.Collections.Generic;
using Cinemachine;
using MoreMountains.Tools;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Scene 0 is the loader, 1 the classic game, 2 the incremental game. Objects are made in the order
/// their scripts must start (screens before the manager that shows them); prefabs wait under an
/// inactive object. The court: hoop at the origin, 3.05 high, shooters 4.5 away along -x.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Program.Boot calls this and then loads scene 0, so the three builders are registered in the
    /// order that matches the summary's numbering: Loader, then Classic, then Incremental. Each
    /// builder runs when its scene is loaded and makes every object of that scene from scratch.
    /// </summary>
    public static void Register()
    {
        SceneManager.AddScene("Loader", BuildLoader);
        SceneManager.AddScene("Classic", BuildClassic);
        SceneManager.AddScene("Incremental", BuildIncremental);
    }

    /// <summary>
    /// Program.Boot copies the group typed on the command line into ABTestController.test. These
    /// four names are the keys that BuildLoader pairs with the Incremental scene. Any other group,
    /// and no group at all, is paired with nothing here.
    /// </summary>
    static readonly string[] IncrementalGroups = { "NewProgression", "NewProgressionWithAds", "NewMissions", "IncrementalSystem" };

    /// <summary>
    /// The loader scene holds one object: a SceneLoader whose _scenePairs map each incremental
    /// group to "Incremental", with "Classic" set as _defaultScene.
    /// </summary>
    static void BuildLoader()
    {
        var loader = Add<SceneLoader>(Go("SceneLoader"));
        foreach (var group in IncrementalGroups)
            loader._scenePairs.Add(new ScenePair { Key = group, Value = "Incremental" });
        loader._defaultScene = "Classic";
    }

    /// <summary>
    /// The local manager stays null until near the end, but the button lambdas capture the variable
    /// itself, not its value. By the time a click runs them, manager already holds the
    /// HoopGameManager, so no lambda may be invoked while the scene is still being built.
    /// </summary>
    static void BuildClassic()
    {
        // Prefabs is switched off, so the ball and achievement-row templates made under it stay
        // inactive in the hierarchy and never show in Program.Screen.
        var prefabs = Go("Prefabs");
        prefabs.SetActive(false);
        var ballPrefab = BallPrefab(prefabs);
        // One array is shared by the dropdown options, the SkyboxChanger and the manager, so index
        // i means the same material in all three.
        var skyboxes = Skyboxes();
        HoopGameManager manager = null;

        var canvas = Go("Canvas");
        var hud = Go("HUD", canvas);
        var textScore = Label("Score", hud);
        var levelText = Label("Level", hud);
        var highScoreText = Tmp("Best", hud);
        var perfectText = Label("Hint", hud);
        // The hint label and the red dot start hidden; other code has to switch them on.
        perfectText.gameObject.SetActive(false);
        var redDot = Label("RedDot", hud, "!").gameObject;
        redDot.SetActive(false);
        var tutorialPress = Go("TutorialPress", hud);
        var tutorialRelease = Go("TutorialRelease", hud);
        var textTutorial1 = Label("TutorialText1", tutorialPress);
        var textTutorial2 = Label("TutorialText2", tutorialRelease);
        // Both tutorial panels start hidden, along with the labels under them.
        tutorialPress.SetActive(false);
        tutorialRelease.SetActive(false);
        var achievements = Go("Achievements", canvas);
        var settings = Go("Settings", canvas);
        // The lambda reads manager at click time, after the manager has been assigned at the end
        // of this method.
        Btn("AchievementsButton", hud, () => manager.ShowAchievementUI(true));
        Btn("SettingsButton", hud, () => settings.SetActive(true));

        var mainMenu = Go("MainMenu", canvas);
        // Program.Visible treats any CanvasGroup with alpha at or below 0 as hidden. Fading this
        // group out therefore removes the main menu from the screen listing and from clicks.
        Add<CanvasGroup>(mainMenu);
        var menuScreen = Add<MainMenuScreen>(mainMenu);
        // This is the same "Best" TMP object that is later given to manager.highScoreText, so the
        // menu and the manager both write into the HUD label.
        menuScreen._highScoreText = highScoreText;
        var textHighScore = Label("HighScore", mainMenu);
        var coinText = Label("Coins", mainMenu);
        var levelSlider = Add<Slider>(Go("LevelBar", mainMenu));
        Btn("StartButton", mainMenu, () => menuScreen.StartButtonClicked());

        // There are two end screens with identical layouts. The restart button on each one calls
        // GameBegin.
        var endUI = EndScreen("EndUI", canvas, () => manager.GameBegin());
        var simplifiedEndUI = EndScreen("SimplifiedEndUI", canvas, () => manager.GameBegin());

        // The achievement list, its row prefab and the reward text that rises on a claim.
        var itemPrefab = Go("AchievementItem", prefabs);
        // The row template lives under the inactive Prefabs object. Its slider, texts and claim
        // button are all children of the row, so a copied row brings all of them along.
        var item = Add<AchievementItem>(itemPrefab);
        item.slider = Add<Slider>(Go("Progress", itemPrefab));
        item.progressText = Label("ProgressText", itemPrefab);
        item.desc = Label("Description", itemPrefab);
        item.rewardText = Label("RewardText", itemPrefab);
        item.button = Add<Button>(Go("ClaimButton", itemPrefab));
        item.buttonText = Label("ClaimText", item.button.gameObject);
        var achievementsUI = Add<AchievementsUI>(achievements);
        achievementsUI.container = Go("Container", achievements);
        achievementsUI.itemPrefeb = itemPrefab;
        achievementsUI.scrollRect = Add<ScrollRect>(achievements);
        achievementsUI.redDot = redDot;
        achievementsUI.reward = Add<FloatingText>(Go("Reward", achievements));
        // FloatingText gets a Text component on its own GameObject rather than on a child.
        achievementsUI.reward.text = Add<Text>(achievementsUI.reward.gameObject);
        // The reward text starts hidden, so it only shows once something activates it.
        achievementsUI.reward.gameObject.SetActive(false);
        Btn("CloseAchievements", achievements, () => manager.ShowAchievementUI(false));
        // The list stays hidden until AchievementsButton calls ShowAchievementUI(true).
        achievements.SetActive(false);

        var rank = Go("Rank", canvas);
        Label("RankTitle", rank, "You win!");
        var rankUI = Add<RankUI>(rank);
        // There are five rows, named Rank1 to Rank5, in that array order.
        rankUI.rows = new Text[5];
        for (int i = 0; i < rankUI.rows.Length; i++)
            rankUI.rows[i] = Label("Rank" + (i + 1), rank);
        // A null action adds no listener. The listener is attached afterwards because it needs the
        // claim variable, so it can pass the button's own GameObject to ClaimReward.
        var claim = Btn("ClaimRewardButton", rank, null);
        claim.onClick.AddListener(() => manager.ClaimReward(claim.gameObject));
        rank.SetActive(false);

        var lose = Go("Lose", canvas);
        Label("LoseText", lose, "You lose");
        Btn("RetryButton", lose, () => manager.GameBegin());
        lose.SetActive(false);

        // Each settings behaviour sits on the same GameObject as the Image or Toggle it works
        // with.
        Add<MainSettingsColor>(Add<Image>(Go("SettingsPanel", settings)).gameObject);
        Add<SecondarySettingsColor>(Add<Image>(Go("SettingsHeader", settings)).gameObject);
        Add<SoundToggle>(Add<Toggle>(Go("SoundToggle", settings)).gameObject);
        Add<HapticToggle>(Add<Toggle>(Go("HapticToggle", settings)).gameObject);
        var dropdown = Add<Dropdown>(Go("SkyboxDropdown", settings));
        // The options are added in array order, so option i is named after skyboxes[i].
        // Program.Click steps the value modulo the option count: with 5 options, value 4 wraps to
        // 0.
        foreach (var sky in skyboxes) dropdown.options.Add(new Dropdown.OptionData(sky.name));
        var changer = Add<SkyboxChanger>(dropdown.gameObject);
        changer.Skyboxes = skyboxes;
        // The listener throws away the new index and calls ChangeSkybox with no argument.
        dropdown.onValueChanged.AddListener(_ => changer.ChangeSkybox());
        var rotate = Add<Toggle>(Go("RotateSkybox", settings));
        // Skybox rotation starts off. Its listener is added afterwards, so setting isOn here does
        // not call ToggleSkyboxRotation.
        rotate.isOn = false;
        var rotator = Add<SkyboxRotator>(rotate.gameObject);
        rotate.onValueChanged.AddListener(_ => rotator.ToggleSkyboxRotation());
        Btn("LogsButton", settings, Dalmevan.Sauce.Internal.Misc.DalmevanLogDisplayToggler.ToggleLogsButtonClicked);
        Btn("CloseSettings", settings, () => settings.SetActive(false));
        settings.SetActive(false);

        var tutorial = Add<TutorialManager>(Go("Tutorial"));
        tutorial._startTutorial = Go("AnimatedTutorial", canvas);
        Label("TutorialHand", tutorial._startTutorial, "(hand: hold, then release)");
        tutorial._anim = Add<Animator>(tutorial._startTutorial);

        // The clip has 22050 samples, 1 channel and 44100 Hz, which makes it 0.5 seconds long. It
        // is silent because it is created empty.
        var net = AudioClip.Create("net", 22050, 1, 44100, false);
        // The classic court keeps 25 balls in its holder, matching the 25 allowed in Rack1.
        var court = Court(ballPrefab, 25, out var launcher);
        // The ring sits at x −2.25, halfway between the shooter at −4.5 and the hoop at 0, and 5.5
        // units high.
        var ring = Add<BonusController>(Go("BonusRing", null, -2.25f, 5.5f, 0));
        ring.speed = 2;
        ring._ring = Go("Ring", ring.gameObject);
        ring._confetti = Add<ParticleSystem>(Go("Confetti", ring.gameObject));
        var ringCollider = Add<BoxCollider>(ring.gameObject);
        ringCollider.isTrigger = true;
        // The trigger is thin along x, the direction balls travel toward the hoop, and 1.2 wide
        // across y and z.
        ringCollider.size = new Vector3(0.3f, 1.2f, 1.2f);
        var floating = Add<FloatingObject>(Go("FloatingObject", null, -2, 7, -3));
        floating.loop = true;
        // The path runs between z −3 and z 3 at the same height. The object starts on Path1's
        // spot.
        floating.path = new[] { Go("Path1", null, -2, 7, -3).transform, Go("Path2", null, -2, 7, 3).transform };
        // CameraMain stands behind the shooters at x −8. CameraDefend stands beyond the hoop at x
        // 2, looking back, and starts inactive.
        Add<CinemachineVirtualCamera>(Go("CameraMain", null, -8, 3, 0));
        var cameraDefend = Add<CinemachineVirtualCamera>(Go("CameraDefend", null, 2, 3, 0));
        cameraDefend.gameObject.SetActive(false);
        Praise();
        PowerBar(hud);
        Add<MMAchievementRules>(Go("AchievementRules"));
        Add<AdsManager>(Go("AdsManager"));

        // The manager is created last, after every object it refers to. Its fields are filled
        // right after AddComponent and before the next frame, which is when the scene starts.
        manager = Add<HoopGameManager>(Go("HoopGameManager"));
        Add<AudioSource>(manager.gameObject);
        manager.throughNetAudio = net;
        manager.textScore = textScore;
        manager.textHighScore = textHighScore;
        manager.highScoreText = highScoreText;
        manager.perfectText = perfectText;
        manager.coinText = coinText;
        manager.levelText = levelText;
        manager.levelSlider = levelSlider;
        manager.MainMenu = mainMenu;
        manager.endUI = endUI;
        manager.simplifiedEndUI = simplifiedEndUI;
        manager.achievementsUI = achievements;
        manager.redDot = redDot;
        manager.rankUI = rankUI;
        manager.loseUI = lose;
        manager.tutorialPress = tutorialPress;
        manager.tutorialRelease = tutorialRelease;
        manager.textTutorial1 = textTutorial1;
        manager.textTutorial2 = textTutorial2;
        manager.shotParticle = Add<ParticleSystem>(Go("ShotEffect", court));
        manager.Skyboxes = skyboxes;
        manager.cameraDefend = cameraDefend;
        manager.ballLauncher = launcher;
        // lookTarget is the same Target transform that sits at the hoop's centre.
        manager.lookTarget = launcher.target;

        // Spots: side by side in ai_mode_1, shooter and defender face each other in ai_mode_2.
        manager.playerPos1 = Go("PlayerPos1", null, -4.5f, 0, 0).transform;
        // The shooter and opponent spots are 1.5 to either side of the centre line, at the usual
        // 4.5 from the hoop.
        manager.playerPos2 = Go("PlayerPos2", null, -4.5f, 0, -1.5f).transform;
        manager.opponentPos2 = Go("OpponentPos2", null, -4.5f, 0, 1.5f).transform;
        manager.playerPos3 = Go("PlayerPos3", null, -4.5f, 0, 0).transform;
        manager.opponentPos3 = Go("OpponentPos3", null, -1.5f, 0, 0).transform;
        // The opponent stands at x −1.5 and turns to face −x, toward the player at −4.5. Avatars
        // are built facing +x.
        manager.opponentPos3.rotation = Quaternion.LookRotation(-Vector3.right, Vector3.up);

        manager.playerGroup1 = Go("PlayerGroup1");
        // Rack1 allows 25 balls even though it only has five slots.
        manager.ballPool = Rack("Rack1", manager.playerGroup1, 25, -5.5f, 0);
        manager.player = Player("Player", manager.playerGroup1, manager.ballPool, launcher);
        manager.playerGroup2 = Go("PlayerGroup2");
        // Each side gets a five-ball rack beside its own spot, at z −1.5 and z 1.5.
        manager.playerBallHolder2 = Rack("PlayerRack2", manager.playerGroup2, 5, -5.5f, -1.5f);
        manager.opponentBallHolder2 = Rack("OpponentRack2", manager.playerGroup2, 5, -5.5f, 1.5f);
        manager.playerGroup3 = Go("PlayerGroup3");
        // The player's rack holds a second five, put out when the sides swap.
        manager.playerBallHolder3 = Rack("PlayerRack3", manager.playerGroup3, 10, -5.5f, 0);
        // The opponent's rack is at x −0.5, z 1, next to the defender spot at x −1.5.
        manager.opponentBallHolder3 = Rack("OpponentRack3", manager.playerGroup3, 5, -0.5f, 1);

        var avatars = Go("Avatars");
        // This avatar is given no pool, so Player leaves its ball fields null.
        var avatar = Player("AvatarPlayer", avatars, null, launcher);
        // The avatar order is fixed: the player's avatar first, then Opponent1, then Opponent2.
        // All three start hidden.
        manager.characterAvaters = new[] { avatar.gameObject, Opponent("Opponent1", avatars, launcher), Opponent("Opponent2", avatars, launcher) };
        foreach (var a in manager.characterAvaters) a.SetActive(false);
    }

    /// <summary>
    /// This builds the same court and shooter spot as the classic scene. Here the UI is a set of
    /// views, each with its own CanvasGroup, and a player group prefab replaces the fixed racks.
    /// </summary>
    static void BuildIncremental()
    {
        var prefabs = Go("Prefabs");
        prefabs.SetActive(false);
        var ballPrefab = BallPrefab(prefabs);
        GameManager manager = null;

        var canvas = Go("Canvas");
        var mainMenu = View<MainMenuScreen>("MainMenu", canvas);
        mainMenu._highScoreText = Tmp("HighScore", mainMenu.gameObject);
        Btn("StartButton", mainMenu.gameObject, () => mainMenu.StartButtonClicked());

        var mission = View<MissionComplete>("Mission", canvas);
        var m = mission.gameObject;
        mission._title = Tmp("MissionTitle", m);
        // Three goal rows. Each holds a text plus "met" and "missed" labels as children of the
        // row.
        mission.goalItems = new GoalItem[3];
        for (int i = 0; i < mission.goalItems.Length; i++)
        {
            var goal = mission.goalItems[i] = Add<GoalItem>(Go("Goal" + (i + 1), m));
            goal._text = Tmp(goal.name + "Text", goal.gameObject);
            goal._imageTick = Tmp(goal.name + "Tick", goal.gameObject, "met").gameObject;
            goal._imageCross = Tmp(goal.name + "Cross", goal.gameObject, "missed").gameObject;
        }
        mission._score = Tmp("MissionScore", m);
        mission._perfects = Tmp("MissionPerfects", m);
        // ContinueClick is passed 1. The button is kept as a GameObject so its label can be
        // parented under it.
        mission._button = Btn("ContinueButton", m, () => mission.ContinueClick(1)).gameObject;
        mission._buttonText = Tmp("ContinueText", mission._button);
        mission._rewards = Go("Rewards", m);
        mission._coins = Tmp("RewardCoins", mission._rewards);
        // The ad and skip buttons each call their own method on the mission view.
        mission._rvButton = Btn("RvButton", m, () => mission.OnRVClicked());
        mission._skipButton = Btn("SkipButton", m, () => mission.OnSkipClicked());
        // The coin animation starts hidden.
        mission._coinsAnimation = Add<Animation>(Go("CoinsAnimation", m));
        mission._coinsAnimation.gameObject.SetActive(false);
        mission._closeButton = Btn("CloseButton", m, () => mission.Hide()).gameObject;

        var shop = View<IncrementalUI>("Shop", canvas);
        shop._accuracyLv = Tmp("AccuracyLevel", shop.gameObject);
        shop._accuracyCost = Tmp("AccuracyCost", shop.gameObject);
        shop._coinsLv = Tmp("CoinsLevel", shop.gameObject);
        shop._coinsCost = Tmp("CoinsCost", shop.gameObject);
        shop._offlineLv = Tmp("OfflineLevel", shop.gameObject);
        shop._offlineCost = Tmp("OfflineCost", shop.gameObject);
        shop._accuracyButton = Btn("AccuracyButton", shop.gameObject, () => shop.AccuracyClick());
        shop._coinsButton = Btn("CoinsButton", shop.gameObject, () => shop.CoinsClick());
        shop._offlineButton = Btn("OfflineButton", shop.gameObject, () => shop.OfflineClick());
        // ConvertAll keeps the button order, so the items come out as accuracy, coins, offline.
        // The badge name swaps "Button" for "Ad": AccuracyButton gets a child named AccuracyAd
        // showing "AD".
        shop.incrementalItems = System.Array.ConvertAll(new[] { shop._accuracyButton, shop._coinsButton, shop._offlineButton }, b =>
        {
            var upgrade = Add<IncrementalItem>(b.gameObject);
            upgrade._rvBadge = Tmp(b.name.Replace("Button", "Ad"), b.gameObject, "AD").gameObject;
            return upgrade;
        });

        var progression = View<ProgressionBar>("Progression", canvas);
        // Reached points use an orange-yellow (1, 0.8, 0); the rest use a dark grey.
        progression.activatedColor = new Color(1, 0.8f, 0);
        progression.deactivatedColor = new Color(0.3f, 0.3f, 0.3f);
        progression._currentLevelText = Tmp("CurrentLevel", Go("CurrentLevelBadge", progression.gameObject));
        progression._nextLeveltext = Tmp("NextLevel", Go("NextLevelBadge", progression.gameObject));
        // Points is created with a RectTransform because _layout needs one. Go makes a plain
        // Transform, which the cast would reject. SetParent(…, false) keeps its local values.
        var points = new GameObject("Points", typeof(RectTransform));
        points.transform.SetParent(progression.transform, false);
        progression._layout = (RectTransform)points.transform;
        // Five points, Point1 to Point5, laid out under Points.
        for (int i = 1; i <= 5; i++) progression._points.Add(Add<Image>(Go("Point" + i, points)));

        var scoreUI = View<ScoreUI>("ScoreScreen", canvas);
        scoreUI._scoreText = Tmp("Score", scoreUI.gameObject);
        var inGame = View<InGameUI>("InGame", canvas);
        inGame._coinsText = Tmp("Coins", inGame.gameObject);
        inGame._comboText = Tmp("Combo", inGame.gameObject);
        // The combo text starts hidden.
        inGame._comboText.gameObject.SetActive(false);
        Btn("ObjectiveButton", inGame.gameObject, () => inGame.ShowObjective());
        Btn("SettingsButton", inGame.gameObject, () => inGame.ShowSettings());

        var settings = View<SettingUI>("Settings", canvas);
        settings._highScore = Tmp("SettingsHighScore", settings.gameObject);
        settings._shots = Tmp("SettingsShots", settings.gameObject);
        settings._percentage = Tmp("SettingsPercentage", settings.gameObject);
        // Each tick label is a child of its button. The inner Btn call builds the button that the
        // tick is placed under.
        settings._soundTick = Tmp("SoundTick", Btn("SoundButton", settings.gameObject, () => settings.SwitchSound()).gameObject, "on").gameObject;
        settings._hapticTick = Tmp("HapticTick", Btn("HapticButton", settings.gameObject, () => settings.SwitchHaptic()).gameObject, "on").gameObject;
        Btn("CloseSettings", settings.gameObject, () => settings.Hide());

        var offline = View<OfflineEarningsUI>("OfflineEarnings", canvas);
        offline._coinsText = Tmp("OfflineCoins", offline.gameObject);
        offline._rvButton = Btn("OfflineRvButton", offline.gameObject, () => offline.OnRVClicked());
        Btn("ClaimButton", offline.gameObject, () => offline.ClaimClick());
        offline._coinsAnimation = Add<Animation>(Go("OfflineCoinsAnimation", offline.gameObject));
        offline._coinsAnimation.gameObject.SetActive(false);
        // The GameComplete view has no fields to fill in.
        View<GameComplete>("GameComplete", canvas);
        // The hint is a TMP label on the in-game view and becomes the manager's perfectText. In
        // the classic scene that field holds a Text instead.
        var hint = Tmp("Hint", inGame.gameObject);

        Add<UIManager>(Go("UIManager"));
        Add<AdsManager>(Go("AdsManager"));

        // Passing 0 balls means the court gets no holder. Here the balls live in the player
        // group's own holder.
        var court = Court(ballPrefab, 0, out var launcher);
        var courtManager = Add<CourtManager>(Go("CourtManager"));
        courtManager._courtDefinition = ScriptableObject.CreateInstance<CourtDefintion>();
        // The three floors and two prop sets are templates under the inactive Prefabs object. Each
        // prop set holds a bench at z 4.
        foreach (var name in new[] { "FloorA", "FloorB", "FloorC" })
            courtManager._courtDefinition._courtFloors.Add(Go(name, prefabs));
        foreach (var name in new[] { "PropsA", "PropsB" })
        {
            var props = Go(name, prefabs);
            Go("Bench", props, 0, 0, 4);
            courtManager._courtDefinition._props.Add(props);
        }
        courtManager._courtDefinition._skyBoxes.AddRange(Skyboxes());
        // The scene's lighting settings hold its skybox.
        RenderSettings.skybox = courtManager._courtDefinition._skyBoxes[0];
        // Two separate parents are made: one for the current court and one for the next court.
        courtManager._currentCourtParent = Go("CurrentCourt");
        courtManager._nextCourtParent = Go("NextCourt");
        // The target's parent is the Hoop object, so the hoop found here is the court's. The cloth
        // lookup further down finds the Cloth on its Net child.
        courtManager._hoop = launcher.target.parent.gameObject;

        var rig = Go("CameraRig");
        var cameras = Add<CameraController>(rig);
        // CMFollowBall watches from the side at z −6. CMFollowPlayer sits behind the shooter at x
        // −8.
        cameras.CMFollowBall = Add<CinemachineVirtualCamera>(Go("CMFollowBall", rig, 0, 3, -6));
        cameras.CMFollowPlayer = Add<CinemachineVirtualCamera>(Go("CMFollowPlayer", rig, -8, 3, 0));
        cameras.lookTarget = launcher.target;
        Praise();
        PowerBar(inGame.gameObject);

        // The player's group is made anew each round: its own ball holder, rack and player.
        var group = Go("PlayerGroup", prefabs);
        // The holder has 20 inactive ball copies, matching the 20 allowed in the rack.
        var holder = Add<BallHolder>(Go("BallHolder", group));
        for (int i = 0; i < 20; i++) Ball(ballPrefab, holder.gameObject);
        var rack = Rack("Rack", group, 20, -5.5f, 0);
        Player("Player", group, rack, launcher);

        manager = Add<GameManager>(Go("GameManager"));
        Add<AudioSource>(manager.gameObject);
        manager.throughNetAudio = AudioClip.Create("net", 22050, 1, 44100, false);
        manager.perfectText = hint;
        manager.shotParticle = Add<ParticleSystem>(Go("ShotEffect", court));
        manager._LevelDef = ScriptableObject.CreateInstance<LevelProgressionDefinition>();
        // Resources.Load returns null if no MissionDefinition asset is found at "Missions". Every
        // other definition is made empty in code.
        manager._MissionDef = Resources.Load<MissionDefinition>("Missions");
        manager._IncrementalDefinition = ScriptableObject.CreateInstance<IncrementalDefinition>();
        manager._basketCloth = courtManager._hoop.GetComponentInChildren<Cloth>();
        manager._PlayerGroupPrefab = group;
        manager.BallLauncher = launcher;
        // The start position is the same spot, 4.5 in front of the hoop, that Avatar uses.
        manager.PlayerStartPosition = new Vector3(-4.5f, 0, 0);
    }

    /// <summary>
    /// Floor with the miss checker, hoop with its score trigger and net, the airball trigger, the
    /// ball holder (when the scene keeps its balls) and the launcher every shooter throws through.
    /// </summary>
    static GameObject Court(GameObject ballPrefab, int balls, out BallLauncher launcher)
    {
        var court = Go("Court");
        // Centred at −0.1 with a height of 0.2, the floor spans y −0.2 to 0, so its top is the
        // ground at y 0. At 60 by 60 it lies under every spot and rack.
        var floor = Add<BoxCollider>(Go("Floor", court, 0, -0.1f, 0));
        floor.size = new Vector3(60, 0.2f, 60);
        Add<MissBallChecker>(floor.gameObject);

        var hoop = Go("Hoop", court, 0, 3.05f, 0);
        var score = Add<BoxCollider>(Go("ScoreTrigger", hoop));
        score.isTrigger = true;
        // A point: a ball scores when it passes within its radius of the hoop's centre.
        score.size = Vector3.zero;
        Add<ScoreChecker>(score.gameObject);
        // The net sits 0.3 below the rim, which is 2.75 in world space. Its trigger is 0.45 across
        // and 0.3 deep.
        var net = Add<BoxCollider>(Go("Net", hoop, 0, -0.3f, 0));
        net.isTrigger = true;
        net.size = new Vector3(0.45f, 0.3f, 0.45f);
        Add<Basket>(net.gameObject);
        Add<AudioSource>(net.gameObject).clip = AudioClip.Create("swish", 22050, 1, 44100, false);
        Add<Cloth>(net.gameObject);
        // The zone sits 1.5 beyond the hoop. It is 0.2 thin in x and 3 by 3 across, spanning y 1
        // to 4 and z −1.5 to 1.5.
        var airball = Add<BoxCollider>(Go("AirballZone", court, 1.5f, 2.5f, 0));
        airball.isTrigger = true;
        airball.size = new Vector3(0.2f, 3, 3);
        Add<AirballChecker>(airball.gameObject);

        // Only the classic scene passes a positive count (25). The incremental scene passes 0 and
        // skips the holder.
        if (balls > 0)
        {
            // The holder is placed at y −5, below the floor.
            var holder = Add<BallHolder>(Go("BallHolder", court, 0, -5, 0));
            for (int i = 0; i < balls; i++) Ball(ballPrefab, holder.gameObject);
        }
        launcher = Add<BallLauncher>(Go("BallLauncher", court));
        // Target is at the hoop's local origin, the centre of the rim.
        launcher.target = Go("Target", hoop).transform;
        return court;
    }

    static GameObject BallPrefab(GameObject prefabs)
    {
        var ball = Go("Ball", prefabs);
        // The ball has a radius of 0.12 and its Rigidbody starts kinematic.
        Add<SphereCollider>(ball).radius = 0.12f;
        Add<Rigidbody>(ball).isKinematic = true;
        // Child 0 is the money effect that BallLauncher switches on.
        Go("MoneyEffect", ball).SetActive(false);
        var basketBall = Add<BasketBall>(ball);
        // MoneySkin is created after MoneyEffect, which keeps the effect at child index 0.
        basketBall.ballSkin = Go("MoneySkin", ball);
        // The bounce clip is 11025 samples at 44100 Hz, which is 0.25 seconds.
        Add<CollisionHandler>(ball).collisionAudio = AudioClip.Create("bounce", 11025, 1, 44100, false);
        return ball;
    }

    static void Ball(GameObject prefab, GameObject holder)
    {
        // The copy is placed under the holder with its local values kept, then switched off so it
        // starts inactive there.
        var ball = Object.Instantiate(prefab);
        ball.transform.SetParent(holder.transform, false);
        ball.SetActive(false);
    }

    static BallPool Rack(string name, GameObject parent, int maxBalls, float x, float z)
    {
        // The rack sits 1 unit above the floor, at the given x and z.
        var pool = Add<BallPool>(Go(name, parent, x, 1, z));
        pool.maxBalls = maxBalls;
        pool.ballsPos = new List<Transform>();
        // The slots are spread 0.3 apart along z, at −0.6, −0.3, 0, 0.3 and 0.6. maxBalls is set
        // separately and can be larger than five.
        for (int i = 0; i < 5; i++) pool.ballsPos.Add(Go("Slot" + (i + 1), pool.gameObject, 0, 0, (i - 2) * 0.3f).transform);
        return pool;
    }

    static GameObject Avatar(string name, GameObject parent)
    {
        // Every avatar starts on the shooter spot at x −4.5, facing +x toward the hoop.
        var avatar = Go(name, parent, -4.5f, 0, 0);
        avatar.transform.rotation = Quaternion.LookRotation(Vector3.right, Vector3.up);
        Add<Animator>(avatar);
        Add<CharacterController>(avatar);
        // Hand is the avatar's first child, and Player and Opponent both find it with GetChild(0).
        // It must stay at index 0.
        Go("Hand", avatar, 0, 2, 0);
        return avatar;
    }

    static PlayerController Player(string name, GameObject parent, BallPool pool, BallLauncher launcher)
    {
        var player = Add<PlayerController>(Avatar(name, parent));
        player.hand = player.transform.GetChild(0);
        player.ballLauncher = launcher;
        player.ballPool = pool;
        // With no pool, balls is left null, as for the classic scene's avatar.
        player.balls = pool != null ? pool.gameObject : null;
        return player;
    }

    /// <summary>The AI's animations pick the ball, jump and let it go through animation events.</summary>
    static GameObject Opponent(string name, GameObject parent, BallLauncher launcher)
    {
        // The opponent shares the shooters' launcher and aims at its target, the hoop centre.
        // waitTime is set to 2.
        var opponent = Add<AiPlayerController>(Avatar(name, parent));
        opponent.hand = opponent.transform.GetChild(0);
        opponent.ballLauncher = launcher;
        opponent.target = launcher.target;
        opponent.waitTime = 2;
        var animator = opponent.GetComponent<Animator>();
        animator.AddEvent("hasBall", false, "PickBall", 0.5f);
        animator.AddEvent("prepare", true, "ShootBegin", 0f);
        animator.AddEvent("shoot", true, "ShootBall", 0.2f);
        return opponent.gameObject;
    }

    static void Praise()
    {
        // The praise words sit under one parent and start as plain labels: "Great!", "Awesome!"
        // and "Amazing!".
        var praise = Add<ReinforcementController>(Go("Praise"));
        praise._animationParent = Go("PraiseWords", praise.gameObject);
        praise._positiveReinforcement = new List<GameObject>();
        foreach (var word in new[] { "Great", "Awesome", "Amazing" })
            praise._positiveReinforcement.Add(Label(word, praise._animationParent, word + "!").gameObject);
        // offset lifts the words 2.5 up. distance is set to 1.
        praise.offset = new Vector3(0, 2.5f, 0);
        praise.distance = 1;
    }

    static void PowerBar(GameObject screen)
    {
        // The power slider starts hidden under a SliderUpdater on the given screen.
        var bar = Add<SliderUpdater>(Go("PowerBar", screen));
        bar.slider = Add<Slider>(Go("Power", bar.gameObject));
        bar.slider.gameObject.SetActive(false);
    }

    static Material[] Skyboxes()
    {
        var skyboxes = new Material[5];
        // Five materials named Sky1 to Sky5, each using the shader "Skybox/Sky" followed by the
        // same number. Each call makes a new set of materials.
        for (int i = 0; i < skyboxes.Length; i++)
            skyboxes[i] = new Material(Shader.Find("Skybox/Sky" + (i + 1))) { name = "Sky" + (i + 1) };
        return skyboxes;
    }

    static WinUI EndScreen(string name, GameObject canvas, UnityAction restart)
    {
        var go = Go(name, canvas);
        // Each end screen fills the same WinUI fields. "New best!" is kept as a GameObject.
        var end = Add<WinUI>(go);
        end.score = Label("EndScore", go);
        end.shots = Label("EndShots", go);
        end.money = Label("EndMoney", go);
        end.perfects = Label("EndPerfects", go);
        end.longestStreak = Label("EndStreak", go);
        end.careerShots = Label("EndCareer", go);
        end.percentages = Label("EndPercent", go);
        end.best = Label("EndBest", go);
        end.newBest = Label("NewBest", go, "New best!").gameObject;
        Btn("RestartButton", go, restart);
        return end;
    }

    static T View<T>(string name, GameObject canvas) where T : Component
    {
        // The CanvasGroup is added before the view's own component. Program.Visible reads its
        // alpha to decide whether the view is on screen.
        var go = Go(name, canvas);
        Add<CanvasGroup>(go);
        return Add<T>(go);
    }

    static GameObject Go(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        // SetParent with false keeps local values, so the position set next is relative to the
        // parent. For example, Net at (0, −0.3, 0) under Hoop at (0, 3.05, 0) ends up at world y
        // 2.75.
        go.transform.SetParent(parent != null ? parent.transform : null, false);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static T Add<T>(GameObject go) where T : Component => go.AddComponent<T>();

    static Text Label(string name, GameObject parent, string text = "")
    {
        var label = Add<Text>(Go(name, parent));
        label.text = text;
        return label;
    }

    static TextMeshProUGUI Tmp(string name, GameObject parent, string text = "")
    {
        var label = Add<TextMeshProUGUI>(Go(name, parent));
        label.text = text;
        return label;
    }

    static Button Btn(string name, GameObject parent, UnityAction onClick)
    {
        var button = Add<Button>(Go(name, parent));
        // A null action leaves the button with no listener, so the caller can add one that refers
        // to the button itself.
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }
}
