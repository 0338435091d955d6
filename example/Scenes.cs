// The host's part: each scene laid out in code as the editor would have, with every object, tag,
// prefab and reference that the scripts look up. Art is blank placeholders.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds each scene's objects in code and registers the builders with Engine by scene name; every
/// builder wires component fields straight to the objects it creates.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// These names double as scene names in Register, so each map needs a scene of the same name;
	/// Program's seeded rooms use the two multiplayer names.
	/// </summary>
	public static readonly string[] ZombieMaps = { "Farm", "Town" };
	public static readonly string[] MultiplayerMaps = { "Harbor", "Depot" };
	public static readonly string[] Quality = { "Low", "Medium", "High", "Ultra" };
	/// <summary>
	/// Order matters: index i is row i of weaponStats, the store item with nrInGame i, and position
	/// i in every icon array and in the rig's weapon list, so index 10, Launcher, is the weapon
	/// PlayerRig and the zombie shop reach by number.
	/// </summary>
	static readonly string[] weapons = { "Pistol", "Magnum", "SMG", "Shotgun", "Carbine", "Rifle", "Marksman", "Minigun", "Sniper", "Assault", "Launcher" };
	// damage, rate, accuracy, rank, price in $
	static readonly int[,] weaponStats = {
		{ 20, 40, 60, 0, 50 }, { 45, 20, 55, 1, 300 }, { 25, 85, 40, 1, 450 }, { 80, 15, 30, 0, 0 },
		{ 40, 60, 65, 2, 800 }, { 50, 55, 70, 3, 1100 }, { 65, 30, 85, 4, 1500 }, { 35, 95, 25, 6, 2400 },
		{ 95, 10, 95, 8, 3000 }, { 45, 65, 60, 0, 0 }, { 100, 5, 40, 10, 4000 } };
	/// <summary>
	/// Nineteen rank names, in order; Menu builds one status entry from each.
	/// </summary>
	static readonly string[] ranks = { "Recruit", "Private", "Corporal", "Sergeant", "Staff Sergeant", "Master Sergeant",
		"Sergeant Major", "Warrant Officer", "Lieutenant", "Captain", "Major", "Lieutenant Colonel", "Colonel",
		"Brigadier", "Major General", "Lieutenant General", "General", "Field Marshal", "Commander" };

	/// <summary>
	/// Every zombie map shares the ZombieMap builder and every multiplayer map builds only the
	/// online rig, so maps of one kind differ by name alone.
	/// </summary>
	public static void Register()
	{
		QualitySettings.names = Quality;
		Engine.RegisterScene("Menu", Menu);
		Engine.RegisterScene("MainMenu", Lobby);
		Engine.RegisterScene("ZombieMenu", ZombiePicker);
		Engine.RegisterScene("AdsTest", AdsTest);
		Engine.RegisterScene("Preview", Preview);
		Engine.RegisterScene("MoneyShop", MoneyShop);
		foreach (string map in ZombieMaps) Engine.RegisterScene(map, ZombieMap);
		// The WeaponManager that PlayerRig returns is discarded here; only the online flag
		// separates these maps from the zombie ones.
		foreach (string map in MultiplayerMaps) Engine.RegisterScene(map, () => PlayerRig(true));
	}

	/// <summary>The start: the Ads object of the first scene (kept across loads), then the scene.</summary>
	public static void Start(string scene)
	{
		// Register runs first so the scene name is known to Engine; the Ads object is built
		// outside any scene builder and marked to survive later loads.
		Register();
		GameObject ads = Obj("Ads", null, true, "Ads");
		ads.AddComponent<MyAdsManager>().mainAds.code = 7;
		Object.DontDestroyOnLoad(ads);
		Engine.LoadScene(scene);
	}

	/// <summary>
	/// Parent and tag are set before SetActive(active); with a null parent the object stays at the
	/// root.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, bool active = true, string tag = null)
	{
		var g = new GameObject(name);
		if (parent != null) g.transform.parent = parent.transform;
		if (tag != null) g.tag = tag;
		g.SetActive(active);
		return g;
	}
	/// <summary>
	/// Builds the object through Obj but returns the new component, so callers use .gameObject to
	/// reach the object.
	/// </summary>
	static T Add<T>(string name, GameObject parent, bool active = true, string tag = null) where T : Component
	{
		return Obj(name, parent, active, tag).AddComponent<T>();
	}
	static UILabel Label(string name, GameObject parent, string text = "", bool active = true)
	{
		UILabel label = Add<UILabel>(name, parent, active);
		label.text = text;
		return label;
	}
	/// <summary>
	/// A blank texture known only by its name.
	/// </summary>
	static Texture2D Tex(string name) { return new Texture2D { name = name }; }
	/// <summary>
	/// Each panel made here gets a TweenPosition toward (-1500, 0, 0) lasting 0.3 seconds; Menu's
	/// Buttons, LoadOut and Status are built this way.
	/// </summary>
	static GameObject Tweened(string name, GameObject parent)
	{
		GameObject g = Obj(name, parent);
		TweenPosition tween = g.AddComponent<TweenPosition>();
		tween.to = new Vector3(-1500, 0, 0);
		tween.duration = 0.3f;
		return g;
	}
	/// <summary>
	/// The container goes on at, while the sprites live under a new child of parent called name;
	/// for example, Icons("Slot0", ...) gives eleven inactive sprites, Slot0Pistol to
	/// Slot0Launcher, under an object Slot0.
	/// </summary>
	static WeaponIconContainer Icons(string name, GameObject at, GameObject parent)
	{
		WeaponIconContainer container = at.AddComponent<WeaponIconContainer>();
		GameObject icons = Obj(name, parent);
		container.icons = weapons.Select(w => Add<UISprite>(name + w, icons, false).gameObject).ToArray();
		return container;
	}
	/// <summary>
	/// Pairs the slider with a receiver object and a method name; in Menu and Lobby the receiver is
	/// the scene's own manager object.
	/// </summary>
	static UISlider Slider(string name, GameObject parent, GameObject receiver, string function, float value = 0)
	{
		UISlider slider = Add<UISlider>(name, parent);
		slider.value = value;
		slider.eventReceiver = receiver;
		slider.functionName = function;
		return slider;
	}

	/// <summary>
	/// FirstTime and Main start inactive and nothing here activates them, so which one appears is
	/// left to MainMenuManager.
	/// </summary>
	static void Menu()
	{
		MainMenuManager m = Add<MainMenuManager>("MenuManager", null);
		m.otherObjs = Obj("Screens");
		m.loadingObj = Obj("Loading", null, false);
		Label("loadingText", m.loadingObj, "Loading...");
		m.firstTimeObj = Obj("FirstTime", m.otherObjs, false);
		Label("namePrompt", m.firstTimeObj, "Enter your name");
		m.nameText = Label("nameText", m.firstTimeObj);
		m.mainMenuObj = Obj("Main", m.otherObjs, false);
		m.menuObj = Tweened("Buttons", m.mainMenuObj);
		m.rankLabel = Label("rank", m.menuObj);
		m.dollarLabel = Label("dollars", m.menuObj);
		m.diamondLabel = Label("diamonds", m.menuObj);

		GameObject loadOut = Tweened("LoadOut", m.mainMenuObj);
		m.loadOutObj = loadOut;
		m.nameLabel = Label("weaponName", loadOut);
		m.grid = Obj("Store", loadOut);
		m.grid.AddComponent<UICenterOnChild>();
		// One ShopWeaponInfo per weapon, named after it so that set Store Rifle centres that item;
		// its stats are copied by column, so Sniper gets damage 95, rate 10, accuracy 95, rank 8
		// and price 3000.
		for (int i = 0; i < weapons.Length; i++)
		{
			ShopWeaponInfo item = Add<ShopWeaponInfo>(weapons[i], m.grid);
			item.nrInGame = i;
			item.damage = weaponStats[i, 0];
			item.rate = weaponStats[i, 1];
			item.accuracy = weaponStats[i, 2];
			item.rank = weaponStats[i, 3];
			item.priceInC = weaponStats[i, 4];
		}
		// Taken from weapons.Length, the count the loop used, so it equals the number of items
		// under Store.
		m.howManyWeaponsInStore = weapons.Length;
		m.equipedObj = Obj("Equipped", loadOut, false);
		Label("equippedText", m.equipedObj, "EQUIPPED");
		m.equipObj = Obj("EquipButton", loadOut, false);
		Label("equipText", m.equipObj, "EQUIP");
		m.moneyObj = Obj("BuyMoneyButton", loadOut, false);
		m.buyMoneyText = Label("moneyPrice", m.moneyObj);
		m.diamonObj = Obj("BuyDiamondsButton", loadOut, false);
		m.buyDiamondText = Label("diamondPrice", m.diamonObj);
		m.notEnoughObj = Obj("NotEnough", loadOut, false);
		m.notEnoughText = Label("notEnoughText", m.notEnoughObj);
		m.barsObject = Obj("Bars", loadOut);
		m.damageSprite = Add<UISprite>("damageBar", m.barsObject);
		m.rateOfFireSprite = Add<UISprite>("rateBar", m.barsObject);
		m.accuracySprite = Add<UISprite>("accuracyBar", m.barsObject);
		m.slotsObject = Obj("Slots", loadOut);
		// Two full icon sets; the containers sit on Slot0Icons and Slot1Icons, while their sprites
		// hang under Slot0 and Slot1.
		m.slots0Icons = Icons("Slot0", Obj("Slot0Icons", m.slotsObject), m.slotsObject).gameObject;
		m.slots1Icons = Icons("Slot1", Obj("Slot1Icons", m.slotsObject), m.slotsObject).gameObject;

		m.weaponAnimator = Obj("WeaponModel");
		// The model holder tweens toward (0, -300, 0) and holds one inactive child per weapon, in
		// weapons order.
		m.weaponAnimator.AddComponent<TweenPosition>().to = new Vector3(0, -300, 0);
		MenuWeaponAnimationControl models = m.weaponAnimator.AddComponent<MenuWeaponAnimationControl>();
		models.timer = 0.3f;
		models.animatedObjects = weapons.Select(w => Obj("Model" + w, m.weaponAnimator, false)).ToArray();

		GameObject status = Tweened("Status", m.mainMenuObj);
		m.statusObj = status;
		m.kills = Label("kills", status);
		m.deaths = Label("deaths", status);
		m.KD = Label("KD", status);
		m.wins = Label("wins", status);
		m.loses = Label("loses", status);
		m.WL = Label("WL", status);
		m.moneyStat = Label("moneyStat", status);
		m.diamondStat = Label("diamondStat", status);
		m.nameStat = Label("nameStat", status);
		m.XPLeft = Label("XPLeft", status);
		m.xpLine = Add<UISprite>("xpLine", status);
		m.rankStat = Label("rankStat", status);
		m.statusText = Label("statusText", status);
		m.statusTexture = Add<UITexture>("statusIcon", status);
		// Each status pairs a rank name with a blank texture of the same name, in ranks order.
		m.statusArray = ranks.Select(r => new MainMenuManager.Statuses { status = r, icon = Tex(r) }).ToList();

		GameObject options = Obj("Options", m.mainMenuObj);
		m.playerNamelabel = Label("playerName", options);
		m.regionLabel = Label("region", options);
		m.invertedOn = Obj("InvertOn", options);
		m.invertedOff = Obj("InvertOff", options);
		// Both sliders start at 0 and report to the MenuManager object under the method names
		// given.
		m.sensitivitySlider = Slider("Sensitivity", options, m.gameObject, "MovingSensitivitySlider");
		m.musicSlider = Slider("Music", options, m.gameObject, "MovingMusicSlider");
		m.qualityText = Label("quality", options);
		// The same array object as QualitySettings.names, not a copy.
		m.qualityNames = Quality;

		GameObject voucher = Obj("Voucher", m.mainMenuObj);
		m.codeLabel = Label("code", voucher);
		m.hash = "7d1f0c2e";
		m.vouchURL = "http://vouchers.example/redeem";
		m.vouchComplete = Label("voucherResult", voucher);
		m.vouchColors = new[] { new Color(0, 1, 0), new Color(1, 0.8f, 0), new Color(0, 0.6f, 1), new Color(1, 0, 0) };
		m.voucerButton = Obj("RedeemButton", voucher);
		m.spinner = Obj("Spinner", voucher, false);
	}

	static void Lobby()
	{
		// Only Connecting is active at first; Loading, JoiningRoom and the whole LobbyPanels tree
		// are created inactive, and nothing here turns them on.
		ConnectMenu c = Add<ConnectMenu>("Lobby", null);
		// One entry per multiplayer map, with blank textures named after it, for example
		// HarborPreview and HarborPlan.
		c.allMaps = MultiplayerMaps.Select(map => new ConnectMenu.AllMaps { mapName = map, mapPreview = Tex(map + "Preview"), mapPlan = Tex(map + "Plan") }).ToList();
		c.connectingToServerObj = Obj("Connecting");
		Label("connectingText", c.connectingToServerObj, "Connecting to the cloud...");
		c.loadingObj = Obj("Loading", null, false);
		Label("loadingText", c.loadingObj, "Loading...");
		c.loadingServerObj = Obj("JoiningRoom", null, false);
		c.loading.mapLabel = Label("loadingMap", c.loadingServerObj);
		c.loading.gmLabel = Label("loadingMode", c.loadingServerObj);
		c.loading.mapTex = Add<UITexture>("loadingMapPicture", c.loadingServerObj);
		c.loading.PlanTex = Add<UITexture>("loadingMapPlan", c.loadingServerObj);
		c.otherObjs = Obj("LobbyPanels", null, false);
		c.pingLabel = Label("ping", c.otherObjs);
		c.refreshingObj = Obj("Refreshing", c.otherObjs, false);
		c.oldVersionObj = Obj("OldVersion", c.otherObjs, false);
		Label("oldVersionText", c.oldVersionObj, "A new version is out: UpdateVersion");

		GameObject scroll = Obj("RoomScroll", c.otherObjs);
		scroll.AddComponent<UIScrollView>();
		c.serverGrid = Obj("RoomList", scroll);
		c.serverGrid.AddComponent<UIGrid>();
		// The room row is marked isAsset and left unparented, then handed over as
		// serverListPrefab; its label is a UILabel on the same object, which ServerInfo.Set fills
		// with name, map, mode and players.
		var row = new GameObject("RoomRow") { isAsset = true };
		row.AddComponent<UIDragScrollView>();
		row.AddComponent<ServerInfo>().label = row.AddComponent<UILabel>();
		c.serverListPrefab = row;

		c.infoObj = Obj("RoomInfo", c.otherObjs, false);
		c.nameInfo = Label("infoName", c.infoObj);
		c.playersInfo = Label("infoPlayers", c.infoObj);
		c.mapInfo = Label("infoMap", c.infoObj);
		c.gameModeInfo = Label("infoMode", c.infoObj);
		c.gameInfoTexture = Add<UITexture>("infoPicture", c.infoObj);

		GameObject create = Obj("CreateGame", c.otherObjs);
		c.mapGrid = Obj("Maps", create);
		c.mapGrid.AddComponent<UICenterOnChild>();
		// Each entry's object and MapInfo carry the map's name, so set Maps Depot centres the
		// Depot entry.
		foreach (string map in MultiplayerMaps)
		{
			MapInfo info = Add<MapInfo>(map, c.mapGrid);
			info.mapName = map;
			info.mapNameForDisplay = map;
		}
		c.mapNameLabel = Label("mapName", create);
		c.TDMSelected = Obj("TDMSelected", create);
		c.DMSelected = Obj("DMSelected", create);
		c.roomNameLabel = Label("roomName", create);
		// Both sliders start at 1, with labels preset to 16 and 600 s, and report to
		// ChangePlayerCount and ChangedDuration on the Lobby object.
		c.playerCountSlider = Slider("PlayerCount", create, c.gameObject, "ChangePlayerCount", 1);
		c.playerCountLabel = Label("playerCount", create, "16");
		c.durationSlider = Slider("Duration", create, c.gameObject, "ChangedDuration", 1);
		c.durationLabel = Label("duration", create, "600 s");
	}

	/// <summary>
	/// All of the picker's state hangs off picker.ui, while the Loading and UnlockWindow objects
	/// sit at the root.
	/// </summary>
	static void ZombiePicker()
	{
		ZombieSelectRoom picker = Add<ZombieSelectRoom>("Picker", null);
		picker.ui.main = Obj("PickerUI");
		picker.ui.loading = Obj("Loading", null, false);
		Label("loadingText", picker.ui.loading, "Loading...");
		picker.ui.diamonds = Label("diamonds", picker.ui.main);
		picker.ui.grid = Obj("Maps", picker.ui.main);
		picker.ui.grid.AddComponent<UICenterOnChild>();
		for (int i = 0; i < ZombieMaps.Length; i++)
		{
			// MapInfo is added and named before RoomZombieLocked, whose PlayerPrefs key is
			// unlocked plus MapInfo.mapName read from the same object.
			GameObject map = Obj(ZombieMaps[i], picker.ui.grid);
			MapInfo info = map.AddComponent<MapInfo>();
			info.mapName = ZombieMaps[i];
			info.mapNameForDisplay = ZombieMaps[i];
			RoomZombieLocked locked = map.AddComponent<RoomZombieLocked>();
			// The first map starts open and free; each later map starts locked at 500 diamonds per
			// index, so Town, at index 1, costs 500.
			locked.locked = i > 0;
			locked.priceInDiamonds = 500 * i;
		}
		// buttons[0] is Play and buttons[1] is Unlock, both inactive; the unlock name and price
		// labels sit under the Unlock button.
		picker.buttons = new[] { Obj("PlayButton", picker.ui.main, false), Obj("UnlockButton", picker.ui.main, false) };
		Label("playText", picker.buttons[0], "PLAY");
		picker.ui.label = Label("unlockName", picker.buttons[1]);
		picker.ui.price = Label("unlockPrice", picker.buttons[1]);
		picker.ui.unlockWindow = Obj("UnlockWindow", null, false);
		Label("unlockChoice", picker.ui.unlockWindow, "UnlockWithDiamonds or AdBuy");
	}

	/// <summary>The player rig: weapons, HUD buttons, the mobile look and the Network object.</summary>
	static WeaponManager PlayerRig(bool online)
	{
		// Shared by both kinds of map: online sets WeaponManager.isOnline, and the returned
		// manager lets ZombieMap reach the player through transform.root.
		GameObject player = Obj("Player", null, true, "Player");
		MobileMouseView view = player.AddComponent<MobileMouseView>();
		view.TouchPosX = 2;
		// Screen.height is read once, at build time.
		view.TouchPosY = Screen.height;
		view.TouchPosScaleX = 2;
		view.TouchPosScaleY = 1;
		view.cameraPivot = Obj("CameraPivot", player).transform;
		GameObject hud = Obj("HUD");
		// Manager hangs under CameraPivot under Player, so rig.transform.root in ZombieMap is the
		// Player object.
		GameObject manager = Obj("Manager", view.cameraPivot.gameObject, true, "Manager");
		WeaponManager weapons = manager.AddComponent<WeaponManager>();
		weapons.isOnline = online;
		weapons.takeInAudio = new AudioClip { name = "takeIn" };
		// The weapon icon container goes on Manager itself, with its sprites under HUD/Weapon.
		Icons("Weapon", manager, hud);
		// One WeaponScript child per weapon, in weapons order, so index 10 is Launcher, the only
		// one given grenade ammo, 3.
		weapons.allWeaponsWeCanHave = Scenes.weapons.Select(w => Add<WeaponScript>(w, manager)).ToList();
		weapons.allWeaponsWeCanHave[10].grenadeLauncher.ammoCount = 3;
		// The HUD buttons are tagged; the two change buttons differ only in their function name.
		Add<ChangeMobileWeapon>("ChangeLeft", hud, true, "changeLeft").function = "ChangeLeft";
		Add<ChangeMobileWeapon>("ChangeRight", hud, true, "changeRight").function = "ChangeRight";
		Add<ReloadButton>("ReloadButton", hud, true, "reloadButton");
		Add<GranadeButton>("GranadeButton", hud, true, "granadeButton");
		// A root object tagged Network carrying RoomMultiplayerMenu, built on offline zombie maps
		// as well.
		Add<RoomMultiplayerMenu>("Network", null, true, "Network");
		return weapons;
	}

	/// <summary>
	/// Growth per wave is derived: health rises by a tenth of the base under integer division,
	/// speed by 0.05, damage by 1 and bounty by 2, so the walker (100) gains 10 health a wave, the
	/// runner (80) 8 and the heavy (300) 30.
	/// </summary>
	static ZombieRoomController.ZombiePattern Pattern(int health, float speed, float damage, int bounty)
	{
		return new ZombieRoomController.ZombiePattern { health = health, speed = speed, damage = damage, bounty = bounty,
			increaseHealthByAfterEachWave = health / 10, increaseSpeedByAfterEachWave = 0.05f, increaseDamageByAfterEachWave = 1, increaseBountyByAfterEachWave = 2 };
	}

	static void ZombieMap()
	{
		WeaponManager rig = PlayerRig(false);
		// SinglePlayerDamage goes on the Player root; its Start copies hp 100 into currentHp, and
		// at 0 it looks up the object tagged Room, so the Room below must keep that tag.
		rig.transform.root.gameObject.AddComponent<SinglePlayerDamage>().health.hp = 100;
		Texture[] skins = { Tex("Skin0"), Tex("Skin1"), Tex("Skin2") };
		var diffuse = new Material { name = "Diffuse" };
		var dissolve = new Material { name = "Dissolve" };

		ZombieRoomController room = Add<ZombieRoomController>("Room", null, true, "Room");
		room.walker = Pattern(100, 1, 5, 10);
		room.runner = Pattern(80, 2.5f, 4, 15);
		room.heavy = Pattern(300, 0.8f, 15, 40);
		room.legalNumber = 10;
		ZombieRoomController.UI gui = room.gui;
		gui.gameUI = Obj("HUDPanel");
		gui.waveUI = Obj("WaveUI");
		gui.mainObj = Obj("WaveInfo", gui.waveUI);
		gui.wave = Label("wave", gui.mainObj);
		gui.remaining = Label("remaining", gui.mainObj);
		gui.score = Label("score", gui.waveUI);
		gui.timer = Label("timer", gui.waveUI);
		gui.shopButton = Obj("ShopButton", gui.waveUI);
		Label("shopText", gui.shopButton, "SHOP");
		// The pause, loading and end screens all start inactive.
		gui.pauseUI = Obj("PauseUI", null, false);
		Label("pauseText", gui.pauseUI, "Paused: Resume, Suicide, Replay or Menu");
		gui.loadingUI = Obj("Loading", null, false);
		gui.endUI = Obj("EndUI", null, false);
		gui.waveEnd = Label("waveEnd", gui.endUI);
		gui.moneyEnd = Label("moneyEnd", gui.endUI);
		gui.xpEnd = Label("xpEnd", gui.endUI);
		gui.diamondEnd = Label("diamondEnd", gui.endUI);
		gui.goldEnd = Label("goldEnd", gui.endUI);
		gui.scoreEnd = Label("scoreEnd", gui.endUI);

		ZombieWeaponShop shop = Add<ZombieWeaponShop>("Shop", null);
		room.shop = shop;
		// The grenade is rig weapon 10, Launcher, the only weapon given ammo in PlayerRig.
		shop.granade = rig.allWeaponsWeCanHave[10];
		// Both arrays have ten entries; iconPatern holds 0 to 9 once each, starting at 9, so it
		// never reaches 10, and the first two prices are 0.
		shop.iconPatern = new[] { 9, 0, 3, 1, 2, 4, 5, 6, 7, 8 };
		shop.prices = new[] { 0, 0, 500, 700, 900, 1200, 1500, 1800, 2200, 2600 };
		shop.notUlocked = new Color(0.3f, 0.3f, 0.3f);
		shop.ui.game = Add<UIPanel>("GamePanel", gui.gameUI);
		shop.ui.gameMoney = Label("gameMoney", shop.ui.game.gameObject, "0 $");
		// The shop panel starts inactive while the game panel sits under the active HUD panel;
		// price labels and buy buttons start hidden.
		shop.ui.shop = Add<UIPanel>("ShopPanel", null, false);
		shop.ui.shopMoney = Label("shopMoney", shop.ui.shop.gameObject, "0 $");
		shop.ui.priceOne = Label("priceOne", shop.ui.shop.gameObject, "", false);
		shop.ui.priceTwo = Label("priceTwo", shop.ui.shop.gameObject, "", false);
		shop.ui.buyOne = Obj("BuyOne", shop.ui.shop.gameObject, false);
		shop.ui.buyTwo = Obj("BuyTwo", shop.ui.shop.gameObject, false);
		// Each buy slot gets a full eleven-sprite icon set, with containers on SlotOne and SlotTwo
		// and sprites under One and Two.
		shop.ui.containerOne = Icons("One", Obj("SlotOne", shop.ui.shop.gameObject), shop.ui.shop.gameObject);
		shop.ui.containerTwo = Icons("Two", Obj("SlotTwo", shop.ui.shop.gameObject), shop.ui.shop.gameObject);

		// Four points 20 units out along the axes, all tagged Spawnpoint; only the first three are
		// enabled, so the point at (0, 0, -20) starts off.
		Vector3[] spawns = { new Vector3(20, 0, 0), new Vector3(-20, 0, 0), new Vector3(0, 0, 20), new Vector3(0, 0, -20) };
		for (int i = 0; i < spawns.Length; i++)
		{
			IsSpawnpointEnabled point = Add<IsSpawnpointEnabled>("Spawnpoint" + i, null, true, "Spawnpoint");
			point.transform.position = spawns[i];
			point.isEnabled = i < 3;
		}

		// Five ragdolls, each marked isAsset like the zombie prefab, which takes them as its
		// health ragdolls.
		GameObject[] ragdolls = Enumerable.Range(0, 5).Select(i => Ragdoll("Ragdoll" + i, skins, diffuse)).ToArray();
		room.prefab = Zombie(ragdolls, skins, diffuse, dissolve);

		MyWater water = Add<MyWater>("Water", null);
		// The water's renderer and material are added here; MyWater gets three blank textures with
		// both options on.
		water.gameObject.AddComponent<Renderer>().material = new Material { name = "Water" };
		water.waterTex = new Texture[] { Tex("Water0"), Tex("Water1"), Tex("Water2") };
		water.useChanger = true;
		water.moveBump = true;
	}

	/// <summary>
	/// The ragdoll's ZombieMaterial has setMaterialOnStart off and no diffuse, dissolve or zombie
	/// set; MyRagdoll points at that same skin.
	/// </summary>
	static GameObject Ragdoll(string name, Texture[] skins, Material diffuse)
	{
		var ragdoll = new GameObject(name) { isAsset = true };
		ragdoll.AddComponent<Renderer>().material = diffuse;
		ZombieMaterial skin = ragdoll.AddComponent<ZombieMaterial>();
		skin.textures = skins;
		skin.setMaterialOnStart = false;
		ragdoll.AddComponent<MyRagdoll>().skin = skin;
		return ragdoll;
	}

	/// <summary>
	/// The root carries the Rigidbody and ZombieAI; five bodies hang under it inactive, and both
	/// hit boxes report to the same ai.
	/// </summary>
	static GameObject Zombie(GameObject[] ragdolls, Texture[] skins, Material diffuse, Material dissolve)
	{
		var root = new GameObject("Zombie") { isAsset = true };
		Rigidbody body = root.AddComponent<Rigidbody>();
		body.drag = 2;
		ZombieAI ai = root.AddComponent<ZombieAI>();
		ai.state = ZombieAI.State.going;
		ai.timeOut = 50;
		ai.zombieSpeed.rigidbodyPower = 4;
		ai.health.ragdolls = ragdolls;
		ai.health.chanceOfRagdoll = 0.5f;
		ZombieAI.Animations clips = ai.animator;
		// Each set has two one-second clips named name plus 0 and 1, such as walk0 and walk1.
		AnimationClip[] Clips(string name) { return new[] { new AnimationClip { name = name + "0", length = 1 }, new AnimationClip { name = name + "1", length = 1 } }; }
		clips.walking = Clips("walk");
		clips.running = Clips("run");
		clips.attacking = Clips("attack");
		clips.idle = Clips("idle");
		clips.hit = Clips("hit");
		clips.die = Clips("die");
		clips.standingUp = Clips("standUp");
		clips.headshot = new AnimationClip { name = "headshot" };
		clips.crawling = new AnimationClip { name = "crawl" };
		clips.crawlingAttack = new AnimationClip { name = "crawlAttack" };
		// all holds the three single clips plus seven pairs, 17 clips, so every body gets every
		// clip by name.
		var all = new List<AnimationClip> { clips.headshot, clips.crawling, clips.crawlingAttack };
		all.AddRange(clips.walking.Concat(clips.running).Concat(clips.attacking).Concat(clips.idle).Concat(clips.hit).Concat(clips.die).Concat(clips.standingUp));
		// A local function using root, ai, all, skins and both materials; each body starts
		// inactive and points its skin back at ai.
		GameObject Body(string name)
		{
			GameObject b = Obj(name, root, false);
			Animation animation = b.AddComponent<Animation>();
			foreach (AnimationClip clip in all) animation.AddClip(clip, clip.name);
			b.AddComponent<Renderer>().material = diffuse;
			ZombieMaterial skin = b.AddComponent<ZombieMaterial>();
			skin.textures = skins;
			skin.diffuse = diffuse;
			skin.dissolve = dissolve;
			skin.mainZombie = ai;
			return b;
		}
		// Five bodies in all: two simple, one woman and two heavy.
		ai.zombie.simple = new[] { Body("Simple0"), Body("Simple1") };
		ai.zombie.woman = Body("Woman");
		ai.zombie.heavy = new[] { Body("Heavy0"), Body("Heavy1") };
		ai.climb.shadow = Obj("Shadow", root);
		ai.attack.damageZone = Add<Attack>("AttackZone", root);
		// The head and torso hit boxes differ only in isHead and maxDamage, 20 against 5.
		ZombieHitBox head = Add<ZombieHitBox>("Head", root);
		head.healthObject = ai;
		head.isHead = true;
		head.maxDamage = 20;
		ZombieHitBox torso = Add<ZombieHitBox>("Torso", root);
		torso.healthObject = ai;
		torso.maxDamage = 5;
		return root;
	}

	/// <summary>
	/// The scene holds only the ads tester, with its rewarded button hidden and the reward text at
	/// 0.
	/// </summary>
	static void AdsTest()
	{
		MyAdsTester tester = Add<MyAdsTester>("AdsTester", null);
		tester.rewardedButton = Obj("RewardedButton", null, false);
		tester.rewardText = Label("rewardText", null, "0");
	}

	static void Preview()
	{
		Prewiever preview = Add<Prewiever>("Previewer", null);
		string[] names = { "Soldier", "Zombie", "Rifle" };
		// Three preview models, of which only the first, ModelSoldier, starts active, matching the
		// label's first text, Soldier.
		preview.objects = names.Select((n, i) => new PreviewClass { name = n, obj = Obj("Model" + n, null, i == 0) }).ToArray();
		preview.text = Label("previewName", null, names[0]);
	}

	/// <summary>A plain stand-in for the money shop, the billing store's screen: the store's billing
	/// service is not part of this program, so nothing is sold, paid or granted here.</summary>
	static void MoneyShop()
	{
		Label("moneyShopText", null, "The store's billing service is not part of this program: nothing can be bought here.");
	}
}
