using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;

public class AdManager : MonoBehaviour {

	BannerView bannerView;
	InterstitialAd interstitial;
	AdRequest request;

	public static AdManager Instance;

	bool testingMode;

	// Add your own app id created in the adMob dashboard
	string ios_app_id = "<ADMOB_IOS_APP_ID>";
	string android_app_id = "<ADMOB_ANDROID_APP_ID>";

	string android_banner_id = "<ADMOB_ANDROID_BANNER_ID>";
	string android_interstitial_id = "<ADMOB_ANDROID_INTERSTITIAL_ID>";

	string ios_banner_id = "<ADMOB_IOS_BANNER_ID>";

	string ios_interstitial_id = "<ADMOB_IOS_INTERSTITIAL_ID>";

	// Use this for initialization
	public void Awake () {
		// Only the first AdManager survives. Any later copy destroys its own object and returns
		// before initializing ads or requesting a banner.
		if (!AdManager.Instance) {
			AdManager.Instance = this;
		}
		else {
			GameObject.DestroyObject (this.gameObject);
			return;
		}

        testingMode = false;

		if (testingMode) {
			string app_id = "ca-app-pub-3940256099942544~3347511713";
			MobileAds.Initialize (app_id);
		} else {
			string app_id = android_app_id;
			MobileAds.Initialize (app_id);
		}

		// This one request is reused for every banner load. Interstitial loads build their own.
		request = new AdRequest.Builder ().Build ();

		RequestBottomBannerInMenuScene ();

		// Kept across scene loads so the banner and interstitial fields live on.
		DontDestroyOnLoad(this.gameObject);
	}
	/// <summary>
	/// Any existing banner is destroyed before a new one is created, so repeated calls leave a
	/// single banner at the bottom.
	/// </summary>
	public void RequestBottomBannerInMenuScene(){
		if (testingMode) {
			string adUnitId = "ca-app-pub-3940256099942544/6300978111";
			// Clean up banner ad before creating a new one.
			if (bannerView != null) {
				bannerView.Destroy();
			}
			bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);
			bannerView.LoadAd(request);
		} else {
			string adUnitId = android_banner_id;
			// Clean up banner ad before creating a new one.
			if (bannerView != null) {
				bannerView.Destroy();
			}
			bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);
			bannerView.LoadAd(request);
		}
	}


	public void RequestInterstitial()
	{
		if (testingMode) {
			string adUnitId = "ca-app-pub-3940256099942544/1033173712";
			// Clean up interstitial ad before creating a new one.
			if (interstitial != null) {
				interstitial.Destroy ();
			}
			interstitial = new InterstitialAd (adUnitId);
			AdRequest request = new AdRequest.Builder ().Build ();
			interstitial.LoadAd (request);
		} else {
			string adUnitId = android_interstitial_id;
			// Clean up interstitial ad before creating a new one.
			if (interstitial != null) {
				interstitial.Destroy ();
			}
			interstitial = new InterstitialAd (adUnitId);
			AdRequest request = new AdRequest.Builder ().Build ();
			interstitial.LoadAd (request);
		}
	}

	/// <summary>
	/// RequestInterstitial must run first. Until that ad reports loaded, this only logs.
	/// </summary>
	public void ShowInterstitial() {
		if (interstitial.IsLoaded()) {
			interstitial.Show ();
		} else {
			print("Interstitial is not ready yet");
		}
	}
}
