/*
 * A central game-state singleton that saves progress and currency, scores each basket, runs the
 * start and end of a game and broadcasts phase changes. Most saved values use a -1 sentinel field:
 * they load from BinaryPrefs on first read and store a default when the saved value is below
 * range, and their setters write through at once. ChangePhase raises onGamePhaseChanged, which
 * UIManager listens to; entering GAME calls GameBegin, which resets the per-game counters and
 * spawns the player group. During play, ShowHint records the shot accuracy that the next AddScore
 * call reads to grade the basket. GameEnd then waits, checks the mission goals against the
 * counters and moves to COMPLETE.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using TalraTia.Tech;
using Lean.Localization;

public class GameManager : SingletonMB<GameManager>
{
    public float jumpTimer = 0.35f;

    public AudioClip throughNetAudio;

    AudioSource audioSource;

    public TextMeshProUGUI perfectText;

    public ParticleSystem shotParticle;

    public LevelProgressionDefinition _LevelDef;
    public MissionDefinition _MissionDef;
    public IncrementalDefinition _IncrementalDefinition;


    /// <summary>
    /// -1 marks the level as not yet loaded; the getter then reads the saved level and stores 1
    /// when it is missing or below 1, so levels start at 1.
    /// </summary>
    int _currentLevel = -1;
    public int CurrentLevel
    {
        get
        {
            if (_currentLevel < 1)
            {
                _currentLevel = BinaryPrefs.GetInt(Constants.CurrentLevel, 0);
                if (_currentLevel < 1)
                {
                    _currentLevel = 1;
                    BinaryPrefs.SetInt(Constants.CurrentLevel, 1);
                }
            }
            // The value is read from storage on every get; the field only decides whether the
            // default check runs.
            return BinaryPrefs.GetInt(Constants.CurrentLevel, 0);
        }
        set
        {
            _currentLevel = value;
            BinaryPrefs.SetInt(Constants.CurrentLevel, value);
        }
    }

    /// <summary>
    /// This uses the same lazy-load pattern as CurrentLevel, with 0 as the lowest value; HighScore
    /// and the accuracy, coins and offline levels below follow it too.
    /// </summary>
    int _currentProgression = -1;
    public int CurrentProgression
    {
        get
        {
            if (_currentProgression < 0)
            {
                _currentProgression = BinaryPrefs.GetInt(Constants.CurrentProgression, 0);
                if (_currentProgression < 0)
                {
                    _currentProgression = 0;
                    BinaryPrefs.SetInt(Constants.CurrentProgression, 0);
                }
            }
            return BinaryPrefs.GetInt(Constants.CurrentProgression, 0);
        }
        set
        {
            _currentProgression = value;
            BinaryPrefs.SetInt(Constants.CurrentProgression, value);
        }
    }

    int _highScore = -1;
    public int HighScore
    {
        get
        {
            if (_highScore < 0)
            {
                _highScore = BinaryPrefs.GetInt(Constants.HighScore, 0);
                if (_highScore < 0)
                {
                    _highScore = 0;
                    BinaryPrefs.SetInt(Constants.HighScore, 0);
                }
            }
            return BinaryPrefs.GetInt(Constants.HighScore, 0);
        }
        set
        {
            _highScore = value;
            BinaryPrefs.SetInt(Constants.HighScore, value);
        }
    }

    private int _currentScore;
    public int CurrentScore
    {
        get
        {
            return _currentScore;
        }

        set
        {
            // The score UI is updated first, then the saved high score is raised whenever it is
            // beaten, so the high score is written during play and not only at game end.
            ScoreUI.Instance.UpdateScore(value);
            _currentScore = value;
            if(_currentScore > HighScore)
            {
                HighScore = _currentScore;
            }
        }
    }

    /// <summary>
    /// The mission is looked up again from the definition on each access, so it follows
    /// CurrentLevel whenever that changes.
    /// </summary>
    public MissionData missionData
    {
        get
        {
            return _MissionDef.GetMissionData(CurrentLevel);
        }
    }

    int _AccuracyLevel = -1;
    public int AccuracyLevel
    {
        get
        {
            if (_AccuracyLevel < 0)
            {
                _AccuracyLevel = BinaryPrefs.GetInt(Constants.AccuracyLevel, 0);
                if (_AccuracyLevel < 0)
                {
                    _AccuracyLevel = 0;
                    BinaryPrefs.SetInt(Constants.AccuracyLevel, 0);
                }
            }
            return BinaryPrefs.GetInt(Constants.AccuracyLevel, 0);
        }
        set
        {
            _AccuracyLevel = value;
            BinaryPrefs.SetInt(Constants.AccuracyLevel, value);
        }
    }

    int _CoinsLevel = -1;
    public int CoinsLevel
    {
        get
        {
            if (_CoinsLevel < 0)
            {
                _CoinsLevel = BinaryPrefs.GetInt(Constants.CoinsLevel, 0);
                if (_CoinsLevel < 0)
                {
                    _CoinsLevel = 0;
                    BinaryPrefs.SetInt(Constants.CoinsLevel, 0);
                }
            }
            return BinaryPrefs.GetInt(Constants.CoinsLevel, 0);
        }
        set
        {
            _CoinsLevel = value;
            BinaryPrefs.SetInt(Constants.CoinsLevel, value);
        }
    }

    int _OfflineLevel = -1;
    public int OfflineLevel
    {
        get
        {
            if (_OfflineLevel < 0)
            {
                _OfflineLevel = BinaryPrefs.GetInt(Constants.OfflineLevel, 0);
                if (_OfflineLevel < 0)
                {
                    _OfflineLevel = 0;
                    BinaryPrefs.SetInt(Constants.OfflineLevel, 0);
                }
            }
            return BinaryPrefs.GetInt(Constants.OfflineLevel, 0);
        }
        set
        {
            _OfflineLevel = value;
            BinaryPrefs.SetInt(Constants.OfflineLevel, value);
        }
    }

    /// <summary>
    /// Holds a DateTime file time (100-nanosecond ticks since 1601 UTC) saved as a string; the
    /// first read with nothing saved stores the current time.
    /// </summary>
    long _OfflineTime = -1;
    public long OfflineTime
    {
        get
        {
            if (_OfflineTime < 0)
            {
                string stored = BinaryPrefs.GetString(Constants.OfflineTime, "");
                if (stored == "")
                {
                    _OfflineTime = System.DateTime.Now.ToFileTime();
                    BinaryPrefs.SetString(Constants.OfflineTime, _OfflineTime.ToString());
                }
                else
                {
                    _OfflineTime = long.Parse(stored);
                }
            }
            return _OfflineTime;
        }
        set
        {
            // The assigned value is not used: any assignment saves the current time, provided it
            // is later than the cached one.
            long now = System.DateTime.Now.ToFileTime();
            if (now > _OfflineTime)
            {
                _OfflineTime = now;
                BinaryPrefs.SetString(Constants.OfflineTime, _OfflineTime.ToString());
            }
        }
    }

    /// <summary>
    /// Coins are kept as a float in memory but saved as an int, so a fraction is lost on reload;
    /// for example, 12.7 coins reads back as 12.
    /// </summary>
    float _coins = -1f;
    public float Coins
    {
        get
        {
            if (_coins < 0)
            {
                _coins = BinaryPrefs.GetInt(Constants.Coins, 0);
                if (_coins < 0)
                {
                    _coins = 0;
                    BinaryPrefs.SetInt(Constants.Coins, 0);
                }
            }
            return _coins;
        }
        set
        {
            if (InGameUI.Instance != null)
            {
                InGameUI.Instance.UpdateScore((int)value);
            }            
            
            _coins = value;
            BinaryPrefs.SetInt(Constants.Coins, (int)value);
        }
    }

    public PlayerController player;

    public int Diamonds
    {
        get
        {
            // This uses PlayerPrefs, a store separate from the BinaryPrefs coin total held in
            // Coins.
            return PlayerPrefs.GetInt("coins", 0);
        }

        set
        {
            PlayerPrefs.SetInt("coins", value);
        }
    }
    public int careerShoots
    {
        get
        {
            return PlayerPrefs.GetInt("careerShoots", 0);
        }

        set
        {
            PlayerPrefs.SetInt("careerShoots", value);
        }
    }
    public int careerPoints
    {
        get
        {
            return PlayerPrefs.GetInt("careerPoints", 0);
        }

        set
        {
            PlayerPrefs.SetInt("careerPoints", value);
        }
    }
    /// <summary>
    /// GameEnd adds maxShots to careerShoots for every game, whatever number of shots was actually
    /// taken.
    /// </summary>
    internal int maxShots = 20;
    internal int shotsPerPos = 5;


    internal void NextLevelClick()
    {
        ChangePhase(GamePhase.MAIN_MENU);
    }

    public Cloth _basketCloth;

    void Start()
    {
        perfectText.gameObject.SetActive(false);

        // Courts must exist before the first phase change; the progression bar is then filled from
        // saved values and the main menu is entered, which notifies listeners such as UIManager.
        CourtManager.Instance.GenerateCourts();

        Application.targetFrameRate = 60;
        audioSource = transform.GetComponent<AudioSource>();

        ProgressionBar.Instance.UpdateProgression(CurrentLevel, CurrentProgression, _LevelDef.CurrentProgressionRequired);


        ChangePhase(GamePhase.MAIN_MENU);
    }

    public GameObject _PlayerGroupPrefab;
    GameObject _PlayerGroup;


    #region GAME START - END
    public int PerfectsMade;
    int shots;
    int pointsInArow;
    int maxPointsInArow;
    int moneyBalls;
    int perfectInArow;
    int maxPerfectInArow;
    /// <summary>
    /// pointsArr holds one entry per shot index: 0 for no basket, 1 for a made shot and 2 for a
    /// perfect; AddScore reads the previous entry to continue streaks.
    /// </summary>
    int[] pointsArr;

    public bool[] GoalComplete;

    public bool MissionComplete;
   
    public int levelProgressionPoints;

    /// <summary>
    /// Runs when the phase changes to GAME. It destroys any previous player group, resets the score
    /// and per-game counters, and spawns a fresh group whose PlayerController becomes player.
    /// </summary>
    public void GameBegin()
    {
        if(_PlayerGroup != null)
        {
            Destroy(_PlayerGroup);
        }

        levelProgressionPoints = 0;
        ProgressionBar.Instance.UpdateProgression(CurrentLevel, CurrentProgression, _LevelDef.CurrentProgressionRequired);
        CurrentScore = 0;

        _PlayerGroup = Instantiate(_PlayerGroupPrefab);
        player = _PlayerGroup.GetComponentInChildren<PlayerController>();

        // 25 slots cover shot indexes 0 to 24; a fresh array means every earlier index counts as a
        // miss until a basket is scored there.
        pointsArr = new int[25];
        shots = maxPointsInArow = pointsInArow = maxPerfectInArow = perfectInArow = moneyBalls = 0;

        // One flag per mission goal; all stay false until CheckMissionComplete sets them.
        GoalComplete = new bool[missionData.goals.Length];

        // For example, a CurrentAccuracy of 1.25 gives 0.75.
        SliderUpdater.Instance.a = 2.0f - _IncrementalDefinition.CurrentAccuracy;
    }

    private int playCount = 0;
    public void GameEnd()
    {
        player.SetPant(true);
        // Career shots are credited at once; the results follow after the 3 s wait in GameEndCO.
        careerShoots += maxShots;
        StartCoroutine(GameEndCO());
    }

    IEnumerator GameEndCO()
    {
        yield return new WaitForSeconds(3f);
        CheckMissionComplete();
        PlayerPrefs.Save();
        player.SetPant(false);
        player.Win(MissionComplete);
        playCount++;
        // playCount counts finished games; ads show on every second one and the count then resets.
        if (playCount > 1)
        {
            AdsManager.Instance.ShowAds();
            playCount = 0;
        }
        // The mission result is computed and prefs are saved before COMPLETE, so screens shown by
        // that phase change see the final values.
        ChangePhase(GamePhase.COMPLETE);
    }
    #endregion

    #region Collider Trimming

    public void SetClothColliders(SphereCollider _col)
    {
        _basketCloth.sphereColliders = null;
        // The cloth ends up with exactly one sphere-collider pair, which uses the given collider
        // for both ends and replaces any earlier pairs.
        _basketCloth.sphereColliders = new ClothSphereColliderPair[1];
        ClothSphereColliderPair[] colliders = new ClothSphereColliderPair[1];
        colliders[0] = new ClothSphereColliderPair(_col,_col);

        _basketCloth.sphereColliders = colliders;
    }

    #endregion

    public void ShowTooSlow()
    {
        ShowHint(LeanLocalization.GetTranslationText("Too Slow"));
    }

    /// <summary>
    /// Scores without a shot index: accuracy above 0.9 is worth 3 and counts toward progression,
    /// anything else 1; streaks and money balls are not tracked here.
    /// </summary>
    public void AddScore()
    {
        audioSource.clip = throughNetAudio;
        if (PlayerPrefs.GetInt("SoundActive", 1) == 1)
        {
            audioSource.Play();
        }

        if (lastAccuracy > 0.9f)
        {
            CurrentScore += 3;
            levelProgressionPoints++;
        }
        else
        {
            CurrentScore += 1;
        }
        shotParticle.Play();
    }

    public GamePhase NewPhase { get; private set; }
    public GamePhase CurrentPhase { get; private set; }

    public delegate void OnGamePhaseChanged(GamePhase _oldPhase, GamePhase _newPhase);
    /// <summary>
    /// The event is static, so each subscriber must remove itself; UIManager does so in OnDestroy.
    /// </summary>
    public static event OnGamePhaseChanged onGamePhaseChanged;

    private void Update()
    {
        // Skybox rotation follows elapsed time and gains one per second.
        RenderSettings.skybox.SetFloat("_Rotation", Time.time * 1f);
    }

    public void ChangePhase(GamePhase _GamePhase)
    {
        // NewPhase is set before the event and CurrentPhase after it, so handlers see the old
        // phase in CurrentPhase and the new one in NewPhase; GameBegin runs only after every
        // handler has returned.
        NewPhase = _GamePhase;
        if (onGamePhaseChanged != null)
        {
            onGamePhaseChanged.Invoke(CurrentPhase, _GamePhase);
        }
        CurrentPhase = _GamePhase;

        switch (_GamePhase)
        {
            case GamePhase.MAIN_MENU:
                {
                    break;
                }
            case GamePhase.GAME:
                {
                    GameBegin();
                    break;
                }
            case GamePhase.PAUSE:
                {
                    break;
                }
            case GamePhase.COMPLETE:
                {
                    break;
                }
        }
    }

    public void CheckMissionComplete()
    {
        // MissionComplete starts true and is cleared by any goal whose counter is below its
        // target; a goal whose type matches no case below compares 0.
        MissionComplete = true;


        MissionData _missionData = missionData;

        for (int i = 0; i < _missionData.goals.Length; i++)
        {
            int value = 0;
            GoalData goal = _missionData.goals[i];

            switch (goal.type)
            {
                case GoalTypes.points:
                    {
                        value = CurrentScore;
                        break;
                    }                
                case GoalTypes.pointsInRow:
                    {
                        value = maxPointsInArow;
                        break;
                    }
                case GoalTypes.perfect:
                    {
                        // Perfect goals count perfect baskets through levelProgressionPoints,
                        // which AddScore raises once for each perfect.
                        value = levelProgressionPoints;
                        break;
                    }
                case GoalTypes.perfectInRow:
                    {
                        value = maxPerfectInArow;
                        break;
                    }
                case GoalTypes.moneyInGame:
                    {
                        value = moneyBalls;
                        break;
                    }
            }

            if (value >= goal.value)
            {
                GoalComplete[i] = true;
            }
            else
            {
                MissionComplete = false;
            }
        }

    }


    float lastAccuracy;

    public Vector3 PlayerStartPosition;

    public BallLauncher BallLauncher;

    /// <summary>
    /// The accuracy is recorded for the next AddScore call even when no text is shown. With
    /// jumpTimer 0.35, presses over 0.385 s show Slow and presses under 0.315 s show Fast. A press
    /// between those two limits, with accuracy up to 0.99, shows nothing.
    /// </summary>
    public void ShowHint(float accuracy, float pressTime)
    {
        lastAccuracy = accuracy;
        if (accuracy > 0.99)
        {
            perfectText.text = LeanLocalization.GetTranslationText("Perfect");
        }
        else if (pressTime > jumpTimer * 1.1)
        {
            perfectText.text = LeanLocalization.GetTranslationText("Slow");
        }
        else if (pressTime < jumpTimer * 0.9)
        {
            perfectText.text = LeanLocalization.GetTranslationText("Fast");
        }
        else
        {
            return;
        }


        perfectText.gameObject.SetActive(true);

        StartCoroutine(ShowHintCO());
    }

    public void ShowHint(string text)
    {
        perfectText.text = text;
        perfectText.gameObject.SetActive(true);

        StartCoroutine(ShowHintCO());
    }

    /// <summary>
    /// Only the latest hint's timer hides the text, so each text stays its full 1.5 s.
    /// </summary>
    int hintsShown;
    IEnumerator ShowHintCO()
    {
        int shown = ++hintsShown;
        yield return new WaitForSeconds(1.5f);
        if (shown == hintsShown)
            perfectText.gameObject.SetActive(false);
    }
    /// <summary>
    /// Scores the basket made at shot index 0 to 24. A perfect (accuracy above 0.98) is worth 2 and
    /// a normal make 1, before the money-ball and streak rules below adjust the score.
    /// </summary>
    public void AddScore(int index)
    {
        audioSource.clip = throughNetAudio;
        if (PlayerPrefs.GetInt("SoundActive", 1) == 1)
        {
            audioSource.Play();
        }
        SCORE_TYPE type = SCORE_TYPE.normal;

        int score = 1;
        if (lastAccuracy > 0.98f)
        {
            type = SCORE_TYPE.perfect;
            score = 2;
            levelProgressionPoints++;
            pointsArr[index] = 2;
            // A perfect that follows a non-perfect shot starts a new perfect streak at 1.
            if (index == 0 || pointsArr[index - 1] == 2)
            {
                perfectInArow++;
                if (perfectInArow > maxPerfectInArow)
                {
                    maxPerfectInArow = perfectInArow;
                }
            }
            else
            {
                perfectInArow = 1;
                maxPerfectInArow = Mathf.Max(maxPerfectInArow, perfectInArow);
            }
        }
        else
        {
            pointsArr[index] = 1;
        }

        // Money balls are the last shot of each group of five (indexes 4, 9 and 14) and every shot
        // from index 15 on; each counts for 2 and sets the type.
        if (index % 5 == 4 || index > 14)
        {
            type = SCORE_TYPE.moneyBall;
            moneyBalls++;
            score = 2;
        }

        // A streak continues only when the previous index holds a make; since pointsArr starts
        // zeroed, a missed or skipped index breaks it.
        if (index == 0 || pointsArr[index - 1] > 0)
        {
            pointsInArow++;
            if (pointsInArow > maxPointsInArow)
            {
                maxPointsInArow = pointsInArow;
            }
            // From the second make in a row, the score equals the streak length capped at 5: the
            // fourth straight make scores 4 and the seventh scores 5. On the second make, a
            // perfect or money ball keeps its type; from the third make on, every basket becomes
            // combo.
            if (pointsInArow > 1)
            {
                if (type == SCORE_TYPE.normal || pointsInArow > 2)
                {
                    type = SCORE_TYPE.combo;
                }
                score = pointsInArow;
                if (score > 5)
                {
                    score = 5;
                }
            }
        }
        else
        {
            pointsInArow = 1;
            maxPointsInArow = Mathf.Max(maxPointsInArow, pointsInArow);
        }

        shots++;
        CurrentScore += score;
        careerPoints++;
        InGameUI.Instance.UpdateComboText(type, score, pointsInArow);
        // Positive feedback shows for perfect, combo or money-ball baskets, but never at indexes
        // 4, 9, 14, 19 or 24.
        if (type != SCORE_TYPE.normal && index % 5 != 4)
        {
            ReinforcementController.Instance.ShowPositive();
        }

        Debug.Log(shots + " " + levelProgressionPoints + " " + moneyBalls + " " + pointsInArow + " " + perfectInArow);

        shotParticle.Play();
    }

    public int shotsPerLevel;

    public void AddCoins(float coins)
    {
        // The bonus is applied before truncation: 10 coins with a bonus of 1.5 adds 15, and 3
        // coins with a bonus of 1.5 adds 4.
        Coins += (int)(coins * _IncrementalDefinition.CurrentCoinBonus);
    }

    public void PlaySound(AudioClip clip)
    {
        audioSource.clip = clip;
        if (PlayerPrefs.GetInt("SoundActive", 1) == 1)
        {
            audioSource.Play();
        }
    }

    public void MissBall(int index)
    {
    }

    public void Airball()
    {
    }

    /// <summary>
    /// Adds the offline earnings multiplied by times, so times 2 doubles them, then resets the
    /// offline timestamp to now (the assigned 0 is not used). Nothing happens when the earnings are
    /// 0 or less.
    /// </summary>
    public void ClaimOfflineEarnings(float times = 1)
    {
        int _offlineEarnings = _IncrementalDefinition.OfflineEarnings;
        if (_offlineEarnings > 0)
        {
            Coins += _offlineEarnings * times;
            OfflineTime = 0;
        }
    }
}
