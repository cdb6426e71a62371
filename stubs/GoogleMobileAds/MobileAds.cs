// Stand-in for the Google Mobile Ads plug-in (not the plug-in itself): no ad network is reached.
// MobileAds.Initialize hands on to the project's Android client; banners and interstitials load
// at once when asked, and each step prints what it does.
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Common
{
    public interface IMobileAdsClient
    {
        void Initialize(string appId);
    }
}

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Bottom }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
            IMobileAdsClient client = GoogleMobileAds.Android.MobileAdsClient.Instance;
            client.Initialize(appId);
        }
    }

    public class BannerView
    {
        private readonly string adUnitId;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
            UnityEngine.Debug.Log("Ads: banner " + adUnitId + " at the " + position.ToString().ToLower());
        }

        public void LoadAd(AdRequest request) => UnityEngine.Debug.Log("Ads: banner " + adUnitId + " loaded and shown");

        public void Destroy() => UnityEngine.Debug.Log("Ads: banner " + adUnitId + " destroyed");
    }

    public class InterstitialAd
    {
        private readonly string adUnitId;
        private bool loaded;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            // IsLoaded turns true as soon as LoadAd is called here. In the plug-in it turns true
            // only after an ad has arrived from the network, so code that polls IsLoaded never has
            // to wait here.
            loaded = true;
            UnityEngine.Debug.Log("Ads: interstitial " + adUnitId + " loaded");
        }

        public bool IsLoaded() => loaded;

        public void Show() => UnityEngine.Debug.Log("Ads: interstitial " + adUnitId + " shown");

        public void Destroy()
        {
            loaded = false;
            UnityEngine.Debug.Log("Ads: interstitial " + adUnitId + " destroyed");
        }
    }
}
