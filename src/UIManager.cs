/*
 * Shows or hides the menu, mission, progression, score and incremental screens, and the ad banner,
 * to match the game phase by listening to GameManager's phase event. Each screen is optional, and
 * a missing singleton instance is skipped.
 */
using UnityEngine;
using TalraTia.Tech;

public class UIManager : SingletonMB<UIManager>
{
    void Awake()
    {
        HideAll();
        // The event is static, so it is removed in OnDestroy; otherwise it would keep calling this
        // object after it is destroyed.
        GameManager.onGamePhaseChanged += OnGamePhaseChanged;
    }

    void OnDestroy()
    {
        GameManager.onGamePhaseChanged -= OnGamePhaseChanged;
    }

    private void OnGamePhaseChanged(GamePhase _oldPhase, GamePhase _newPhase)
    {
        
        // The mission screen shows in COMPLETE and MAIN_MENU, and the banner hides only during
        // GAME.
        MissionShow(_newPhase == GamePhase.COMPLETE || _newPhase == GamePhase.MAIN_MENU);

        if (_newPhase == GamePhase.GAME)
        {
            AdsManager.Instance.HideBanner();
        }
        else
        {
            AdsManager.Instance.ShowBanner();
        }

        // Every listed screen gets an explicit show or hide on each change, so PAUSE hides them
        // all while the banner stays visible.
        MainMenuShow(_newPhase == GamePhase.MAIN_MENU);
        ProgressionShow(_newPhase == GamePhase.COMPLETE);
        ScoreShow(_newPhase == GamePhase.GAME);
        IncrementalShow(_newPhase == GamePhase.MAIN_MENU);
    }
    
    private void GameCompleteShow(bool show)
    {
        if(GameComplete.Instance != null)
        {
            if(show)
            {
                GameComplete.Instance.Show();
            }
            else
            {
                GameComplete.Instance.Hide();
            }
        }
    }

    private void MainMenuShow(bool show)
    {
        if (MainMenuScreen.Instance != null)
        {
            if (show)
            {
                MainMenuScreen.Instance.Show();
            }
            else
            {
                MainMenuScreen.Instance.Hide();
            }
        }
    }

    private void ProgressionShow(bool show)
    {
        if (ProgressionBar.Instance != null)
        {
            if (show)
            {
                ProgressionBar.Instance.Show();
            }
            else
            {
                ProgressionBar.Instance.Hide();
            }
        }
    }

    private void ScoreShow(bool show)
    {
        if (ScoreUI.Instance != null)
        {
            if (show)
            {
                ScoreUI.Instance.Show();
            }
            else
            {
                ScoreUI.Instance.Hide();
            }
        }
    }

    private void MissionShow(bool show)
    {
        if (MissionComplete.Instance != null)
        {
            if (show)
            {
                MissionComplete.Instance.Show();
            }
            else
            {
                MissionComplete.Instance.Hide();
            }
        }
    }

    private void IncrementalShow(bool show)
    {
        if (IncrementalUI.Instance != null)
        {
            if (show)
            {
                IncrementalUI.Instance.Show();
            }
            else
            {
                IncrementalUI.Instance.Hide();
            }
        }
    }

    /// <summary>
    /// Only the game-complete screen is hidden at startup; the other screens are set by the first
    /// phase change.
    /// </summary>
    private void HideAll()
    {
        if (GameComplete.Instance != null)
        {
            GameComplete.Instance.Hide();
        }
        
    }
}
