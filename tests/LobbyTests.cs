using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;
using Xunit;
using static Play;

public class LobbyTests
{
	static void OtherPlayersRoom(string name, string map, string mode, int players, int max)
	{
		// AddRoom takes max before players, the reverse of this helper's parameters, and the lobby
		// reads the three custom property keys.
		PhotonNetwork.AddRoom(name, max, players, new Hashtable { ["MapName"] = map, ["GameMode"] = mode, ["RoundDuration"] = 300 });
	}

	[Fact]
	public void ConnectsThenShowsTheLobbyAndPing()
	{
		WithProfile("MainMenu");
		Assert.True(Shown("Connecting"));
		Assert.False(Shown("LobbyPanels"));
		Do("wait 0.5");
		Assert.True(PhotonNetwork.connected);
		Assert.False(Shown("Connecting"));
		Assert.True(Shown("LobbyPanels"));
		// The expected ping is 1.
		Assert.Equal("Ping to cloud : 1", Text("ping"));
		Assert.Contains("Joined master server", log.ToString());
		NoErrors();
	}

	[Fact]
	public void RoomListShowsARowEachAndItsInfo()
	{
		WithProfile("MainMenu");
		Do("wait 0.5");
		OtherPlayersRoom("Alpha", "Harbor", "DM", 3, 8);
		OtherPlayersRoom("Bravo", "Depot", "TDM", 1, 4);
		Do("Lobby Refresh", "wait 0.1");
		ServerInfo alpha = Get<ServerInfo>("Alpha");
		// Mode "DM" shows as "F4A" in rows and the info panel, and as "Free 4 All" on the loading
		// screen.
		Assert.Equal(("Harbor", "F4A", "3/8"), (alpha.map, alpha.gameMode, alpha.players));
		Assert.Equal("1/4", Get<ServerInfo>("Bravo").players);
		Assert.Equal(2, GameObject.Find("RoomList").transform.childCount);
		Do("Alpha OnClick");
		Assert.Equal(("Alpha", "3/8", "Harbor", "F4A"), (Text("infoName"), Text("infoPlayers"), Text("infoMap"), Text("infoMode")));
		Assert.Equal("HarborPreview", Get<UITexture>("infoPicture").mainTexture.name);
		NoErrors();
	}

	[Fact]
	public void JoinFromThePanelOrARowLoadsTheMapAndAFullRoomBringsTheLobbyBack()
	{
		WithProfile("MainMenu");
		Do("wait 0.5");
		OtherPlayersRoom("Alpha", "Harbor", "DM", 3, 8);
		Do("Lobby Refresh", "Alpha OnClick", "Lobby JoinInfo");
		Assert.Equal(("Harbor", "Free 4 All"), (Text("loadingMap"), Text("loadingMode")));
		Assert.True(Shown("JoiningRoom"));
		Do("wait 1.5");
		Assert.Equal("Harbor", Application.loadedLevelName);
		// Joining raises Alpha's count from 3 to 4.
		Assert.Equal(("Alpha", 4), (PhotonNetwork.room.name, PhotonNetwork.room.playerCount));

		Start("MainMenu");
		OtherPlayersRoom("Bravo", "Depot", "TDM", 1, 4);
		OtherPlayersRoom("Charlie", "Harbor", "DM", 1, 4);
		// Joins from the row's own button, without the info panel.
		Do("wait 0.5", "Bravo Join");
		Assert.Equal(("Depot", "Team Deathmatch"), (Text("loadingMap"), Text("loadingMode")));
		Do("wait 1.5");
		Assert.Equal("Depot", Application.loadedLevelName);

		Start("MainMenu");
		OtherPlayersRoom("Full", "Depot", "TDM", 2, 2);
		// A 2/2 room cannot be joined, so the test expects the lobby back and a failure in the
		// log.
		Do("wait 0.5", "Full OnClick", "Lobby JoinInfo", "wait 0.5");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.True(Shown("LobbyPanels"));
		Assert.False(Shown("JoiningRoom"));
		Assert.Contains("Failed on connecting to room", log.ToString());
		// A failed join leaves the saved name at "Tester".
		Assert.Equal("Tester", PlayerPrefs.GetString("PlayerName"));
		NoErrors();
	}

