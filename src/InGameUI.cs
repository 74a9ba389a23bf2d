/*
 * Shows the coin count and a short-lived score popup during play, and opens the mission and
 * settings views on request. Other code pushes new totals through UpdateScore and each scoring
 * event through UpdateComboText, which activates the popup text and starts a timer coroutine to
 * hide it again.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using TalraTia.Tech;
using TMPro;
using DG.Tweening;

public class InGameUI : View<InGameUI>
{
    public TextMeshProUGUI _coinsText;
    public TextMeshProUGUI _comboText;

    void Start()
    {
        // The null check lets the view start without a GameManager; the coin text then keeps
        // whatever value the scene gave it.
        if(GameManager.Instance != null)
        {
            _coinsText.text = $"{GameManager.Instance.Coins}"; 
        }
        Show();
    }

    public void UpdateScore(int value)
    {
        _coinsText.transform.DOPunchScale(Vector3.one * 1.1f, 0.2f, 1, 1f);
        _coinsText.text = $"{value}";
    }

    public void ShowObjective()
    {
        MissionComplete.Instance.Show();
    }

    public void ShowSettings()
    {
        SettingUI.Instance.Show();
    }

    public void UpdateComboText(SCORE_TYPE type, int score, int combo = 1)
    {
        // Score types without a case keep this plain text; for example, type combo with score 20
        // and combo 3 becomes the translated "Combo" followed by X3 +20.
        string text = $"+ {score}";

        switch (type)
        {
            case SCORE_TYPE.perfect:
                text = $"{Lean.Localization.LeanLocalization.GetTranslationText("Perfect")} +{score}";
                break;
            case SCORE_TYPE.moneyBall:
                text = $"{Lean.Localization.LeanLocalization.GetTranslationText("MoneyBall")} +{score}";
                break;
            case SCORE_TYPE.combo:
                text = $"{Lean.Localization.LeanLocalization.GetTranslationText("Combo")} X{combo} +{score}";
                break;
        }

        _comboText.text = text;
        _comboText.gameObject.SetActive(true);
        StartCoroutine(_FadeComboText());
    }

    // Only the latest text's timer hides it, so each text stays its full 1.5 seconds.
    int _combosShown;
    IEnumerator _FadeComboText()
    {
        int shown = ++_combosShown;
        yield return new WaitForSeconds(1.5f);
        if (shown == _combosShown)
            _comboText.gameObject.SetActive(false);
    }
}
