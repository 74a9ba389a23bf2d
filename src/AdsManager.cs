/*
 * Wraps Unity Ads. Start registers this object as the ads listener, initializes with the game id,
 * places the banner at bottom centre and starts a coroutine that shows the banner once its
 * placement is ready. Interstitial and rewarded videos are shown by placement id. A rewarded show
 * stores a callback that OnUnityAdsDidFinish invokes with the outcome, while the ready, error and
 * start callbacks do nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TalraTia.Tech;
using UnityEngine.Advertisements;
using System;

public class AdsManager : SingletonMB<AdsManager>, IUnityAdsListener
{
    string  gameId = "YOUR_UNITY_ADS_GAME_ID";
    /// <summary>
    /// The placement ids are passed straight to Advertisement, so they must match placements set up
    /// for this game id.
    /// </summary>
    readonly string  PlacementIdReward = "rewardedVideo";
    readonly string  PlacementIdNonReward = "video";
    readonly string  PlacementIdBanner = "banner";
    bool testMode = false;
    void Start()
    {
        Advertisement.AddListener(this);
        Advertisement.Initialize(gameId, testMode);

        Advertisement.Banner.SetPosition(BannerPosition.BOTTOM_CENTER);
        StartCoroutine(ShowBannerWhenReady());
    }

    IEnumerator ShowBannerWhenReady () {
        // Polls every half second and shows the banner once, when the placement reports ready.
        while (!Advertisement.IsReady (PlacementIdBanner)) {
            yield return new WaitForSeconds(0.5f); 
        }
        ShowBanner();
    }

    public void ShowBanner(){
        Advertisement.Banner.Show (PlacementIdBanner);
    }

    public void HideBanner(){
        Advertisement.Banner.Hide();
    }

    public void ShowAds()
    {
        // Shows without checking readiness. Callers can check IsNonRewardVideoReady first.
        Advertisement.Show(PlacementIdNonReward);
    }

    /// <summary>
    /// The callback is stored before Show starts, so a show that finishes at once still calls it.
    /// </summary>
    public void ShowRewardVideo(Action<bool> onComplete)
    {
        _onComplete = onComplete;
        Advertisement.Show(PlacementIdReward);
    }

    public bool IsRewardVideoReady()
    {
        return Advertisement.IsReady(PlacementIdReward);
    }
    public bool IsNonRewardVideoReady()
    {
        return Advertisement.IsReady(PlacementIdNonReward);
    }

    #region Init
    /// <summary>
    /// Only one callback is held. A second ShowRewardVideo before the first finishes replaces the
    /// first callback.
    /// </summary>
    private Action<bool> _onComplete = null;
    public void OnUnityAdsReady(string placementId)
    {
    }

    public void OnUnityAdsDidError(string message)
    {
    }

    public void OnUnityAdsDidStart(string placementId)
    {
    }

    /// <summary>
    /// Only the reward placement reports. Finished reports true, Skipped and Failed report false.
    /// The callback is then cleared, so it fires at most once.
    /// </summary>
    public void OnUnityAdsDidFinish(string placementId, ShowResult showResult)
    {
        if (placementId != PlacementIdReward)
        {
            return;
        }
        if (showResult == ShowResult.Finished)
        {
            if (_onComplete != null)
            {
                _onComplete(true);
            }
        }
        else if (showResult == ShowResult.Skipped)
        {
            if (_onComplete != null)
            {
                _onComplete(false);
            }
        }
        else if (showResult == ShowResult.Failed)
        {
            _onComplete?.Invoke(false);
        }
        _onComplete = null;
    }
    #endregion
}
