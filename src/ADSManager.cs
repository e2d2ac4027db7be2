using System;
using CORE;
using GoogleMobileAds.Api;
using UnityEngine;

public class ADSManager : MultiSceneSingletonGameObject<ADSManager>
{
    public static Action Action_IsPayer = () => { };
    public static Action Action_VideoIsRewarded = () => { };
    public static Action Action_VideoIsClosed = () => { };

    [SerializeField]
    private string m_AppId;
    [SerializeField]
    private string m_InterstitialId;

    private InterstitialAd interstitial;
    private CustomRewardedVideo rewardedVideo;

    private void Start()
    {
        MobileAds.Initialize(m_AppId);
        Action_IsPayer += onPayer;

        requestInterstitial();
        rewardedVideo = GetComponent<CustomRewardedVideo>();
    }

    public void ShowRewardedVideo()
    {
        rewardedVideo.Show();
    }

    public void ShowInterstitialADS()
    {
        if (!PlayerData.IsPaid && interstitial != null && interstitial.IsLoaded())
        {
            interstitial.Show();
            requestInterstitial();
        }
    }

    private void requestInterstitial()
    {
        if (PlayerData.IsPaid)
        {
            return;
        }

        interstitial = new InterstitialAd(m_InterstitialId);
        interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    // A payer gets no banner and no interstitial from now on
    private void onPayer()
    {
        interstitial = null;
        CustomBanner.Instance.DestroyBanner();
    }

    private void OnDestroy()
    {
        Action_IsPayer -= onPayer;
    }
}
