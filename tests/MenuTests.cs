/*
 * Drives the menu scene through Play's step commands and checks the first-start profile, the saved
 * stats and settings shown on a later start, the store carousel, buying, equipping, options,
 * vouchers and navigation. Most tests begin with WithProfile, so the player name is Tester and the
 * profile is stored under the Testerinfo pref. SaveProfile writes to that pref directly, and a
 * following Start reloads it. The tests share one prefs file and the engine state that each Start
 * resets, and Play turns off parallel runs so they take turns.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class MenuTests
{
	/// <summary>
	/// Reads the profile through Profile, which looks it up under the current PlayerName plus
	/// "info". It lets the caller change it, then writes it back under Testerinfo, so the round
	/// trip only holds while the saved name is Tester, as WithProfile leaves it. Callers start the
	/// scene again so it picks up the change.
	/// </summary>
	static void SaveProfile(System.Action<PlayerInfo> change)
	{
		PlayerInfo info = Profile();
		change(info);
		PlayerPrefs.SetString("Testerinfo", info.Serialize());
		PlayerPrefs.Save();
	}

	[Fact]
	public void FirstStartAsksANameAndSavesTheStartingProfile()
	{
		// A fresh start wipes all prefs, so the menu treats this as the first launch and offers a
		// generated name made of Soldier and digits.
		Start("Menu", true);
		Assert.Matches("^Soldier \\d+$", Text("nameText"));
		int memory = SystemInfo.systemMemorySize;
		// The first launch picks quality from system memory in MB: under 512 gives 0, 512 to 2500
		// gives 1, and above that gives 2. For example, 2048 gives 1.
		Assert.Equal(memory < 512 ? 0 : memory <= 2500 ? 1 : 2, QualitySettings.GetQualityLevel());
		Do("set nameText Tester", "MenuManager FirstTimeLoad");

		PlayerInfo info = Profile();
		Assert.Equal("Tester", PlayerPrefs.GetString("PlayerName"));
		// A new profile starts with 100 money, no diamonds and rank 0, and owns only weapons 3 and
		// 9, which also make up the first loadout.
		Assert.Equal((100, 0, 0), (info.money, info.diamonds, info.rank));
		Assert.Equal(new[] { 3, 9 }, info.loadouts[0].weaponNumbers);
		Assert.Equal(new[] { 3, 9 }, Enumerable.Range(0, 11).Where(i => info.haveWeapons[i]));
		Assert.Matches("^[0-9a-f]{32}$", PlayerPrefs.GetString("unique"));
		Assert.True(Shown("Main"));
		Assert.False(Shown("FirstTime"));
	}

	[Fact]
	public void LaterStartShowsTheSavedProfileAndSettings()
	{
		WithProfile("Menu");
		// Rank 3 with 10 kills, 4 deaths, 3 wins and no losses drives the labels below. Rank shows
		// as 4, K/D as 10 / 4 = 2.500, and with zero losses the W/L label shows the wins as 3.000.
		SaveProfile(i => { i.rank = 3; i.xp = 1300; i.kills = 10; i.deaths = 4; i.wins = 3; i.money = 750; i.diamonds = 12; });
		// Saved region index 2 is expected to show as Asia, and inverted 1 shows the InvertOn
		// toggle instead of InvertOff.
		PlayerPrefs.SetInt("reg", 2);
		PlayerPrefs.SetInt("inverted", 1);
		PlayerPrefs.Save();
		Start("Menu");
		Do("wait 0.5");

		Assert.Equal(("Rank: 4", "750 $", "12"), (Text("rank"), Text("dollars"), Text("diamonds")));
		Assert.Equal(("10", "4", "2.500", "3", "0", "3.000"), (Text("kills"), Text("deaths"), Text("KD"), Text("wins"), Text("loses"), Text("WL")));
		// rank 3: from 198*3 + 900 = 1494 to 198*4 + 1600 = 2392 xp
		Assert.Equal("XP left :1092", Text("XPLeft"));
		// The fill is xp minus the band start, divided by the band width, checked to three
		// decimals. The XP-left label above is 2392 - 1300 = 1092.
		Assert.Equal((1300f - 1494) / (2392 - 1494), Get<UISprite>("xpLine").fillAmount, 3);
		Assert.Equal("Senior Corporal", Text("statusText"));
		// The status title and icon differ: rank 3 shows Senior Corporal with the Corporal icon
		// texture.
		Assert.Equal("Corporal", Get<UITexture>("statusIcon").mainTexture.name);
		Assert.Equal("Asia", Text("region"));
		Assert.True(Shown("InvertOn"));
		Assert.False(Shown("InvertOff"));
		NoErrors();
	}

	[Fact]
	public void StoreCarouselShowsStatsModelAndTheRightButtons()
	{
		WithProfile("Menu");
		Do("set Store Pistol", "wait 2");
		Assert.Equal("Pistol", Text("weaponName"));
		// The Pistol stat bars are expected at 0.2, 0.4 and 0.6, compared to two decimals, with
		// only its model shown.
		Assert.Equal(0.2f, Get<UISprite>("damageBar").fillAmount, 2);
		Assert.Equal(0.4f, Get<UISprite>("rateBar").fillAmount, 2);
		Assert.Equal(0.6f, Get<UISprite>("accuracyBar").fillAmount, 2);
		Assert.True(Shown("ModelPistol"));
		Assert.False(Shown("ModelAssault"));
		Assert.Equal(("50 $", "30"), (Text("moneyPrice"), Text("diamondPrice")));

		// With 100 money and no diamonds the Magnum can't be afforded, so the funds message
		// appears while its 40 diamond price still shows.
		Do("set Store Magnum", "wait 0.5");
		Assert.Equal("YOU DO NOT HAVE ENOUGH FUNDS", Text("notEnoughText"));
		Assert.Equal("40", Text("diamondPrice"));
		// The Carbine is gated by rank rather than funds. Its price is shown in diamonds with a D
		// suffix, and the money buy button is hidden.
		Do("set Store Carbine", "wait 0.5");
		Assert.Equal("RANK 2 REQUIRED", Text("notEnoughText"));
		Assert.Equal("160 D", Text("diamondPrice"));
		Assert.False(Shown("BuyMoneyButton"));
		// Weapon 3 is the Shotgun, already in the starting loadout, so it shows as Equipped with
		// no diamond buy button.
		Do("set Store Shotgun", "wait 0.5");
		Assert.True(Shown("Equipped"));
		Assert.False(Shown("BuyDiamondsButton"));
		NoErrors();
	}

	[Fact]
	public void BuyingTakesMoneyOrDiamondsOnlyWhenThereIsEnough()
	{
		WithProfile("Menu");
		// Both buy attempts on the Magnum fail with 100 money and 0 diamonds, so nothing is owned
		// or spent.
		Do("set Store Magnum", "wait 0.5", "MenuManager BuyWithMoney", "MenuManager BuyWithDiamonds");
		Assert.False(Profile().haveWeapons[1]);
		Assert.Equal((100, 0), (Profile().money, Profile().diamonds));

		// The Pistol, weapon 0, costs 50, which leaves 100 - 50 = 50, and once owned the Equip
		// button shows.
		Do("set Store Pistol", "wait 0.5", "MenuManager BuyWithMoney", "wait 0.5");
		Assert.True(Profile().haveWeapons[0]);
		Assert.Equal(50, Profile().money);
		Assert.True(Shown("EquipButton"));

		// With 45 diamonds the SMG, weapon 2, costs 40 and leaves 5.
		SaveProfile(i => i.diamonds = 45);
		Start("Menu");
		Do("set Store SMG", "wait 0.5", "MenuManager BuyWithDiamonds");
		Assert.True(Profile().haveWeapons[2]);
		Assert.Equal(5, Profile().diamonds);
	}

	[Fact]
	public void EquipPutsTheCentredWeaponInASlot()
	{
		WithProfile("Menu");
		// Equip on the default centred weapon opens the slot picker, which shows the current
		// loadout and hides the stat bars.
		Do("wait 0.5", "MenuManager Equip");
		Assert.True(Shown("Slot0Shotgun"));
		Assert.True(Shown("Slot1Assault"));
		Assert.False(Shown("Bars"));
		// After buying the Pistol, picking slot 1 replaces weapon 9 with weapon 0, giving {3, 0},
		// and the bars come back.
		Do("set Store Pistol", "wait 0.5", "MenuManager BuyWithMoney", "MenuManager Equip", "MenuManager Slot1");
		Assert.Equal(new[] { 3, 0 }, Profile().loadouts[0].weaponNumbers);
		Assert.True(Shown("Bars"));
		Do("MenuManager Equip");
		Assert.True(Shown("Slot1Pistol"));
		// The same weapon may fill both slots: putting the Pistol in slot 0 gives {0, 0}.
		Do("MenuManager Equip", "MenuManager Slot0");
		Assert.Equal(new[] { 0, 0 }, Profile().loadouts[0].weaponNumbers);
		// BackEquip closes the picker without choosing a slot.
		Do("MenuManager Equip", "MenuManager BackEquip");
		Assert.False(Shown("Slots"));
	}

	[Fact]
	public void OptionsAreSaved()
	{
		WithProfile("Menu");
		// A fresh profile cycles through the regions in this order, one step per ChangeRegion, and
		// after the fifth press the saved reg index is 0.
		string[] regions = { "EU", "Asia", "Japan", "Australia", "USA" };
		foreach (string region in regions)
		{
			Do("MenuManager ChangeRegion");
			Assert.Equal(region, Text("region"));
		}
		Assert.Equal(0, PlayerPrefs.GetInt("reg"));
		Do("MenuManager InvertAxis");
		Assert.Equal(1, PlayerPrefs.GetInt("inverted"));
		Assert.True(Shown("InvertOn"));
		// The sensitivity slider at 0.8 is expected to be stored as 4 under the jautrumas key,
		// while music is stored as set.
		Do("set Sensitivity 0.8", "set Music 0.25");
		Assert.Equal(4f, PlayerPrefs.GetFloat("jautrumas"), 3);
		Assert.Equal(0.25f, PlayerPrefs.GetFloat("Music"), 3);
		// Quality names follow their saved levels: 1 is Medium and 3 is Ultra, and two steps up
		// from 1 land on 3.
		Do("MenuManager QualityDown");
		Assert.Equal(("Medium", 1), (Text("quality"), PlayerPrefs.GetInt("quality")));
		Do("MenuManager QualityUp", "MenuManager QualityUp");
		Assert.Equal(("Ultra", 3), (Text("quality"), PlayerPrefs.GetInt("quality")));
		// Renaming moves the profile with the name: Profile now reads Rookieinfo and still finds
		// 100 money.
		Do("set playerName Rookie", "MenuManager ChangeName");
		Assert.Equal("Rookie", PlayerPrefs.GetString("PlayerName"));
		Assert.Equal(100, Profile().money);
		Assert.Equal("Rookie", Text("nameStat"));
	}

	[Fact]
	public void VoucherAddsItsRewardOnceAndRefusesOthers()
	{
		WithProfile("Menu");
		// SPRING2026 grants 250 money and 15 diamonds: 100 + 250 = 350, and 0 + 15 = 15.
		Do("set code SPRING2026", "MenuManager Reedem", "wait 0.1");
		Assert.Equal("[00ff00]Voucher code correct![ffcc00] +250 G[0099ff] +15 D", Text("voucherResult"));
		Assert.Equal((350, 15), (Profile().money, Profile().diamonds));
		Assert.True(Shown("RedeemButton"));

		// Redeeming the same code a second time is refused and pays nothing.
		Do("wait 3", "MenuManager Reedem", "wait 2.5");
		Assert.Equal("[ff0000]Voucher code is incorrect or expired!", Text("voucherResult"));
		Do("wait 3", "set code NOSUCHCODE", "MenuManager Reedem", "wait 1.5");
		Assert.Equal("[ff0000]Voucher code is incorrect or expired!", Text("voucherResult"));
		Assert.Equal((350, 15), (Profile().money, Profile().diamonds));
		Assert.True(Shown("RedeemButton"));

		// With the server unreachable even an unused code is refused, and usedCodes holds only the
		// first code.
		WithoutServer(() => Do("wait 3", "set code WELCOME100", "MenuManager Reedem", "wait 0.1"));
		Assert.Equal("[ff0000]Voucher code is incorrect or expired!", Text("voucherResult"));
		Assert.Equal("SPRING2026", PlayerPrefs.GetString("usedCodes"));
		NoErrors();
	}

	[Fact]
	public void NavigationPanelsQuitAndEditorCommands()
	{
		WithProfile("Menu");
		Do("wait 0.5", "MenuManager OpenLoadOut", "wait 0.5");
		// Opening a panel slides it to x = -1500 during the wait, and closing it returns it to 0.
		Assert.Equal(-1500, GameObject.Find("LoadOut").transform.localPosition.x, 1);
		Do("MenuManager CloseLoadOut", "MenuManager OpenStatusOut", "wait 0.5");
		Assert.Equal((0f, -1500f), (GameObject.Find("LoadOut").transform.localPosition.x, GameObject.Find("Status").transform.localPosition.x));
		Do("MenuManager CloseStatusOut", "wait 0.5");
		Assert.Equal(0, GameObject.Find("Status").transform.localPosition.x, 1);

		// The profile text is captured so the check can show that the move to the money shop
		// leaves it unchanged.
		string profile = PlayerPrefs.GetString("Testerinfo");
		Do("MenuManager Billing", "wait 1");
		Assert.Equal("MoneyShop", Application.loadedLevelName);
		Assert.Equal(profile, PlayerPrefs.GetString("Testerinfo"));
		NoErrors();
		// Each scene load needs a new Start on Menu before the next button is tried.
		Start("Menu");
		Do("wait 0.5", "MenuManager Play", "wait 0.5");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Start("Menu");
		Do("wait 0.5", "MenuManager Zombies", "wait 0.5");
		Assert.Equal("ZombieMenu", Application.loadedLevelName);

		Start("Menu");
		string unique = PlayerPrefs.GetString("unique");
		// Unique replaces the value generated on first start with a new one.
		Do("MenuManager Unique");
		Assert.NotEqual(unique, PlayerPrefs.GetString("unique"));
		Do("set Store Pistol", "wait 0.5", "MenuManager BuyWithMoney");
		// SaveInfo writes the profile, keeping the Pistol bought just above.
		Do("MenuManager SaveInfo");
		Assert.True(Profile().haveWeapons[0]);
		// ClearPrefs removes the saved name, and Quit then sets the engine's quit flag.
		Do("MenuManager ClearPrefs");
		Assert.False(PlayerPrefs.HasKey("PlayerName"));
		Do("MenuManager Quit");
		Assert.True(Engine.quit);
	}
}
