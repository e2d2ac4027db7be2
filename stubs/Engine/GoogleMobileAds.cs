// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api): ads load at once and print what they show;
// a load without an ad unit id fails, and nothing is shown.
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
        public static void Initialize(string appId) => World.Output("[ads] initialized " + appId);

        internal static bool Load(string kind, string adUnitId)
        {
            // Real loads are asynchronous; here success is known at once and depends only on the
            // id being non-empty.
            World.Output(string.IsNullOrEmpty(adUnitId) ? "[ads] " + kind + " failed to load: no ad unit id" : "[ads] " + kind + " loaded " + adUnitId);
            return !string.IsNullOrEmpty(adUnitId);
        }
    }

    public class BannerView
    {
        private readonly string adUnitId;
        private bool loaded;
        public BannerView(string adUnitId) => this.adUnitId = adUnitId;
        public void LoadAd(AdRequest request) => loaded = MobileAds.Load("banner", adUnitId);
        public void Show()
        {
            if (loaded)
                World.Output("[ads] banner shown");
        }
        public void Hide() => World.Output("[ads] banner hidden");
        public void Destroy() => World.Output("[ads] banner destroyed");
    }

    public class InterstitialAd
    {
        private readonly string adUnitId;
        private bool loaded;
        public InterstitialAd(string adUnitId) => this.adUnitId = adUnitId;
        public void LoadAd(AdRequest request) => loaded = MobileAds.Load("interstitial", adUnitId);
        public bool IsLoaded() => loaded;
        public void Show()
        {
            loaded = false;
            World.Output("[ads] interstitial shown");
        }
    }

    public class RewardedAd
    {
        private readonly string adUnitId;
        private bool loaded;
        public event EventHandler OnUserEarnedReward;
        public event EventHandler OnAdClosed;
        public RewardedAd(string adUnitId) => this.adUnitId = adUnitId;
        public void LoadAd(AdRequest request) => loaded = MobileAds.Load("rewarded video", adUnitId);
        public bool IsLoaded() => loaded;
        public void Show()
        {
            // Unlike the real ad, this shows even when nothing loaded, and it fires the reward and
            // then the close at once.
            loaded = false;
            World.Output("[ads] rewarded video shown");
            OnUserEarnedReward?.Invoke(this, EventArgs.Empty);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
