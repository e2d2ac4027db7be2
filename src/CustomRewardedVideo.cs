/*
 * Keeps one rewarded video for the whole game in a static field. Each component's Start loads a
 * new video in its place, a closed video is replaced by a fresh load, and the reward and close
 * events are passed on to ADSManager.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;

public class CustomRewardedVideo : MonoBehaviour
{
    [SerializeField]
    private string m_AdUnitId;

    private static RewardedAd rewardedAd;

    public static bool IsLoaded
    {
        get
        {
            return rewardedAd != null && rewardedAd.IsLoaded();
        }
    }

    private void Start()
    {
        load();
    }

    public void Show()
    {
        if (IsLoaded)
        {
            rewardedAd.Show();
        }
    }

    private void load()
    {
        rewardedAd = new RewardedAd(m_AdUnitId);
        rewardedAd.OnUserEarnedReward += onUserEarnedReward;
        rewardedAd.OnAdClosed += onAdClosed;
        rewardedAd.LoadAd(new AdRequest.Builder().Build());
    }

    private void onUserEarnedReward(object sender, EventArgs args)
    {
        ADSManager.Action_VideoIsRewarded();
    }

    // The next video is loaded as soon as this one is closed
    private void onAdClosed(object sender, EventArgs args)
    {
        ADSManager.Action_VideoIsClosed();
        load();
    }

    private void OnDestroy()
    {
        // Clearing the shared video makes IsLoaded false for every caller until another Start
        // loads one.
        rewardedAd = null;
    }
}
