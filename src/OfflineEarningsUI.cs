/*
 * Offers the coins earned while away when the game starts: Start shows the panel with the amount
 * if it is above zero, and otherwise hides it. Claiming plays a one-second coin animation, then
 * asks GameManager to pay the earnings times a multiplier and hides the panel; the normal button
 * uses 1 and a completed reward video uses 4.
 */
using DG.Tweening;
using StarkSDKSpace;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using TalraTia.Tech;

public class OfflineEarningsUI : View<OfflineEarningsUI>
{
    public TextMeshProUGUI _coinsText;
    public Button _rvButton;
    public Animation _coinsAnimation;

    void Start()
    {
        int offlineCash = GameManager.Instance._IncrementalDefinition.OfflineEarnings;

        if (offlineCash > 0)
        {
            _coinsText.SetText($"{offlineCash}");
            Show();
        }
        else
        {
            Hide();
        }
    }

    public void ClaimClick()
    {
        StartCoroutine(ClaimCO(1));
    }

    IEnumerator ClaimCO(int times)
    {
        _coinsAnimation.gameObject.SetActive(true);
        yield return new WaitForSeconds(1);
        _coinsAnimation.gameObject.SetActive(false);
        GameManager.Instance.ClaimOfflineEarnings(times);
        Hide();
    }

    public void OnRVClicked()
    {
        AdsManager.Instance.ShowRewardVideo((check) =>
        {
            if (check)
            {
                StartCoroutine(ClaimCO(4));
            }
        });
    }

    /// <summary>
    /// Checked every frame so the video button follows ad availability.
    /// </summary>
    protected override void Update()
    {
        _rvButton.interactable = AdsManager.Instance.IsRewardVideoReady();
        base.Update();
    }
}
