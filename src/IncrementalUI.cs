/*
 * Lets the player buy three upgrades (accuracy, coin and offline level) with coins, or get one of
 * them free by watching a reward video. Show and every purchase call RefreshState, which sets each
 * button by affordability, redraws levels and costs, and picks at most one item to offer for a
 * video. Each click handler either starts the video or applies the upgrade. After a completed
 * video, the handler calls itself again with isRvClick set, so that second pass raises the level
 * without charging coins.
 */
using System.Runtime.CompilerServices;
using DG.Tweening;
using StarkSDKSpace;
using System;
using UnityEngine;
using UnityEngine.UI;
using TalraTia.Tech;
using TMPro;

public class IncrementalUI : View<IncrementalUI>
{
    public TextMeshProUGUI _accuracyLv;
    public TextMeshProUGUI _accuracyCost;
    public TextMeshProUGUI _coinsLv;
    public TextMeshProUGUI _coinsCost;
    public TextMeshProUGUI _offlineLv;
    public TextMeshProUGUI _offlineCost;

    public Button _accuracyButton;
    public Button _coinsButton;
    public Button _offlineButton;

    public IncrementalItem[] incrementalItems;

    /// <summary>
    /// True only during the nested call made after a completed video; it tells the click handlers
    /// to skip the coin charge.
    /// </summary>
    private bool isRvClick;

    private void Start()
    {
        Hide();
    }
    public override void Show([CallerFilePath] string callerFilePath = "")
    {
        // The state is refreshed before the base show so the panel appears with current costs and
        // button states.
        RefreshState();
        base.Show(callerFilePath);
        AdsManager.Instance.HideBanner();
    }

    void RefreshState()
    {
        float coins = GameManager.Instance.Coins;
        _accuracyButton.interactable = coins >= GameManager.Instance._IncrementalDefinition.CurrentAccuracyCost;
        _coinsButton.interactable = coins >= GameManager.Instance._IncrementalDefinition.CurrentCoinCost;
        _offlineButton.interactable = coins >= GameManager.Instance._IncrementalDefinition.CurrentOfflineCost;

        _accuracyLv.SetText($"lv {GameManager.Instance.AccuracyLevel}");
        _coinsLv.SetText($"lv {GameManager.Instance.CoinsLevel}");
        _offlineLv.SetText($"lv {GameManager.Instance.OfflineLevel}");

        _accuracyCost.SetText($"{GameManager.Instance._IncrementalDefinition.CurrentAccuracyCost}");
        _coinsCost.SetText($"{GameManager.Instance._IncrementalDefinition.CurrentCoinCost}");
        _offlineCost.SetText($"{GameManager.Instance._IncrementalDefinition.CurrentOfflineCost}");

        // One random index is chosen only when a video is ready, else -1 so no item is marked;
        // with three items and a ready video, index 0, 1 or 2 gets the video offer and the others
        // are cleared.
        int rvIndex = AdsManager.Instance.IsRewardVideoReady() ? UnityEngine.Random.Range(0, incrementalItems.Length) : -1;
        for (int i=0;i< incrementalItems.Length; i++)
        {
            incrementalItems[i].SetRv(i == rvIndex);
        }
    }

    public void AccuracyClick()
    {
        // Item 0 stands for accuracy, as items 1 and 2 do for coins and offline in the handlers
        // below; if the video is declined or fails, nothing changes.
        if (incrementalItems[0].IsRv)
        {
            AdsManager.Instance.ShowRewardVideo((check) =>
            {
                if (check)
                {
                    incrementalItems[0].SetRv(false);
                    isRvClick = true;
                    AccuracyClick();
                    isRvClick = false;
                }
            });
            return;
        }
        
        if (!isRvClick)
        {
            // The cost is read and charged before the level is raised, and RefreshState afterwards
            // redraws the new level and cost and rolls the video offer again.
            GameManager.Instance.Coins -= GameManager.Instance._IncrementalDefinition.CurrentAccuracyCost;
        }
        GameManager.Instance.AccuracyLevel += 1;
        _accuracyLv.transform.DOPunchScale(Vector3.one * 1.1f, 0.2f, 1, 1f);
        RefreshState();
    }

    public void CoinsClick()
    {
        if (incrementalItems[1].IsRv)
        {
            AdsManager.Instance.ShowRewardVideo((check) =>
            {
                if (check)
                {
                    incrementalItems[1].SetRv(false);
                    isRvClick = true;
                    CoinsClick();
                    isRvClick = false;
                }
            });
            return;
        }

        if (!isRvClick)
        {
            GameManager.Instance.Coins -= GameManager.Instance._IncrementalDefinition.CurrentCoinCost;
        }
        GameManager.Instance.CoinsLevel += 1;
        _coinsLv.transform.DOPunchScale(Vector3.one * 1.1f, 0.2f, 1, 1f);
        RefreshState();
    }

    public void OfflineClick()
    {
        if (incrementalItems[2].IsRv)
        {
            AdsManager.Instance.ShowRewardVideo((check) =>
            {
                if (check)
                {
                    incrementalItems[2].SetRv(false);
                    isRvClick = true;
                    OfflineClick();
                    isRvClick = false;
                }
            });
            return;
        }

        if (!isRvClick)
        {
            GameManager.Instance.Coins -= GameManager.Instance._IncrementalDefinition.CurrentOfflineCost;
        }
        GameManager.Instance.OfflineLevel++;
        _offlineLv.transform.DOPunchScale(Vector3.one * 1.1f, 0.2f, 1, 1f);
        RefreshState();
    }

}
