/*
 * Runs the game's ads from two sources: Unity Ads video ads, which grant gems when watched to the
 * end, and banners and interstitials through the AdMobPlugin on the same object. Counters throttle
 * how often ads appear, and flags set by OnAdLoaded and OnInterstitialLoaded gate banner showing
 * and interstitial requests. Start must run before the banner and interstitial methods, since it
 * fetches the plugin they call.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.Advertisements;

public class AdDisplay : MonoBehaviour {



	[SerializeField]
	private string gameID = "YOUR_UNITY_ADS_GAME_ID";
	void Awake() {
		// Keeps this object across scene loads so the counters and flags persist.
		DontDestroyOnLoad(this);


		PlayerPrefs.SetInt ("wasLogging", 0);
		Advertisement.Initialize (gameID, false);
	}
	public string AD_UNIT_ID;
	public string INTERSTITIAL_ID;
	AdMobPlugin admob;
	public bool isConnected;
	bool isHidden = true;
	public bool banRequested;
	public bool intRequested;
	public bool canShowInterstitial;
	public int intCounter;
	public int watchAdCounter;
	void Start () {

		intCounter = 0;
		admob = GetComponent<AdMobPlugin>();
		admob.CreateBanner(AD_UNIT_ID, AdMobPlugin.AdSize.SMART_BANNER,
		                   false,INTERSTITIAL_ID,false );
	}

	public void ShowWatchAdButton() {
		watchAdCounter++;
		// Example: calls one and two show the banner, and the third activates the watch-ad button
		// and resets the count.
		if (watchAdCounter >= 3) {
			Camera.main.GetComponent<GameManager>().watchAdButton.SetActive(true);
			watchAdCounter = 0;
		}
		else {
			ShowBanner();
		}
	}


	public void ShowAd(string zone = "") {

	  
		// An empty zone becomes null before it reaches IsReady and Show.
		if(string.Equals(zone, string.Empty)) {
			zone = null;
		}

	
		
		// Customize our view of the OnUnityAdsDidFinish callback by
		// creating and dispatching our own message
		ShowOptions options = new ShowOptions();
		options.resultCallback = AdCallbackhandler;
		// This counter is shared with ShowInterstitialAd, so calls from both add up. On the fifth
		// call it resets even when the ad wasn't ready, and that ad then waits five more calls.
		intCounter++;
		if (intCounter >= 5 && PlayerPrefs.GetInt ("disableAds") != 1) {

			if (Advertisement.IsReady(zone)) {
				Advertisement.Show(zone, options);
			}
			
			
			intCounter = 0;
		}
		
	}
	public void ShowAdInstant(string zone = "") {

		
		if(string.Equals(zone, string.Empty)) {
			zone = null;
		}
		
		
		
		
		// Customize our view of the OnUnityAdsDidFinish callback by
		// creating and dispatching our own message
		ShowOptions options = new ShowOptions();
		options.resultCallback = AdCallbackhandler;
		// Unlike ShowAd, there is no counter and no disableAds check.
		if (Advertisement.IsReady(zone)) {
			Advertisement.Show(zone, options);
		}
		
		
	}
	void AdCallbackhandler(ShowResult result) {
		switch(result) {
		case ShowResult.Finished:
			Debug.Log("Ad Finished. Rewarding player...");
			// Only a finished view adds 20 gems; skipped and failed results just log.
			PlayerPrefs.SetInt("gems", PlayerPrefs.GetInt("gems") + 20);
			Camera.main.GetComponent<InterfaceController>().UpdateGems ();
			Camera.main.GetComponent<GameManager>().HideWatchAd();
			break;
		case ShowResult.Skipped:
			Debug.Log("Ad skipped. Son, I am dissapointed in you");
			break;
		case ShowResult.Failed:
			Debug.Log("I swear this has never happened to me before");
			break;
		}
	}
	IEnumerator WaitForAd()
	{
		float currentTimeScale = Time.timeScale;
		Time.timeScale = 0f;
		
		yield return null;
		
		while (Advertisement.isShowing) yield return null;
		
		Time.timeScale = currentTimeScale;
	}
	public void RequestBanner() {
		// banRequested is set only by OnAdLoaded, so each call requests again until a banner
		// loads.
		if (banRequested == false && PlayerPrefs.GetInt("disableAds") != 1) {
			admob.RequestAd();
		}

	}
	void OnAdLoaded() {
		banRequested = true;
	}

	public void ShowBanner() {
		// isHidden keeps repeated calls from showing the banner twice.
		if (isHidden == true) {
			if (banRequested == true) {
				admob.ShowBanner();
				isHidden = false;
			}
			
		}

	}
	public void HideBanner() {
		if (isHidden == false) {
			admob.HideBanner();
			isHidden = true;
		}
	}
	public void RequestInterstitialAd() {
		if (intRequested == false) {
			
			admob.RequestInterstitial();
		}

	}

	void OnInterstitialLoaded() {
		intRequested = true;
	}
	public void ShowInterstitialAd() {
		if (intRequested == true) {
			intCounter++;
			if (intRequested == true && intCounter >= 5) {
				
				admob.ShowInterstitial();
				intCounter = 0;
			}
		}
	}
	void OnInterstitialClosed() {
		// The flag must be cleared first, or RequestInterstitialAd would skip preloading the next
		// ad.
		intRequested = false;
		RequestInterstitialAd ();
	}
}
