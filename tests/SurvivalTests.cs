/*
 * Plays the Farm survival scene and checks waves, spawning, zombie movement and attacks, damage
 * and kill rewards, ragdoll or dissolve deaths, the timer and shop between waves, the end screen,
 * pause and wall climbing. The helpers find the room controller, shop and player health by object
 * name. Tests set fields on them directly, such as wave numbers, money or ragdoll chances, and
 * then drive timed steps from their own Start.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class SurvivalTests
{
	static ZombieAI[] Zombies() { return Object.FindObjectsOfType<ZombieAI>(); }
	static ZombieRoomController Room() { return Get<ZombieRoomController>("Room"); }
	static ZombieWeaponShop Shop() { return Get<ZombieWeaponShop>("Shop"); }
	static float PlayerHp() { return Get<SinglePlayerDamage>("Player").currentHp; }

	[Fact]
	public void WavesSpawnTheirZombiesWithWaveStatsAtEnabledSpawnpoints()
	{
		WithProfile("Farm");
		// With legalNumber 3 and spawnpoints 0 and 2 off, only three of wave 1's eight zombies are
		// on the scene after 6.1 s, each at x below -5.
		Room().legalNumber = 3;
		Get<IsSpawnpointEnabled>("Spawnpoint0").isEnabled = false;
		Get<IsSpawnpointEnabled>("Spawnpoint2").isEnabled = false;
		Assert.Equal(("Wave 1", 8), (Text("wave"), Room().remainingZombies));
		Do("wait 6.1");
		ZombieAI[] zombies = Zombies();
		Assert.Equal(3, zombies.Length);
		Assert.Equal("8", Text("remaining"));
		Assert.Contains(zombies, z => z.bodyType == ZombieAI.BodyType.woman);
		foreach (ZombieAI z in zombies)
		{
			Assert.True(z.transform.position.x < -5);
			// Wave 1 walkers have 110 hp.
			Assert.Equal((110, ZombieAI.ZombieType.walker), (z.health.hp, z.type));
			GameObject body = z.animator.animator;
			// Each zombie shows exactly one body variant. Its material carries the skin that
			// matches matId and is a separate instance from the climb material.
			Assert.Single(z.zombie.simple.Concat(z.zombie.heavy).Append(z.zombie.woman), b => b.activeSelf);
			Assert.NotNull(body.animation[z.animator.walking[z.animator.goAnim].name]);
			Assert.Equal("Skin" + z.health.matId, body.renderer.material.mainTexture.name);
			Assert.NotSame(z.climb.mat, body.renderer.material);
		}
		// Freshly spawned zombies aren't dissolving, so their slice amount is 0.
		Assert.Equal(0, Zombies()[0].climb.mat.GetFloat("_SliceAmount"));

		// SpawnWave advances the number before labelling, so waveNumber 2 shows Wave 3 with 14 + 7
		// = 21 remaining. waveNumber 5 gives 47 remaining, walker health 130 and heavy health 390.
		Room().waveNumber = 2;
		Room().SpawnWave();
		Assert.Equal(("Wave 3", 14 + 7), (Text("wave"), Room().remainingZombies));
		Room().waveNumber = 5;
		Room().SpawnWave();
		Assert.Equal(23 + 13 + 11, Room().remainingZombies);
		Assert.Equal(100 + 3 * 10, Room().walker.health);
		Assert.Equal(300 + 3 * 30, Room().heavy.health);
		NoErrors();
	}

	[Fact]
	public void ZombiesWalkToThePlayerAndAttack()
	{
		WithProfile("Farm");
		Do("wait 3");
		ZombieAI first = Zombies()[0];
		float start = Vector3.Distance(first.transform.position, Vector3.zero);
		// After 3 s the first zombie moves faster than 0.5 and plays its chosen walk animation.
		// After 3 s more it is over 3 units closer to the origin, and the player hasn't been hit
		// yet.
		Assert.True(first.GetComponent<Rigidbody>().velocity.magnitude > 0.5f);
		Assert.Equal(first.animator.walking[first.animator.goAnim].name, first.animator.animator.animation.playing);
		Do("wait 3");
		Assert.True(Vector3.Distance(first.transform.position, Vector3.zero) < start - 3);
		Assert.Equal(100, PlayerHp());
		ZombieAI attacker = null;
		// Polls every 0.05 s for up to 200 steps, 10 s in all, until some zombie is attacking. 0.7
		// s later, health has dropped by a whole number of walker hits.
		for (int i = 0; i < 200 && attacker == null; i++) { Do("wait 0.05"); attacker = Zombies().FirstOrDefault(z => z.state == ZombieAI.State.attacking); }
		Do("wait 0.7");
		Assert.Equal(ZombieAI.State.attacking, attacker.state);
		Assert.True(PlayerHp() < 100);
		Assert.Equal(0, (100 - PlayerHp()) % Room().walker.damage);
		NoErrors();
	}

	[Fact]
	public void HitsKillsRagdollsDissolvesTheKKeyAndTheIdleTimeOut()
	{
		WithProfile("Farm");
		Do("wait 4.1");
		ZombieAI hit = GameObject.Find("Head").GetComponent<ZombieHitBox>().healthObject;
		// A head hit of 30 removes 50 of the 110 hp, pays 30 and counts one headshot.
		Do("Head ApplyDamage 30");
		Assert.Equal(110 - 50, hit.health.hp);
		Assert.Equal(("30 $", 1), (Text("gameMoney"), Room().headshots));
		// A ragdoll chance of -1 makes the kill leave a ragdoll wearing the same skin. The kill
		// pays 12 more (30 + 12), drops remaining to 7 and destroys the zombie, which Unity's
		// object check then reports as false.
		hit.health.chanceOfRagdoll = -1;
		int skin = hit.health.matId;
		Do("Torso ApplyDamage 100");
		Assert.Equal(30 + 12, Shop().money);
		Assert.Equal((7, 3, 1), (Room().remainingZombies, Room().numberOnScene, Room().totalKilled));
		Assert.False(hit);
		Assert.Equal("Skin" + skin, GameObject.Find("Ragdoll" + hit.health.ragdollId + "(Clone)").renderer.material.mainTexture.name);

		ZombieAI dissolving = GameObject.Find("Torso").GetComponent<ZombieHitBox>().healthObject;
		// A chance of 2 instead plays a die animation and raises the slice amount, and the body is
		// gone within 3 s.
		dissolving.health.chanceOfRagdoll = 2;
		Do("Torso ApplyDamage 200", "wait 1");
		Assert.True(dissolving);
		Assert.StartsWith("die", dissolving.animator.animator.animation.playing);
		Assert.True(dissolving.climb.mat.GetFloat("_SliceAmount") > 0);
		Do("wait 2");
		Assert.False(dissolving);

		ZombieAI still = Zombies()[0];
		// A huge drag keeps this zombie still, and with timeOut 3 it is already dead after 1.5 s.
		still.GetComponent<Rigidbody>().drag = 1000;
		still.timeOut = 3;
		Do("wait 1.5");
		Assert.True(still.health.isDead);
		// K kills every zombie on the scene, and remaining ends at 8 minus the total killed.
		Do("key K", "wait 3");
		Assert.Empty(Zombies());
		Assert.Equal((0, 8 - Room().totalKilled), (Room().numberOnScene, Room().remainingZombies));
		NoErrors();
	}

	[Fact]
	public void WaveEndGivesTheTimerAndShopThenTheNextWaveUnlessDead()
	{
		WithProfile("Farm");
		// Killing wave 1 starts a 30 s countdown with the shop button. When it runs out, Wave 2
		// starts with 5 + 2 * 3 = 11 zombies and the shop button is gone.
		Do("wait 8.1", "key K", "wait 1");
		Assert.Equal("00:30", Text("timer"));
		Assert.True(Shown("ShopButton"));
		Assert.False(Shown("WaveInfo"));
		Do("wait 29");
		Assert.Equal("00:01", Text("timer"));
		Do("wait 1.1");
		Assert.Equal("Wave 2", Text("wave"));
		Assert.False(Shown("ShopButton"));
		Assert.Equal(5 + 2 * 3, Room().remainingZombies);

		// Dying during the break stops the next wave: 31 s later the label still reads Wave 2.
		Do("wait 11.1", "key K", "wait 1.1", "Room Suicide", "wait 31");
		Assert.Equal("Wave 2", Room().gui.wave.text);
		NoErrors();
	}

	[Fact]
	public void ShopBrowsesBuysRefillsAndHandsTheWeaponsOn()
	{
		WithProfile("Farm");
		Do("wait 0.5", "Shop OpenShop");
		Assert.True(Shown("ShopPanel"));
		Assert.False(Shown("GamePanel"));
		// OneLeft selects the Shotgun, shown grey while unowned, at 500. Buying fails with no
		// money and succeeds after 1000 is added, leaving 500.
		Do("Shop OneLeft");
		Assert.Equal(new Color(0.3f, 0.3f, 0.3f), Get<UISprite>("OneShotgun").color);
		Assert.Equal("500$", Text("priceOne"));
		Do("Shop BuyOne");
		Assert.False(Shop().hasWeapon[2]);
		Shop().AddMoney(1000);
		Do("Shop BuyOne");
		Assert.True(Shop().hasWeapon[2]);
		Assert.Equal(Color.white, Get<UISprite>("OneShotgun").color);
		Assert.Equal(("500 $", 2), (Text("shopMoney"), Shop().selectedOne));
		// Three steps leave weapon 9 in the second selector, and two more lefts leave weapon 1.
		Do("Shop TwoLeft", "Shop TwoRight", "Shop TwoRight");
		Assert.Equal(9, Shop().weaponTwoNumber);
		Do("Shop TwoLeft", "Shop TwoLeft");
		Assert.Equal((1, 1), (Shop().weaponTwoNumber, Shop().selectedTwo));
		Do("Shop OneRight");
		Assert.Equal(0, Shop().weaponOneNumber);

		// At 60 hp with one grenade, the grenade refill costs 250 (500 to 250) and fills to 3, but
		// the 300 health refill is refused. After 100 more, it restores 100 hp and leaves 350 -
		// 300 = 50.
		Get<SinglePlayerDamage>("Player").AddDamage(40);
		Shop().granade.grenadeLauncher.ammoCount = 1;
		Do("Shop RefillGranades", "Shop RefillHealth");
		Assert.Equal((60f, 3, 250), (PlayerHp(), Shop().granade.grenadeLauncher.ammoCount, Shop().money));
		Shop().AddMoney(100);
		Do("Shop RefillHealth");
		Assert.Equal((100f, 50), (PlayerHp(), Shop().money));

		// Closing the shop hands the chosen weapons to the rig: Shotgun and Pistol ahead of the
		// Launcher, with the Shotgun drawn.
		Do("Shop OneLeft", "Shop OneLeft", "Shop CloseShop", "wait 0.2");
		Assert.True(Shown("GamePanel"));
		WeaponManager weapons = Get<WeaponManager>("Manager");
		Assert.Equal(new[] { "Shotgun", "Pistol", "Launcher" }, weapons.allWeapons.Select(w => w.name));
		Assert.True(Shown("Shotgun"));
		Assert.True(Get<WeaponScript>("Shotgun").selected);
		NoErrors();
	}

	[Fact]
	public void DeathShowsTheEndScreenAndSavesTheRewards()
	{
		WithProfile("Farm");
		Do("wait 0.5");
		// Reaching wave 4 counts as 3 waves survived. With 420 in-game money and 50 kills, the end
		// screen shows 650 gold, 800 xp and 15 diamonds. These are added to the profile, 100 + 650
		// = 750 money, and the xp lifts the rank to 1.
		Room().waveNumber = 4;
		Room().totalKilled = 50;
		Shop().AddMoney(420);
		Do("Room Suicide");
		Assert.True(Shown("EndUI"));
		Assert.False(Shown("HUDPanel"));
		Assert.Equal(("You have survived 3 waves", "420 $", "650$", "800 xp", "15", "20200"),
			(Text("waveEnd"), Text("moneyEnd"), Text("goldEnd"), Text("xpEnd"), Text("diamondEnd"), Text("scoreEnd")));
		PlayerInfo info = Profile();
		Assert.Equal((750, 15, 800, 1), (info.money, info.diamonds, info.xp, info.rank));
		Assert.Equal(50, PlayerPrefs.GetInt("totalKilledZombies"));
		Assert.False(ZombieRoomController.isAlive);

		WithProfile("Farm");
		// The second hit lands after death. The end screen still reports 0 waves, and the saved
		// kill count is 0.
		Get<SinglePlayerDamage>("Player").AddDamage(100);
		Get<SinglePlayerDamage>("Player").AddDamage(10);
		Assert.Equal("You have survived 0 waves", Text("waveEnd"));
		Assert.Equal(0, PlayerPrefs.GetInt("totalKilledZombies"));
		NoErrors();
	}

	[Fact]
	public void PauseResumeReplayAndMenu()
	{
		WithProfile("Farm");
		Do("Room Pause");
		// Pause slows time to 0.01 rather than 0 and replaces the HUD with the pause screen.
		Assert.Equal(0.01f, Time.timeScale);
		Assert.True(Shown("PauseUI"));
		Assert.False(Shown("HUDPanel"));
		Do("Room Resume");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Shown("PauseUI"));
		// From the death screen, Replay reloads Farm and Menu goes to ZombieMenu.
		Do("Room Suicide", "Room Replay", "wait 1");
		Assert.Equal("Farm", Application.loadedLevelName);
		Assert.True(Shown("HUDPanel"));
		Do("Room Suicide", "Room Menu", "wait 1");
		Assert.Equal("ZombieMenu", Application.loadedLevelName);
		NoErrors();
	}

	[Fact]
	public void ClimbingOverAWallDissolvesMovesAndComesBack()
	{
		WithProfile("Farm");
		Do("wait 1.1");
		ZombieAI z = Zombies()[0];
		var where = new Vector3(0, 0, 40);
		// While climbing, the zombie can't attack, its shadow is off and it wears the climb
		// material. About 4.5 s later it is within 10 units of the target and all three are back.
		z.ClimbOverWall(where);
		Do("wait 1");
		Assert.False(z.attack.canAttack);
		Assert.False(z.climb.shadow.activeSelf);
		Assert.Same(z.climb.mat, z.animator.animator.renderer.material);
		Do("wait 3.5");
		Assert.True(Vector3.Distance(z.transform.position, where) < 10);
		Assert.True(z.attack.canAttack);
		Assert.True(z.climb.shadow.activeSelf);
		Assert.NotSame(z.climb.mat, z.animator.animator.renderer.material);
		NoErrors();
	}
}
