/*
 * Shows one banner ad across scenes unless the player has paid. The banner view is created and
 * loaded on the first ShowBanner, then reused until DestroyBanner or the object's destruction
 * releases it.
 */
using CORE;
using GoogleMobileAds.Api;
using UnityEngine;

public class CustomBanner : MultiSceneSingletonGameObject<CustomBanner>
{
    [SerializeField]
    private string m_AdUnitId;

    private BannerView bannerView;

    public void ShowBanner()
    {
        if (PlayerData.IsPaid)
        {
            return;
        }

        if (bannerView == null)
        {
            bannerView = new BannerView(m_AdUnitId);
            bannerView.LoadAd(new AdRequest.Builder().Build());
        }
        bannerView.Show();
    }

    public void HideBanner()
    {
        if (bannerView != null)
        {
            bannerView.Hide();
        }
    }

    public void DestroyBanner()
    {
        if (bannerView != null)
        {
            bannerView.Destroy();
            // Clearing the field makes the next ShowBanner build and load a new banner.
            bannerView = null;
        }
    }

    private void OnDestroy()
    {
        DestroyBanner();
    }
}
