/*
 * Static ad facade over Unity Ads, Vungle, and EasyMobile's Audience Network interstitial and
 * banner. Each Awake copies the inspector's Google-side IDs into static fields that the static
 * show methods read. The first Start in the run initialises the networks, preloads a Vungle ad and
 * an interstitial, shows the top banner and starts GameAnalytics. GoToNextSceneDirect chooses
 * among showvungleAds, ShowUnityAd and showfb.
 */
using System.Collections;using System.Collections.Generic;

using UnityEngine;
using EasyMobile;
using UnityEngine.Advertisements;

	
public class TsAdsManager : MonoBehaviour {
   
	[Header("Google Ad Id's")]
    public string PSUnityID = string.Empty;

    [Space(10)]
    public string PSVungleAd = string.Empty;
	public string PSPlacementID = string.Empty;

	[Space(10)]
	public string GooglePackage = string.Empty;


	[Header("Apple Ad Id's")]
    public string APUnityID = string.Empty;

    [Space(10)]
    public string ApVungleAd = string.Empty;
	public string ApPlacementID = string.Empty;

	[Space(10)]
    public string AppleUrlLoc = string.Empty;


	[Space(20)]
	static string unityAdsID = null ;

	static string vungleAppID ;

	static string vunglePlacementID ;
	static string appURL ;

	/// <summary>
	/// Static, so the setup in Start runs once per run even when this component appears in several
	/// scenes, while Awake still refreshes the IDs each time.
	/// </summary>
	private static bool FirstTimeFlag;


	void Awake () {

		unityAdsID = PSUnityID;
		vungleAppID = PSVungleAd;
		vunglePlacementID = PSPlacementID;
		appURL = GooglePackage;
		
	}

	// Use this for initialization
	void Start () {

		if (FirstTimeFlag == false) {
			FirstTimeFlag = true;
			InitializeUnityAds ();
			InitializevungleAds ();

			loadVungleAd ();

			ShowBannerAd();
			Advertising.LoadInterstitialAd(InterstitialAdNetwork.AudienceNetwork, AdPlacement.Default);
			
			
			GameAnalyticsSDK.GameAnalytics.Initialize ();
		}
		
	}


	public  static void ShowBannerAd () {
		
		
		Advertising.ShowBannerAd(BannerAdNetwork.AudienceNetwork,BannerAdPosition.Top, BannerAdSize.SmartBanner);
		// The banner view will show up automatically when it's loaded.
		
	}
	
	public static void HideBannerAd () {
		
		Advertising.HideBannerAd(BannerAdNetwork.AudienceNetwork, AdPlacement.Default);
	}


	public static void InitializevungleAds () {
		
		Debug.Log("gameidf = " +vungleAppID);
		Vungle.init (vungleAppID);
		
	}


	public static void  loadVungleAd () {
		
		Vungle.loadAd (vunglePlacementID);
	}


	public static void showvungleAds() {
		
		// When Vungle has no ad ready, nothing is shown and no other network is tried.
		if (Vungle.isAdvertAvailable (vunglePlacementID)) {
			
			Vungle.playAd (vunglePlacementID);
		}
	}

	
	public void InitializeUnityAds() {
		
		if (Advertisement.isSupported) {
			Advertisement.Initialize(unityAdsID, false);

		}
	}

	
	public static void ShowUnityAd () {
		
		// Tries the default Unity Ads placement first, then the video placement, and falls back to
		// the interstitial when neither is ready.
		if (Advertisement.IsReady()) {
			
			Advertisement.Show ();
		}
		else if (Advertisement.IsReady("video")) {
			Advertisement.Show ("video");
		}
			else
		{
			showfb ();
		}

	}

	public static void showfb() {
		
		Advertising.ShowInterstitialAd(InterstitialAdNetwork.AudienceNetwork, AdPlacement.Default);
	}

	public static void RateUs () {
		
		Application.OpenURL("market://details?id=" + appURL);
		
	}
}
