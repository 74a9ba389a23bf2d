using System.Runtime.CompilerServices;
using TMPro;
using UnityEngine;
using TalraTia.Tech;

public class MainMenuScreen : View<MainMenuScreen>
{
    public TextMeshProUGUI _highScoreText;


    /// <summary>
    /// Unlike other views, the main menu starts visible and interactable.
    /// </summary>
    protected override void Init()
    {
        m_Visible = true;
        m_Group.alpha = 1f;
        m_Group.interactable = true;
        m_Group.blocksRaycasts = true;
    }

    /// <summary>
    /// The high score is reread on every Show, since it may have changed during a level.
    /// </summary>
    public override void Show([CallerFilePath] string callerFilePath = "")
    {
        if(SingletonMB<GameManager>.Instance != null)
        {
            _highScoreText.text = $"{SingletonMB<GameManager>.Instance.HighScore}";
        }

        base.Show(callerFilePath);
    }

    private void Start()
    {
        if(SingletonMB<GameManager>.Instance != null)
        {
            _highScoreText.text = $"{SingletonMB<GameManager>.Instance.HighScore}";
        }
    }

    public void StartButtonClicked()
    {
        if(SingletonMB<HoopGameManager>.Instance != null)
        {
            SingletonMB<HoopGameManager>.Instance.ShowingMainMenu = false;
        }

        if(SingletonMB<GameManager>.Instance != null)
        {
            SingletonMB<GameManager>.Instance.ChangePhase(GamePhase.GAME);
        }
    }
}
