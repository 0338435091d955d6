// Stand-ins for the two ad services (not rebuilt): the AdMob plug-in and Unity Ads. Nothing is
// shown; each call is logged (a banner's show and hide when they change it), banners keep their
// state, and a video is watched to the end.
using System;
using UnityEngine;

public enum GADBannerSize { BANNER, SMART_BANNER }

public class GoogleMobileAdBanner
{
	public bool visible;
	public TextAnchor anchor;
	public int refreshes;
	public void Show() { if (!visible) Debug.Log("AdMob: banner shown"); visible = true; }
	public void Hide() { if (visible) Debug.Log("AdMob: banner hidden"); visible = false; }
	public void SetBannerPosition(TextAnchor position) { anchor = position; Debug.Log("AdMob: banner moved to " + position); }
	public void Refresh() { refreshes++; Debug.Log("AdMob: banner refreshed"); }
}

public class AndroidAdMobController
{
	public static readonly AndroidAdMobController instance = new AndroidAdMobController();
	public string bannerId, interstitialId;
	public GoogleMobileAdBanner banner;
	public int interstitialsShown;
	public void Init(string adUnitId) { bannerId = adUnitId; }
	public void SetInterstisialsUnitID(string adUnitId) { interstitialId = adUnitId; }
	public GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size)
	{
		return banner = new GoogleMobileAdBanner { anchor = anchor, visible = true };
	}
	public void StartInterstitialAd() { LoadInterstitialAd(); ShowInterstitialAd(); }
	public void LoadInterstitialAd() { Debug.Log("AdMob: interstitial loaded"); }
	public void ShowInterstitialAd() { interstitialsShown++; Debug.Log("AdMob: interstitial shown"); }
}

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public bool pause;
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		static bool initialized;
		public static bool isSupported { get { return true; } }
		public static bool allowPrecache;
		public static int shown;
		static Advertisement() { Engine.resetHooks.Add(() => initialized = false); }
		public static void Initialize(string appId) { initialized = true; }
		public static bool isReady() { return initialized; }
		public static bool isReady(string zoneId) { return initialized; }
		public static void Show(string zoneId) { Show(zoneId, null); }
		public static void Show(string zoneId, ShowOptions options)
		{
			shown++;
			Debug.Log("Unity Ads: video shown in " + zoneId);
			// The callback runs inside Show, before it returns; Unity Ads reports the result
			// later, once the video closes, and not always as Finished.
			if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Finished);
		}
	}
}
