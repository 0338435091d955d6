/*
 * Runs banner, interstitial and Unity full-screen and rewarded ads from one object that persists
 * across scenes. Start decides once whether ads are shown by comparing a stored PlayerPrefs int
 * with mainAds.code, initializes AdMob and Unity Ads, and starts two coroutines: DoAds replaces
 * the pacing settings with values from a downloaded JSON file, and DisableAdsOnStart keeps the
 * banner hidden until the in-game timer passes the threshold. Callers then use ShowFullScreen,
 * which counts calls per scene type and picks Unity or AdMob, plus banner and interstitial
 * wrappers gated by showAds. Update copies rewarded-zone readiness into unityAds.ready so UI code
 * can poll it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;

public class MyAdsManager : MonoBehaviour
{
	public static bool useAds = true;
	public static bool useUnityAds = true;
	public static string version = "1.008a";
	public enum SceneType {menu, singleplayer, multiplayer};
	GoogleMobileAdBanner banner;
	
	[System.Serializable]
	public class UnityAdClass
	{
		public bool ready;
		public string id = "YOUR_UNITY_ADS_GAME_ID";
		public int reward = 20;
	}
	
	[System.Serializable]
	public class GoogleAdmobClass
	{
		public bool interstisialReady;
		public string bannerIDOne = "YOUR_ADMOB_BANNER_ID_1";
		public string bannerIDTwo = "YOUR_ADMOB_BANNER_ID_2";
		public GADBannerSize size = GADBannerSize.BANNER;
		public TextAnchor anchor = TextAnchor.LowerCenter;
		public string interstisialsID = "YOUR_ADMOB_INTERSTITIAL_ID";
	}
	
	[System.Serializable]
	public class AdClass
	{
		public int code;
		public int showAdsAferSecondsInGame = 60;
		public int showEveryXCallsMenus = 3;
		public int showEveryXCallsMultiplayerGame = 3;
		public int showEveryXCallsSinglePlayerGame = 1;
		
		public float chanceOfUnityFullScreen = .5f;
	}
	/// <summary>
	/// Pacing settings; the Inspector values act as defaults until DoAds replaces them after a
	/// successful download.
	/// </summary>
	public AdClass mainAds;
	public UnityAdClass unityAds;
	public GoogleAdmobClass googleAds;
	/// <summary>
	/// Per-scene-type call counters used by ShowFullScreen; they only increase, and the modulo test
	/// on them decides which calls show an ad.
	/// </summary>
	private int calledMenu = 0;
	private int calledMulti = 0;
	private int calledSingle = 0;
	[HideInInspector]
	public bool showAds;
	private string urlForTiming = "http://ads.example/ironface/ads/adsIronface.txt";
	
	
	IEnumerator Start(){
		// Keeps this object alive across scene loads so the counters and the banner reference are
		// kept.
		DontDestroyOnLoad(gameObject);
		StartCoroutine(DoAds());
		// Ads are turned off only when the stored int equals mainAds.code; a missing key reads as
		// 0, so with code 0 ads start off.
		if(PlayerPrefs.GetInt("njsfenjenfdjde") != mainAds.code){
			showAds = true;
			
			// Picks one of the two banner IDs with equal odds.
			string bannerId = Random.value > .5f ? googleAds.bannerIDOne : googleAds.bannerIDTwo;
			GoogleAnalyticsMine.BannerNumber(bannerId);
			print(bannerId);
			
			AndroidAdMobController.instance.Init(bannerId);
			AndroidAdMobController.instance.SetInterstisialsUnitID(googleAds.interstisialsID);
			
			yield return new WaitForSeconds(.1f);
			
			banner = AndroidAdMobController.instance.CreateAdBanner(googleAds.anchor, googleAds.size);

			
			if (Advertisement.isSupported) {
				Advertisement.allowPrecache = true;
		        Advertisement.Initialize(unityAds.id);
		    } else {
		        Debug.Log("Platform not supported");
		    }
			yield return new WaitForSeconds(.1f);
			// The banner is created and then hidden at once; ShowGoogleBanner and
			// DisableAdsOnStart decide when it may appear.
			HideGoogleBanner();
		}
		else{
			showAds = false;
			if (Advertisement.isSupported) {
				Advertisement.allowPrecache = true;
		        Advertisement.Initialize(unityAds.id);
		    } else {
		        Debug.Log("Platform not supported");
		    }
			yield return new WaitForSeconds(.1f);
		}
		// Started in both branches; when showAds is false no banner is created, so each
		// HideGoogleBanner call inside the loop does nothing.
		StartCoroutine(DisableAdsOnStart());
	}
	
	
	IEnumerator DoAds(){
		
		print("Getting");
		WWW www = new WWW(urlForTiming);
        yield return www;
        // On a network error the Inspector defaults stay; on success the values come from the keys
        // timeout, single, multi, menu and unityAdsChance.
        if (www.error == null && www.text != null) {
            SimpleJSON.JSONNode N = SimpleJSON.JSON.Parse(www.text);
			mainAds.showAdsAferSecondsInGame = N["timeout"].AsInt;
			mainAds.showEveryXCallsSinglePlayerGame = N["single"].AsInt;
			mainAds.showEveryXCallsMultiplayerGame = N["multi"].AsInt;
			mainAds.showEveryXCallsMenus = N["menu"].AsInt;
			
			mainAds.chanceOfUnityFullScreen = N["unityAdsChance"].AsFloat;
			
        }
		print(mainAds.showEveryXCallsMenus +""+mainAds.showEveryXCallsMultiplayerGame+""+mainAds.showEveryXCallsSinglePlayerGame);
	}
	
	IEnumerator DisableAdsOnStart(){
		// Re-hides the banner every 0.2 s until GoogleAnalyticsMine.secondsInGame exceeds
		// showAdsAferSecondsInGame, then ends.
		while(GoogleAnalyticsMine.secondsInGame <= mainAds.showAdsAferSecondsInGame){
			HideGoogleBanner();
			yield return new WaitForSeconds(.2f);
		}
	}

	public void ShowFullScreen(SceneType type){
		// Calls made while showAds is false or before the timer threshold do not advance any
		// counter.
		if(showAds && GoogleAnalyticsMine.secondsInGame >= mainAds.showAdsAferSecondsInGame){
			switch (type){
				case SceneType.menu:
					print("Click Menu" + calledMenu);
					// An ad shows on every Nth call: with showEveryXCallsMenus 3, counts 0, 1, 2
					// give remainders 0, 1, 2 and only count 2 (the third call) equals 3 - 1; with
					// 1, every call matches.
					if(calledMenu % mainAds.showEveryXCallsMenus == mainAds.showEveryXCallsMenus - 1){
						FullScreen();
					}
					calledMenu ++;
					break;
				case SceneType.singleplayer:
					print("Click Single" + calledSingle);
					if(calledSingle % mainAds.showEveryXCallsSinglePlayerGame == mainAds.showEveryXCallsSinglePlayerGame - 1){
						FullScreen();
					}
					calledSingle ++;
					break;
				case SceneType.multiplayer:
					print ("Click Multi" + calledMulti);
					if(calledMulti % mainAds.showEveryXCallsMultiplayerGame == mainAds.showEveryXCallsMultiplayerGame - 1){
						FullScreen();
					}
					calledMulti ++;
					break;
			}
		}
	}
	void FullScreen ()
	{
		print("Whop");
		// Unity is used only if it has an ad ready and the random draw falls below
		// chanceOfUnityFullScreen, so with 0.5 about half of the ready cases go to Unity;
		// everything else goes to the AdMob interstitial.
		if (Advertisement.isReady() && Random.value < mainAds.chanceOfUnityFullScreen) {
			GoogleAnalyticsMine.ShowFullScreenAd("Unity Not Rewarded"); 
			Advertisement.Show ("defaultZone");
		} else {
			GoogleAnalyticsMine.ShowFullScreenAd("Admob");
			// Goes through StartInterstitialAd, so it is gated by showAds once more.
			StartInterstitialAd();
		}
	}
	
	public void ShowGoogleBanner(){
		if(showAds && GoogleAnalyticsMine.secondsInGame >= mainAds.showAdsAferSecondsInGame){
			// Creates the banner on demand if Start has not created it yet.
			if(banner == null){
				banner = AndroidAdMobController.instance.CreateAdBanner(googleAds.anchor, googleAds.size);
			}
			banner.Show();
		} 
	}
	
	public void HideGoogleBanner(){
		if(banner != null){
			banner.Hide();
		}
	}
	
	public void SetCenterGoogleBanner(){
		if(showAds){
			banner.SetBannerPosition(TextAnchor.LowerCenter);
		}
		
	}
	
	public void SetLeftGoogleBanner(){
		if(showAds){
			banner.SetBannerPosition(TextAnchor.LowerLeft);
		}
	}
	
	public void RefreshGoogleBanner(){
		if(showAds){
			banner.Refresh();
		}
	}
	
	public void StartInterstitialAd(){
		if(showAds){
			AndroidAdMobController.instance.StartInterstitialAd();
		}
		
	}
	
	public void LoadInterstitialAd(){
		if(showAds){
			AndroidAdMobController.instance.LoadInterstitialAd();
		}
	}
	
	public void ShowInterstitialAd(){
		if(showAds){
			AndroidAdMobController.instance.ShowInterstitialAd();
		}
	}
	
	/// <summary>
	/// Track interstitial availability: set to true once one has loaded and to false once it opens.
	/// </summary>
	void OnInterstisialsLoaded(){
		googleAds.interstisialReady = true;
	}
	
	void OnInterstisialsOpen(){
		googleAds.interstisialReady = false;
	}

	/// <summary>
	/// Not gated by showAds. Only a Finished result pays out, by logging the reward and sending it
	/// to the given object's RewardCallback via SendMessage; skipped or failed views give nothing.
	/// </summary>
	public void ShowRewardedUnityAd(GameObject inform){
		Advertisement.Show ("rewardedVideoZone", new ShowOptions {
            pause = true,
            resultCallback = (result) => {
                Debug.Log(result.ToString());
                if (result == ShowResult.Finished) 
				{
					GoogleAnalyticsMine.UnityAdRewarded(unityAds.reward);
					inform.SendMessage("RewardCallback",unityAds.reward);
                } 
                }
            });
	}
	
	void Update(){
		// Polled every frame so that unityAds.ready matches the rewarded zone, which MyAdsTester
		// reads to toggle its button.
		if(Advertisement.isReady("rewardedVideoZone")){
			unityAds.ready = true;
		} else {
			unityAds.ready = false;	
		}
	}
	
}
