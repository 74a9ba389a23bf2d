/*
 * Runs one basketball shooting match as a singleton. Start loads saved progress from PlayerPrefs,
 * picks the game mode from the A/B flags and places the player and the AI opponent. Ball scripts
 * report each shot through ShootAccuracy, AddScore or AddOpponentScore and MissBall or
 * OpponentMissBall, which record per-shot results and counters and then call CheckGameEnd. GameEnd
 * saves career stats and the high score, raises an MMGameEvent with the match stats and shows the
 * result screen three seconds later. Restarting reloads the active scene, so only static fields
 * and PlayerPrefs carry over between matches.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TalraTia.Tech;
using MoreMountains.Tools;
using UnityEngine.SceneManagement;
using Cinemachine;
using TMPro;

public class HoopGameManager : TalraTia.Tech.SingletonMB<HoopGameManager>, MMEventListener<MMGameEvent>
{
	public Text textScore;
	public Text textHighScore;
	public AudioClip throughNetAudio;
	AudioSource audioSource;
	public WinUI endUI,simplifiedEndUI;
	public GameObject achievementsUI;
	
	public float jumpTimer = 0.35f;
	public float defendJumpTimer = 0.75f;
	
	public ParticleSystem shotParticle;
	
	public GameObject redDot;
	
	public Text perfectText;

	public PlayerController player;
	public AiPlayerController opponent;
	public Material[] Skyboxes;
	public int skyboxIndex;
	public Text coinText;

	public Text levelText;
	public GameObject MainMenu;
	public Slider levelSlider;
	
	public int shotsPerPos = 5;
	public int maxShots = 25;

	public GameObject tutorialPress, tutorialRelease;
	public Text textTutorial1, textTutorial2;

	
	public GameObject playerGroup1, playerGroup2, playerGroup3;
	public CinemachineVirtualCamera cameraDefend;
	public Transform playerPos1, playerPos2,opponentPos2,playerPos3,opponentPos3;
	public GameObject[] characterAvaters;
	
	public BallLauncher ballLauncher;
	
	public Transform lookTarget;
	
	public BallPool ballPool;
	public BallPool playerBallHolder2,playerBallHolder3,opponentBallHolder2,opponentBallHolder3;
	
	public RankUI rankUI;
	public GameObject loseUI;
	
	public TextMeshProUGUI highScoreText;
	
	int highScore
	{
		get { return _highScore;}
		// Setting the high score also refreshes its TextMeshPro label, which keeps the stored
		// value and the shown value in step.
		set { _highScore = value; highScoreText.text = "" + _highScore; }
	}

	public GameMode gameMode;
	public ControlType controlType;
	
	protected void Awake()
	{
		// Awake runs before Start, so the control switch in Start sees Hold and writes the
		// press-and-hold tutorial texts.
		controlType = ControlType.Hold;
	}
	
	private void Start()
	{
		
		// Only one of the two end screens is kept, and endUI points at that one for the rest of
		// the match.
		if (ABTestController.SimplifiedUI)
		{
			Destroy(endUI.gameObject);
			endUI = simplifiedEndUI;
		}
		else
		{
			Destroy(simplifiedEndUI.gameObject);
		}
		endUI.gameObject.SetActive(false);

		Application.targetFrameRate = 60;
		// Random.Range with ints excludes its maximum, so this picks a skybox from 0 to 4 and
		// needs at least five entries.
		RenderSettings.skybox = Skyboxes[Random.Range(0, 5)];
		
		audioSource = GetComponent<AudioSource>();
		// firstPlay defaults to 1 on a fresh install, and the first finished match sets it to 0.
		firstPlay = PlayerPrefs.GetInt("firstPlay", 1);
		exp = PlayerPrefs.GetInt("exp", 0);
		level = PlayerPrefs.GetInt("level", 1);
		// Adding zero only refreshes the level label and slider, because UpdateExp saves exp only
		// for positive values.
		UpdateExp(0);

		highScore = PlayerPrefs.GetInt("highScore", 0);
		careerPoints = PlayerPrefs.GetInt("careerPoints", 0);
		careerShoots = PlayerPrefs.GetInt("careerShoots", 0);
		coins = PlayerPrefs.GetInt("coins", 0);
		coinText.text = "" + coins;
		
		textHighScore.text = "HighScore: " + highScore.ToString();
		// A first-time player skips the main menu and goes straight to a tutorial.
		if (FirstPlay() == 1)
		{
			ShowingMainMenu = false;
		}
		else
		{
			ShowingMainMenu = true;
		}
		
		
		if (FirstPlay() == 1)
		{
			if (ABTestController.ImprovedTutorial) 
				TutorialManager.Instance.ShowStartTutorial();
			else
				HoopGameManager.Instance.tutorialPress.SetActive(true);
		}
		
		switch (controlType)
		{
			case ControlType.DoubleTap:
				textTutorial1.text = "Tap to jump";
				textTutorial2.text = "Tap again to shoot when close to the apex";
				break;
			case ControlType.Hold:
				textTutorial1.text = "Press and Hold";
				textTutorial2.text = "Release when the bar is full!\n\nThat' it! ";
				break;
		}

		if (ABTestController.AiMode1)
		{
			gameMode = GameMode.ai_mode_1;
		}else if (ABTestController.AiMode2)
		{
			gameMode = GameMode.ai_mode_2;
		}
		else
		{
			gameMode = GameMode.single;
		}
		
		switch (gameMode)
		{
			case GameMode.single:
				playerGroup1.SetActive(true);
				playerGroup2.SetActive(false);
				playerGroup3.SetActive(false);
				maxShots = 25;
				
				break;
			case GameMode.ai_mode_1:
				playerGroup1.SetActive(false);
				playerGroup2.SetActive(true);
				playerGroup3.SetActive(false);
				
				
				player = characterAvaters[0].GetComponent<PlayerController>();
				player.transform.position = playerPos2.position;
				player.gameObject.SetActive(true);
				player.ballPool = playerBallHolder2;
				
				
				
				// Index 0 is the player's avatar, so the opponent comes from the others:
				// Random.Range(1, n) yields 1 to n-1.
				opponent = characterAvaters[Random.Range(1, characterAvaters.Length)].GetComponent<AiPlayerController>();
				opponent.transform.position = opponentPos2.position;
				opponent.gameObject.SetActive(true);
				opponent.isDefender = false;
				opponent.ballPool = opponentBallHolder2;
				
				maxShots = 5;
				break;
			// Here the opponent starts as defender, and CheckGameEnd swaps roles and positions
			// once the player has taken maxShots.
			case GameMode.ai_mode_2:
				playerGroup1.SetActive(false);
				playerGroup2.SetActive(false);
				playerGroup3.SetActive(true);
				maxShots = 5;
				player = characterAvaters[0].GetComponent<PlayerController>();
				player.transform.position = playerPos3.position;
				player.gameObject.SetActive(true);
				player.ballPool = playerBallHolder3;
 
				
				opponent = characterAvaters[Random.Range(1, characterAvaters.Length)].GetComponent<AiPlayerController>();
				opponent.transform.position = opponentPos3.position;
				opponent.transform.rotation = opponentPos3.rotation;
				opponent.gameObject.SetActive(true);
				opponent.ballPool = opponentBallHolder3;
				opponent.isDefender = true;
				
				break;
		}
		
		UpdateScoreText();
	}
	
	

	public bool ShowingMainMenu
	{
		get => _showingMainMenu;
		set
		{
			_showingMainMenu = value;
			// The menu and the high score are shown together, and the score and level labels take
			// the opposite visibility.
			MainMenu.SetActive(value);
			textScore.gameObject.SetActive(!value);
			highScoreText.gameObject.SetActive(value);
			levelText.gameObject.SetActive(!value);

		}
	}

	public static int firstPlay;
	int exp;
	int level = 1;
	bool _showingMainMenu;


	public static int FirstPlay()
	{
		return firstPlay;
	}
	
	public void UpdateExp(int value)
	{
		exp +=value;
		// Exp wraps at 100 and rises by at most one level per call: 90 exp plus 20 gives one more
		// level, exp 10 and a slider at 0.1. A level-up saves the level and builds new ranks.
		if (exp >= 100)
		{
			level++;
			exp -= 100;
			PlayerPrefs.SetInt("level", level); 
            RankManager.GenerateNewRanks();
		}
		if(value > 0)
			PlayerPrefs.SetInt("exp", exp);
		levelText.text = "Level " + level;			
		levelSlider.value = exp/100f;
	}

	int score;
	public int _highScore = 0;
	int money;
	int perfect;
	int perfectInRow;
	int pointsInRow;
	int longestPerfect;
	int longestStreak;
	
	int shoots;
	int opponentShoots;
	int coins;

	int opponentScore;
	bool changeSide;
	bool newBest;

	int careerShoots;
	int careerPoints;
	/// <summary>
	/// Holds the result of each shot by its index: -1 while the ball is in flight, 0 for a miss, 1
	/// for a point, 2 for a money ball. Indices must stay below 25.
	/// </summary>
	int[] pointsArr = new int[25];
	
	int[] opponentPointsArr = new int[25];

	public void GameBegin()
	{
		// gameStatus is static, so the value set here survives the scene reload that follows.
		gameStatus = 1;
		score = 0;
		endUI.gameObject.SetActive(false);
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
	}

	private static int gameStatus;
	public static int GetGameStatus()
	{
		return gameStatus;
	}

	void CheckGameEnd()
	{
		// The player's count must equal maxShots exactly. In single mode the opponent's count is
		// ignored.
		if (shoots == maxShots && opponentShoots == maxShots || (shoots == maxShots && gameMode == GameMode.single))
		{
			GameEnd();
		}else if (gameMode == GameMode.ai_mode_2 && shoots == maxShots && changeSide == false)
		{
			changeSide = true;
			cameraDefend.gameObject.SetActive(true);
			
			var tempPos = player.transform.position;
			var tempRot = player.transform.rotation;

			player.transform.position = opponent.transform.position;
			player.transform.rotation = opponent.transform.rotation;
			
			opponent.transform.position = tempPos;
			opponent.transform.rotation = tempRot;
			
			player.isDefender = !player.isDefender;
			
			opponent.SetDefender(!opponent.isDefender);
			
			player.ballPool.ResetBallPosition();
		}
	}

	public void GameEnd()
	{
		// In ai_mode_2 the match can only end after the swap, so a call before it does nothing.
		if (gameMode != GameMode.ai_mode_2 || (gameMode == GameMode.ai_mode_2 && changeSide))
		{
			firstPlay = 0;
			PlayerPrefs.SetInt("firstPlay", 0);
			
			gameStatus = 0;

			// Career shots grow by maxShots for each finished match.
			careerShoots += maxShots;
			PlayerPrefs.SetInt("careerShoots", careerShoots); 
			PlayerPrefs.SetInt("careerPoints", careerPoints);

			// Equalling the high score does not count as a new best.
			newBest = score > highScore;
			if (newBest)
			{
				highScore = score;
				PlayerPrefs.SetInt("highScore", highScore);
				textHighScore.text = "HighScore: " + highScore.ToString();
			}
			PlayerPrefs.Save();

			if (gameMode == GameMode.single)
			{
				player.SetPant(true);
			}
			else
			{
				// Each side is told whether it won, and on a tie neither is told true.
				player.Win(score > opponentScore);
				opponent.Win(score < opponentScore);
			}

			MMGameEvent.Trigger(maxShots, score, perfect, money,longestStreak,longestPerfect);
			StartCoroutine(GameEndCO());
		}
		
	}

	IEnumerator GameEndCO()
	{
		yield return new WaitForSeconds(3);
		if(gameMode == GameMode.single)
		{
			endUI.ShowResult(newBest);
		}else
		{
			// A tie shows the lose screen.
			if (score > opponentScore)
				rankUI.gameObject.SetActive(true);
			else
			{
				loseUI.SetActive(true);
			}
		}
	}


	public void ShowAchievementUI(bool show)
	{
		redDot.SetActive(false);
		achievementsUI.SetActive(show);
	}

	/*
	 * isPlayer true player shoot false opponent shoot
	 */
	public void ShootBegin(int index, bool isPlayer)
	{
		// Marks the shot as in flight with -1, which MissBall and OpponentMissBall require before
		// they count a miss.
		if (isPlayer)
		{
			pointsArr[index] = -1;
		}
		else
		{
			opponentPointsArr[index] = -1;
		}
	}

	public void ShowTooSlow()
	{
		perfectText.text = "Too Slow";
		perfectText.gameObject.SetActive(true);
		StartCoroutine(ShowHintCO());
	}
	
	void ShowHint(float accuracy, float pressTime)
	{
		//100% do not show any text if the perfect is a reward
		if(ABTestController.HapticsRewardsWording && accuracy > 0.95 && 
		   PlayerController.Instance.shots % shotsPerPos != 0)
		{
			// With the rewards wording test on, a near-perfect shot gets positive feedback instead
			// of a hint, as long as the player's shot count is not a multiple of shotsPerPos.
			ReinforcementController.Instance.ShowPositive(1.3f);
			return;
		}
		
		
		// With jumpTimer 0.35, a press over 0.385 s reads Slow and one under 0.315 s reads Fast. A
		// press in between shows no text unless accuracy is above 0.99.
		if (accuracy > 0.99)
			perfectText.text = "Perfect";
		else if (pressTime > jumpTimer*1.1)
		{
			perfectText.text = "Slow";
		}
		else if (pressTime < jumpTimer*0.9)
		{
			perfectText.text = "Fast";
		}else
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

	// Only the latest hint's timer hides the text, so each text stays its full 1.5 s.
	int hintsShown;
	IEnumerator ShowHintCO()
	{
		int shown = ++hintsShown;
		yield return new WaitForSeconds(1.5f);
		if (shown == hintsShown)
			perfectText.gameObject.SetActive(false);
	}
	
	public void ShootAccuracy(float accuracy, int index, float pressTime)
	{
		// A positive press time marks a player shot. The opponent's shots pass zero or less and
		// show no hint.
		ShootBegin(index, pressTime > 0);
		if(pressTime > 0)
			ShowHint(accuracy, pressTime);
		
		// longestPerfect keeps the best run of perfects, and any shot at 0.99 or below resets
		// perfectInRow.
		if (accuracy > 0.99)
		{
			perfect++;
			perfectInRow++;
			if (longestPerfect < perfectInRow)
				longestPerfect = perfectInRow;
			Debug.Log("perfect " + perfect + " " + perfectInRow);
		}
		else
		{
				perfectInRow = 0;
		}
	}

	public void AddScore(int index, bool isBonus = false)
	{
		// A bonus adds one point only: no shot is counted, no sound plays and the streak is
		// untouched.
		score++;
		if(!isBonus)
		{
            audioSource.clip = throughNetAudio;
            if(PlayerPrefs.GetInt("SoundActive", 1) == 1)
            {
                audioSource.Play();
            }
			pointsArr[index] = 1;
			
			shoots ++;
			careerPoints++;
			
			// Index 20 and up and every fifth shot are money balls worth 2. Index 4 gives (4+1)%5
			// == 0, so score rises by 2 and pointsArr holds 2.
			if (index >= 20 || ((index + 1) % 5) == 0)
			{
				score ++;
				money ++;
				pointsArr[index] = 2;
				Debug.Log("money:" + money);
			}
            pointsInRow++;
			if (longestStreak < pointsInRow)
				longestStreak = pointsInRow;
			shotParticle.Play();
			CheckGameEnd();
		}
		UpdateScoreText();
	}

	public void AddOpponentScore(int index, bool isBonus = false)
	{
		if (!isBonus)
		{
			// The opponent's last shot is worth 2: with maxShots 5, index 4 scores 2 and any other
			// index scores 1.
			int points = (index == HoopGameManager.Instance.maxShots - 1) ? 2 : 1;
			opponentScore += points;
			opponentShoots++;
			opponentPointsArr[index] = points;
			UpdateScoreText();
			CheckGameEnd();
		}else
		{
			opponentScore ++;
			UpdateScoreText();
		}
	}

	void UpdateScoreText()
	{
		if (gameMode == GameMode.single)
			textScore.text = score.ToString();
		else
			textScore.text = score.ToString() + " : " + opponentScore.ToString();
	}

	public void PlaySound(AudioClip clip)
	{
		audioSource.clip = clip;
		if (PlayerPrefs.GetInt("SoundActive", 1) == 1)
		{
			audioSource.Play();
		}
	}
	


	public void MissBall(int index, GameObject ball)
	{
		// Only a shot still in flight counts as a miss, so a ball that already scored, or a second
		// collision for the same shot, is ignored. A miss also ends the current scoring streak
		// after recording it.
		if (pointsArr[index] == -1)
		{
			pointsArr[index] = 0;
			
			if (longestStreak < pointsInRow)
				longestStreak = pointsInRow;
			pointsInRow = 0;
			shoots ++;
			CheckGameEnd();
		}
	}

	public void OpponentMissBall(int index, GameObject ball)
	{
		if (opponentPointsArr[index] == -1)
		{
			opponentPointsArr[index] = 0;
			opponentShoots++;
			CheckGameEnd();
		}
	}

	public void Airball()
	{
	}


	public void ClaimReward(GameObject btn)
	{
		// Grants 20 exp, 20 coins and 20 rank points and hides the button. Two seconds later the
		// rank screen closes and the match restarts.
		UpdateExp(20);
		AddCoin(20);
		RankManager.UpdatePlayerScore(20);
		rankUI.Refresh();
		btn.SetActive(false);

		StartCoroutine(ClaimRewardCO());
	}

	IEnumerator ClaimRewardCO()
	{
		yield return new WaitForSeconds(2);
		rankUI.gameObject.SetActive(false);
		GameBegin();
	}

	protected virtual void OnEnable()
	{
		// Events are received only while the manager is enabled. An UpdateAchievementUI event
		// lights the achievements red dot.
		this.MMEventStartListening<MMGameEvent>();
	}

	protected virtual void OnDisable()
	{
		this.MMEventStopListening<MMGameEvent>();
	}
	public void OnMMEvent(MMGameEvent eventType)
	{
		switch (eventType.EventName)
		{
			case "UpdateAchievementUI":
				redDot.SetActive(true);
				break;
		}
	}
	#region Achievement

	public int GetScore()
	{
		return this.score;
	}
	
	public int GetShoots()
	{
		return this.shoots;
	}
	
	public int GetMoneyBalls()
	{
		return this.money;
	}
	
	public int GetPerfects()
	{
		return this.perfect;
	}
	
	public int GetLongestStreak()
	{
		return this.longestStreak;
	}
	
	public int GetCareerShoots()
	{
		return this.careerShoots;
	}
	
	public int GetCareerPoints()
	{
		return this.careerPoints;
	}
	
	public int GetBest()
	{
		return this.highScore;
	}

	public void AddCoin(int value)
	{
		// Coins are written to PlayerPrefs and saved on every change.
		coins += value;
		coinText.text = ""+coins;
		PlayerPrefs.SetInt("coins", coins);
		PlayerPrefs.Save();
	}
	
	#endregion
	
	private void Update()
	{
		// The rotation follows Time.time, so the skybox turns one unit for every second of play.
		RenderSettings.skybox.SetFloat("_Rotation", Time.time * 1f);			
	}
}
