/*
 * Initializes the Google Mobile Ads SDK on Android through Unity's Java bridge, using one eagerly
 * created instance.
 */
using GoogleMobileAds.Android;
using GoogleMobileAds.Common;
using UnityEngine;
namespace GoogleMobileAds.Android
{
    public class MobileAdsClient : IMobileAdsClient
    {
        /// <summary>
        /// Private, so Instance is the only way to get one.
        /// </summary>
        private MobileAdsClient()
        {
        }

        // Singleton instance.
        private static MobileAdsClient instance = new MobileAdsClient();

        /// <summary>
        /// Gets the singleton MobileAdsClient instance.
        /// </summary>
        /// <value>The instance.</value>
        public static MobileAdsClient Instance
        {
            get
            {
                return instance;
            }
        }

        public void Initialize(string appId)
        {
            AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            // The Java MobileAds.initialize call receives the current Unity activity together with
            // the app id.
            AndroidJavaObject activityObject = playerClass.GetStatic<AndroidJavaObject>("currentActivity");

            AndroidJavaClass adRequestClass = new AndroidJavaClass("com.google.android.gms.ads.MobileAds");
            adRequestClass.CallStatic("initialize", activityObject, appId);
        }
    }
}
