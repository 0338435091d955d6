/*
 * Checks the zombie map picker: which button shows for the centred map, unlocking with diamonds or
 * a rewarded ad, and leaving for play, the menu or the money shop. Picker builds the Tester
 * profile, overwrites its diamonds and the totalKilledZombies count, then starts ZombieMenu, so
 * each test sets its own balance and kill count.
 */
using UnityEngine;
using Xunit;
using static Play;

public class PickerTests
{
	static void Picker(int diamonds, int killed)
	{
		WithProfile("Menu");
		PlayerInfo info = Profile();
		info.diamonds = diamonds;
		PlayerPrefs.SetString("Testerinfo", info.Serialize());
		PlayerPrefs.SetInt("totalKilledZombies", killed);
		PlayerPrefs.Save();
		Start("ZombieMenu");
		Do("wait 0.5");
	}

	[Fact]
	public void ShowsDiamondsAndPlayOrTheDiscountedUnlock()
	{
		// With 120 kills Town's unlock price shows as 380, while the first map is already
		// playable.
		Picker(400, 120);
		Assert.Equal("400", Text("diamonds"));
		Assert.True(Shown("PlayButton"));
		Assert.False(Shown("UnlockButton"));
		Do("set Maps Town", "wait 0.3");
		Assert.False(Shown("PlayButton"));
		Assert.Equal(("Unlock Town map", "380"), (Text("unlockName"), Text("unlockPrice")));
		NoErrors();
	}

	[Fact]
	public void UnlockWindowStopsFollowingTheCarouselUntilBack()
	{
		Picker(0, 0);
		// Once the unlock window is open, moving the carousel to Farm no longer updates the
		// buttons. BackFromUnlock closes it and shows Play again.
		Do("set Maps Town", "wait 0.3", "Picker Unlock", "set Maps Farm", "wait 0.3");
		Assert.True(Shown("UnlockWindow"));
		Assert.False(Shown("PlayButton"));
		Assert.False(Shown("UnlockButton"));
		Do("Picker BackFromUnlock", "wait 0.3");
		Assert.False(Shown("UnlockWindow"));
		Assert.True(Shown("PlayButton"));
	}

	[Fact]
	public void UnlockWithDiamondsIsKeptAndNeedsEnoughDiamonds()
	{
		// 379 diamonds is one short of 380, so nothing is spent and the window stays open. With
		// 400 the unlock leaves 400 - 380 = 20 and still holds after a new Start.
		Picker(379, 120);
		Do("set Maps Town", "wait 0.3", "Picker Unlock", "Picker UnlockWithDiamonds", "wait 0.3");
		Assert.Equal(379, Profile().diamonds);
		Assert.True(Shown("UnlockWindow"));

		Picker(400, 120);
		Do("set Maps Town", "wait 0.3", "Picker Unlock", "Picker UnlockWithDiamonds", "wait 0.3");
		Assert.Equal(20, Profile().diamonds);
		Assert.Equal("20", Text("diamonds"));
		Assert.True(Shown("PlayButton"));
		Start("ZombieMenu");
		Do("set Maps Town", "wait 0.3");
		Assert.True(Shown("PlayButton"));
		NoErrors();
	}

	[Fact]
	public void RewardedAdOpensTheMapForThisVisitOnly()
	{
		Picker(0, 0);
		// An ad unlock shows Play at once but isn't saved, so Town is locked again after Start.
		Do("set Maps Town", "wait 0.3", "Picker Unlock", "Picker AdBuy", "wait 0.3");
		Assert.True(Shown("PlayButton"));
		Assert.False(Shown("UnlockWindow"));
		Start("ZombieMenu");
		Do("set Maps Town", "wait 0.3");
		Assert.False(Shown("PlayButton"));
		NoErrors();
	}

	[Fact]
	public void PlayBackAndMoreMoney()
	{
		Picker(0, 0);
		// Play on the first map loads Farm. The later profile capture shows that opening the money
		// shop leaves the saved profile unchanged.
		Do("Picker Play", "wait 0.5");
		Assert.Equal("Farm", Application.loadedLevelName);
		Start("ZombieMenu");
		Do("wait 0.5", "Picker ReturnToMenu", "wait 0.5");
		Assert.Equal("Menu", Application.loadedLevelName);
		Start("ZombieMenu");
		string profile = PlayerPrefs.GetString("Testerinfo");
		Do("wait 0.5", "Picker MoreMoney", "wait 1");
		Assert.Equal("MoneyShop", Application.loadedLevelName);
		Assert.Equal(profile, PlayerPrefs.GetString("Testerinfo"));
		NoErrors();
	}
}