	[Fact]
	public void ABlankPlayerNameJoinsUnderAGeneratedOneWithItsProfile()
	{
		WithProfile("Menu");
		// The name is set to one space, which the test expects to be replaced by a generated
		// "Player " name.
		Do("wait 0.5", "set playerName \" \"", "MenuManager ChangeName", "MenuManager Play", "wait 1");
		OtherPlayersRoom("Alpha", "Harbor", "DM", 3, 8);
		Do("Lobby Refresh", "Alpha OnClick", "Lobby JoinInfo", "wait 1.5");
		Assert.Equal("Harbor", Application.loadedLevelName);
		Assert.StartsWith("Player ", PlayerPrefs.GetString("PlayerName"));
		Assert.Equal(new[] { "Shotgun", "Assault", "Launcher" }, Get<WeaponManager>("Manager").allWeapons.Select(w => w.name));
		NoErrors();
	}

	[Fact]
	public void CreateMakesTheRoomAsChosenAndATakenNameBringsTheLobbyBack()
	{
		WithProfile("MainMenu");
		Do("wait 0.5", "set Maps Depot", "wait 0.3", "Lobby SelectDM", "set PlayerCount 0.5", "set Duration 0");
		// Slider 0.5 gives 9 players and duration 0 gives "30 s", while duration 1 is stored as
		// 600 below.
		Assert.Equal(("Depot", "9", "30 s"), (Text("mapName"), Text("playerCount"), Text("duration")));
		Assert.True(Shown("DMSelected"));
		Do("set Duration 1", "set roomName Night", "Lobby CreateGame");
		Assert.Equal(("Depot", "Free 4 All"), (Text("loadingMap"), Text("loadingMode")));
		Do("wait 1.5");
		Assert.Equal("Depot", Application.loadedLevelName);
		Assert.Equal(("Night", 9), (PhotonNetwork.room.name, PhotonNetwork.room.maxPlayers));
		Hashtable properties = PhotonNetwork.room.customProperties;
		Assert.Equal(("Depot", 600, "DM"), ((string)properties["MapName"], (int)properties["RoundDuration"], (string)properties["GameMode"]));

		Start("MainMenu");
		// A room named Night already exists, so creating Night should fail and bring the lobby
		// back.
		OtherPlayersRoom("Night", "Harbor", "TDM", 1, 8);
		Do("wait 0.5", "set roomName Night", "Lobby CreateGame", "wait 0.5");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.True(Shown("LobbyPanels"));
		Assert.Contains("Failed on creating room", log.ToString());

		PlayerPrefs.SetString("PlayerName", " ");
		// The key is the player name plus "info", so the blank-named player gets the tester's
		// profile.
		PlayerPrefs.SetString(" info", PlayerPrefs.GetString("Testerinfo"));
		PlayerPrefs.Save();
		Start("MainMenu");
		Do("wait 0.5", "set roomName \" \"", "Lobby CreateGame", "wait 1.5");
		// A blank room name and a blank player name are both replaced by generated names.
		Assert.StartsWith("Room Name ", PhotonNetwork.room.name);
		Assert.StartsWith("Player ", PhotonNetwork.player.name);
		NoErrors();
	}

	[Fact]
	public void VersionNoticeStoreLinkAndMenuInterstitial()
	{
		WithProfile("MainMenu");
		Do("wait 0.5");
		Assert.False(Shown("OldVersion"));
		Do("LobbyPanels SetActive true");
		string version = MyAdsManager.version;
		// version is static and shared across tests, so finally restores it even when an assertion
		// fails.
		try
		{
			MyAdsManager.version = "0.9";
			// 46 s passes the ad timeout, so the menu interstitial can fire, which the log's
			// "Click Menu0" line shows.
			Do("wait 46", "Lobby Lobby", "wait 1");
			Assert.True(Shown("OldVersion"));
			Assert.Contains("Click Menu0", log.ToString());
		}
		finally { MyAdsManager.version = version; }
		Do("Lobby UpdateVersion");
		// The test expects the store link to be opened through OpenURL.
		Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=", log.ToString());
	}

	[Fact]
	public void BackLeavesForTheMenuOrReloadsTheLobby()
	{
		WithProfile("MainMenu");
		Do("wait 0.5", "Lobby MainMenu", "wait 0.5");
		Assert.Equal("Menu", Application.loadedLevelName);
		// Going back to Menu also disconnects.
		Assert.False(PhotonNetwork.connected);
		Start("MainMenu");
		// "Lobby Lobby" reloads MainMenu, which shows the panels again.
		Do("wait 0.5", "Lobby Lobby", "wait 1");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.True(Shown("LobbyPanels"));
		NoErrors();
	}
}
