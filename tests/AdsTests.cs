/*
 * Tests for the ad manager's banner, full-screen and rewarded ads, plus a preview scene and a
 * water scene, each driven through the Play helpers. Each test starts a scene, feeds it command
 * strings and reads back state. Ads finds the manager by its tag, Banner reads the AdMob
 * controller singleton's banner, and Timing packs the manager's mainAds settings into one tuple.
 * FullScreens is a running total, so tests take it before a batch of commands and compare it
 * afterwards.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;
using static Play;

public class AdsTests
{
	/// <summary>
	/// If no active object has the Ads tag, FindGameObjectWithTag gives null and the GetComponent
	/// call throws, which fails the test.
	/// </summary>
	static MyAdsManager Ads() { return GameObject.FindGameObjectWithTag("Ads").GetComponent<MyAdsManager>(); }
	static GoogleMobileAdBanner Banner() { return AndroidAdMobController.instance.banner; }
	/// <summary>Timeout, then every-Nth for single, multi and menu, then the Unity video chance.</summary>
	static (int, int, int, int, float) Timing()
	{
		MyAdsManager.AdClass a = Ads().mainAds;
		return (a.showAdsAferSecondsInGame, a.showEveryXCallsSinglePlayerGame, a.showEveryXCallsMultiplayerGame, a.showEveryXCallsMenus, a.chanceOfUnityFullScreen);
	}
	/// <summary>
	/// Adds AdMob interstitials to Unity video ads, so a show from either network counts once.
	/// </summary>
	static int FullScreens() { return AndroidAdMobController.instance.interstitialsShown + Advertisement.shown; }

	[Fact]
	public void APaidProfileSeesNoAdsButCanStillEarnRewards()
	{
		Start("AdsTest", true);
		PlayerPrefs.SetInt("njsfenjenfdjde", 7);
		PlayerPrefs.Save();
		// Kept so that Assert.Same can prove the banner object was never replaced.
		GoogleMobileAdBanner before = Banner();
		// The second Start runs after the pref value 7 is saved, and the test expects the scene it
		// starts to treat the profile as paid.
		Start("AdsTest");
		// 46 s passes the 45 s timeout, so ads would be due for a profile that is not paid.
		Do("wait 46");
		int shown = FullScreens();
		Do("AdsTester ShowBanner", "AdsTester FullScreenSingle", "AdsTester FullScreenMenu", "AdsTester FullScreenMenu", "AdsTester FullScreenMenu");
		Assert.False(Ads().showAds);
		Assert.Same(before, Banner());
		Assert.Equal(shown, FullScreens());
		Do("AdsTester RewardedAd");
		// One rewarded ad gives 20 here, and two give 40 in the rewarded test.
		Assert.Equal("20", Text("rewardText"));
		NoErrors();
	}

	[Fact]
	public void TheBannerStaysHiddenUntilTheTimeoutFromTheServer()
	{
		Start("AdsTest", true);
		Do("wait 1");
		// With the server, the tuple is a 45 s timeout, every 2nd single, every 4th multi, every
		// 3rd menu call and a 0.25 video chance.
		Assert.Equal((45, 2, 4, 3, 0.25f), Timing());
		Assert.True(Ads().showAds);
		Assert.False(Banner().visible);
		Do("AdsTester ShowBanner", "wait 1");
		Assert.False(Banner().visible);
		// 1 + 1 + 45 = 47 s have passed, beyond the 45 s timeout.
		Do("wait 45", "AdsTester ShowBanner");
		Assert.True(Banner().visible);
		Do("AdsTester Left");
		Assert.Equal(TextAnchor.LowerLeft, Banner().anchor);
		Do("AdsTester Center");
		Assert.Equal(TextAnchor.LowerCenter, Banner().anchor);
		int refreshes = Banner().refreshes;
		Ads().RefreshGoogleBanner();
		Assert.Equal(refreshes + 1, Banner().refreshes);
		Do("AdsTester HideBanner");
		Assert.False(Banner().visible);
		NoErrors();
	}

	[Fact]
	public void WithoutTheServerTheInspectorTimingStays()
	{
		WithoutServer(() => { Start("AdsTest", true); Do("wait 1"); });
		// Without the server, the inspector values of 60 s, 1, 3, 3 and 0.5 stay.
		Assert.Equal((60, 1, 3, 3, 0.5f), Timing());
	}

	[Fact]
	public void FullScreenShowsOnEveryNthCallPastTheTimeout()
	{
		Start("AdsTest", true);
		Do("wait 1");
		int shown = FullScreens();
		Do("AdsTester FullScreenMenu", "AdsTester FullScreenMenu", "AdsTester FullScreenMenu");
		Assert.Equal(shown, FullScreens());
		Do("wait 45");
		for (int call = 0; call < 9; call++)
		{
			Do("AdsTester FullScreenMenu");
			// With every 3rd menu call, calls 0 to 8 give (call+1)/3 = 0,0,1,1,1,2,2,2,3, so each
			// 3rd call adds one show.
			Assert.Equal(shown + (call + 1) / 3, FullScreens());
		}
		shown = FullScreens();
		// Every 2nd single shows once in two calls; three multi calls at every 4th show nothing
		// yet.
		Do("AdsTester FullScreenSingle", "AdsTester FullScreenSingle", "AdsTester FullScreenMulti", "AdsTester FullScreenMulti", "AdsTester FullScreenMulti");
		Assert.Equal(shown + 1, FullScreens());
		Do("AdsTester FullScreenMulti");
		// The fourth multi call is the 4th, so it adds the second show.
		Assert.Equal(shown + 2, FullScreens());
		Assert.Contains("Analytics: full screen ad", log.ToString());
		NoErrors();
	}

	[Fact]
	public void RewardedButtonShowsWhenReadyAndRewardsAddUp()
	{
		Start("AdsTest", true);
		Assert.False(Shown("RewardedButton"));
		Do("wait 0.5");
		Assert.True(Shown("RewardedButton"));
		Do("AdsTester RewardedAd", "AdsTester RewardedAd");
		Assert.Equal("40", Text("rewardText"));
		NoErrors();
	}

	[Fact]
	public void PreviewShowsTheNextObjectOnEachClick()
	{
		Start("Preview", true);
		// The test treats each drag here as a click; after one it expects Zombie, and after three,
		// Soldier.
		Do("drag 100 100 0 0");
		Assert.Equal("Zombie", Text("previewName"));
		Assert.True(Shown("ModelZombie"));
		Assert.False(Shown("ModelSoldier"));
		Do("drag 100 100 0 0", "drag 100 100 0 0");
		Assert.Equal("Soldier", Text("previewName"));
		Assert.True(Shown("ModelSoldier"));
		Assert.False(Shown("ModelRifle"));
		NoErrors();
	}

	[Fact]
	public void WaterScrollsWithTimeAndCyclesTextures()
	{
		WithProfile("Farm");
		Do("wait 2");
		Material water = GameObject.Find("Water").renderer.material;
		Vector2 offset = water.GetTextureOffset("_MainTex");
		// Both offsets should equal Time.time × 0.5 to 3 decimal places, for example 1.000 at 2 s.
		Assert.Equal(Time.time * 0.5f, offset.x, 3);
		Assert.Equal(Time.time * 0.5f, offset.y, 3);
		Assert.Equal(offset.x, water.GetTextureOffset("_BumpMap").x, 3);
		string first = water.mainTexture.name;
		Do("wait 0.1");
		Assert.NotEqual(first, water.mainTexture.name);
		Do("wait 0.2");
		// The first texture should be back 0.3 s after it was read.
		Assert.Equal(first, water.mainTexture.name);
	}
}
