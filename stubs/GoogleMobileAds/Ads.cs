// Stand-in for the Google Mobile Ads plugin's API classes, not the plugin: no ad service is reached.
// BannerView and InterstitialAd hand on to a platform client through the interfaces in
// src/GoogleMobileAds/Common; here that client is AdClient, which prints what it loads and shows.
namespace GoogleMobileAds.Api
{
    using GoogleMobileAds.Common;

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class BannerView
    {
        private IGoogleMobileAdsBannerClient client = new AdClient();

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            client.CreateBannerView(adUnitId, adSize, position);
        }

        public void LoadAd(AdRequest request)
        {
            client.LoadAd(request);
        }

        public void Show()
        {
            client.ShowBannerView();
        }
    }

    public class InterstitialAd
    {
        private IGoogleMobileAdsInterstitialClient client = new AdClient();

        public InterstitialAd(string adUnitId)
        {
            client.CreateInterstitialAd(adUnitId);
        }

        public void LoadAd(AdRequest request)
        {
            client.LoadAd(request);
        }

        public void Show()
        {
            client.ShowInterstitial();
        }
    }
}

namespace GoogleMobileAds.Common
{
    using GoogleMobileAds.Api;
    using UnityEngine;

    /// <summary>
    /// The stand-in platform client: it prints what it is asked to load and show.
    /// </summary>
    class AdClient : IGoogleMobileAdsBannerClient, IGoogleMobileAdsInterstitialClient
    {
        private string ad;
        private bool loaded;

        public void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            ad = "banner " + adUnitId + " at " + position;
        }

        public void CreateInterstitialAd(string adUnitId)
        {
            ad = "interstitial " + adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
            Debug.Log(ad + " loaded");
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void ShowBannerView()
        {
            Debug.Log(ad + " shown");
        }

        public void ShowInterstitial()
        {
            Debug.Log(ad + " shown");
        }

        public void HideBannerView()
        {
            Debug.Log(ad + " hidden");
        }

        public void DestroyBannerView()
        {
            Debug.Log(ad + " destroyed");
        }

        public void DestroyInterstitial()
        {
            Debug.Log(ad + " destroyed");
        }
    }
}
