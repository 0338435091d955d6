/*
 * Checks the weapon rig in the offline Farm and online Harbor scenes: which weapons the manager
 * holds, which one is in hand and shown as an icon, switching by keys and buttons, reload, the
 * grenade button and turning by drag. InHand and Icon join the names of active weapons and icons,
 * so a single name means exactly one is active.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class RigTests
{
	static WeaponManager Weapons() { return Get<WeaponManager>("Manager"); }
	static string InHand() { return string.Join(",", Weapons().allWeaponsWeCanHave.Where(w => w.gameObject.activeSelf).Select(w => w.name)); }
	static string Icon() { return string.Join(",", Get<WeaponIconContainer>("Manager").icons.Where(i => i.activeSelf).Select(i => i.name)); }

	[Fact]
	public void OfflineRigTakesTheFirstWeaponAndSwitchesByKeysAndButtons()
	{
		WithProfile("Farm");
		// Offline, the rig holds Assault twice plus Launcher, starts with the first and plays the
		// takeIn clip.
		Assert.Equal(new[] { "Assault", "Assault", "Launcher" }, Weapons().allWeapons.Select(w => w.name));
		Do("wait 0.2");
		Assert.Equal(("Assault", "WeaponAssault"), (InHand(), Icon()));
		Assert.True(Get<WeaponScript>("Assault").selected);
		Assert.True(Weapons().audio.isPlaying);
		Assert.Equal("takeIn", Weapons().audio.clip.name);

		Do("key Alpha1", "wait 0.6");
		// Alpha1 selects index 2, the Launcher, and Alpha2 selects index 0. The on-screen buttons
		// step the index by one.
		Assert.Equal(("Launcher", "WeaponLauncher", 2), (InHand(), Icon(), Weapons().index));
		Do("key Alpha2", "wait 0.6");
		Assert.Equal(("Assault", 0), (InHand(), Weapons().index));
		Do("ChangeRight OnClick", "wait 0.6");
		Assert.Equal(1, Weapons().index);
		Do("ChangeLeft OnClick", "wait 0.6");
		Assert.Equal(0, Weapons().index);
		NoErrors();
	}

	[Fact]
	public void OnlineRigTakesTheLoadoutReloadsAndThrowsAGrenade()
	{
		WithProfile("Harbor");
		// Online, the loadout's Shotgun and Assault come first, then the Launcher.
		Assert.Equal(new[] { "Shotgun", "Assault", "Launcher" }, Weapons().allWeapons.Select(w => w.name));
		Do("wait 0.2");
		Assert.Equal(("Shotgun", "WeaponShotgun"), (InHand(), Icon()));
		IronSight.aimed = true;
		// Reloading drops out of iron-sight aiming.
		Do("ReloadButton OnClick");
		Assert.False(IronSight.aimed);

		// The grenade button swaps to the Launcher and uses one round, leaving 2, then returns to
		// the Shotgun about a second later.
		Do("GranadeButton OnClick", "wait 0.6");
		Assert.Equal("Launcher", InHand());
		Assert.Equal(2, Get<WeaponScript>("Launcher").grenadeLauncher.ammoCount);
		Do("wait 1");
		Assert.Equal(("Shotgun", "WeaponShotgun"), (InHand(), Icon()));
		Assert.True(Get<WeaponScript>("Shotgun").selected);
		// With no rounds in the launcher at index 10, the grenade button leaves the Shotgun in
		// hand.
		Weapons().allWeaponsWeCanHave[10].grenadeLauncher.ammoCount = 0;
		Do("GranadeButton OnClick", "wait 0.6");
		Assert.Equal("Shotgun", InHand());
		NoErrors();
	}

	[Fact]
	public void DragTurnsTheBodyAndCameraUnlessPausedOrOutside()
	{
		WithProfile("Harbor");
		Transform player = GameObject.Find("Player").transform;
		Transform pivot = GameObject.Find("CameraPivot").transform;
		// A drag starting at x 100 leaves the body unturned. One starting at x 900 turns it 90 to
		// 110 degrees and tilts the camera pivot.
		Do("drag 100 300 300 0", "wait 1");
		Assert.Equal(0, player.rotation.eulerAngles.y, 1);
		Do("drag 900 300 200 -100", "wait 1");
		float turned = player.rotation.eulerAngles.y;
		Assert.InRange(turned, 90, 110);
		Assert.NotEqual(0, pivot.localRotation.eulerAngles.x, 1);

		// While the network menu is paused, drags don't turn the body.
		Get<RoomMultiplayerMenu>("Network").isPaused = true;
		Do("drag 900 300 200 0", "wait 1");
		Assert.Equal(turned, player.rotation.eulerAngles.y, 1);

		Get<RoomMultiplayerMenu>("Network").isPaused = false;
		// The platform goes back to Android in finally, so the rest of the run stays on Android
		// even if a step throws. On the editor platform the same drag still turns 60 to 120
		// degrees.
		Engine.platform = RuntimePlatform.WindowsEditor;
		try { Do("drag 900 300 200 0", "wait 1"); }
		finally { Engine.platform = RuntimePlatform.Android; }
		Assert.InRange(player.rotation.eulerAngles.y, turned + 60, turned + 120);
		turned = player.rotation.eulerAngles.y;
		// A drag starting at x 1100 with a longer move turns only 30 to 70 degrees.
		Do("drag 1100 300 500 0", "wait 1");
		Assert.InRange(player.rotation.eulerAngles.y, turned + 30, turned + 70);
		NoErrors();
	}
}
