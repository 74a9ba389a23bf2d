/*
 * Main menu view that starts visible, shows the saved high score, and moves the game into play
 * when the start button is pressed.
 */
using System.Runtime.CompilerServices;
using TMPro;
using UnityEngine;
using TalraTia.Tech;

public class MainMenuScreen : View<MainMenuScreen>
{
    public TextMeshProUGUI _highScoreText;


    protected override void Init()
    {
        // Sets the visible flag and canvas group directly instead of calling Show, so the menu is
        // on screen and clickable from the first frame.
        m_Visible = true;
        m_Group.alpha = 1f;
        m_Group.interactable = true;
        m_Group.blocksRaycasts = true;
    }

    public override void Show([CallerFilePath] string callerFilePath = "")
    {
        if(GameManager.Instance != null)
        {
            _highScoreText.text = $"{GameManager.Instance.HighScore}";
        }

        base.Show(callerFilePath);
    }

    private void Start()
    {
        if(GameManager.Instance != null)
        {
            _highScoreText.text = $"{GameManager.Instance.HighScore}";
        }
    }

    public void StartButtonClicked()
    {
        if(HoopGameManager.Instance != null)
        {
            HoopGameManager.Instance.ShowingMainMenu = false;
        }

        if(GameManager.Instance != null)
        {
            GameManager.Instance.ChangePhase(GamePhase.GAME);
        }
    }
}
