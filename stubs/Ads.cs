// Stand-in for the ad services (Unity Ads and the AdMob plugin): no network and no real ads; each
// call records what it would show and answers at once.
using System;
using UnityEngine;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static string gameId;
		public static bool isShowing;

		public static void Initialize(string gameId, bool testMode) => Advertisement.gameId = gameId;
		public static bool IsReady(string zone) => gameId != null;

		/// <summary>Plays a stand-in ad to its end.</summary>
		public static void Show(string zone, ShowOptions options)
		{
			Debug.Log("ad shown");
			options.resultCallback?.Invoke(ShowResult.Finished);
		}
	}
}

/// <summary>Sends its callbacks to its own object, as the plugin does.</summary>
public class AdMobPlugin : MonoBehaviour
{
	public enum AdSize { SMART_BANNER }

	public string bannerId, interstitialId;
	public bool bannerShown;
	public int interstitialsShown;

	public void CreateBanner(string adUnitId, AdSize adSize, bool isTopPosition, string interstitialUnitId, bool isTestMode)
	{
		bannerId = adUnitId;
		interstitialId = interstitialUnitId;
	}

	public void RequestAd() => SendMessage("OnAdLoaded");
	public void ShowBanner() => bannerShown = true;
	public void HideBanner() => bannerShown = false;
	public void RequestInterstitial() => SendMessage("OnInterstitialLoaded");

	public void ShowInterstitial()
	{
		interstitialsShown++;
		SendMessage("OnInterstitialClosed");
	}
}
