// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api): ads load at once and print what they show.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs { }

    public class CustomNativeEventArgs : EventArgs { }

    public static class MobileAds
    {
        public static void Initialize(string appId) => World.Output("[ads] initialized");
    }

    public class BannerView
    {
        public BannerView(string adUnitId) { }
        public void LoadAd(AdRequest request) => World.Output("[ads] banner loaded");
        public void Show() => World.Output("[ads] banner shown");
        public void Hide() => World.Output("[ads] banner hidden");
        public void Destroy() => World.Output("[ads] banner destroyed");
    }

    public class InterstitialAd
    {
        private bool loaded;
        public InterstitialAd(string adUnitId) { }
        public void LoadAd(AdRequest request) => loaded = true;
        public bool IsLoaded() => loaded;
        public void Show()
        {
            loaded = false;
            World.Output("[ads] interstitial shown");
        }
    }

    public class RewardedAd
    {
        private bool loaded;
        public event EventHandler OnUserEarnedReward;
        public event EventHandler OnAdClosed;
        public RewardedAd(string adUnitId) { }
        public void LoadAd(AdRequest request) => loaded = true;
        public bool IsLoaded() => loaded;
        public void Show()
        {
            loaded = false;
            World.Output("[ads] rewarded video shown");
            OnUserEarnedReward?.Invoke(this, EventArgs.Empty);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
