using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Class <c>ConnectMenu</c> is the script responsible for Main Menu and Lobby.
/// </summary>
public class ConnectMenu : Photon.MonoBehaviour {
	[System.Serializable]
	public class LoadingScreen {
		public UILabel mapLabel;
		public UILabel gmLabel;
		public UITexture mapTex;
		public UITexture PlanTex;
	}
	[System.Serializable]
	public class AllMaps {
		public string mapName;
		public Texture2D mapPreview;
		public Texture2D mapPlan;
	}
	// Public info
	public GUISkin guiSKin;
	public Texture blackScreen;
	public List<AllMaps> allMaps;

	// Public private info
	private string newRoomName;
	private string playerName;
	public int roundDuration = 600;
	private int maxPlayers;
	private List<int> maxPlayersOptions = new List<int>();
	private int selectedMap;
	private string gameMode;

	// Private info
	private Vector2 scroll;
	private Vector2 mapScroll;
	private float fadeValue;
	private int fadeDir;
	public int ping;
	public bool showGUI;
	private RoomInfo[] allRooms;
	private bool createRoom;
	private bool connectingToRoom;
	// Text file for Open Source auto update
	private string versionUrl = "http://updates.example/version.txt";

	// Non-GUI info
	public PlayerInfo info;
	public string nowSelectedRoom;
	public GameObject serverGrid;
	public GameObject serverListPrefab;
	public UILabel pingLabel;
	public GameObject infoObj;
	public GameObject refreshingObj;
	public UILabel nameInfo;
	public UILabel playersInfo;
	public UILabel mapInfo;
	public UILabel gameModeInfo;
	public UITexture gameInfoTexture;
	public GameObject mapGrid;
	public string mapName;
	public UILabel mapNameLabel;
	public GameObject DMSelected;
	public GameObject TDMSelected;
	public UILabel roomNameLabel;
	public UISlider playerCountSlider;
	public UILabel playerCountLabel;
	public UISlider durationSlider;
	public UILabel durationLabel;
	public GameObject connectingToServerObj;
	public GameObject otherObjs;
	public GameObject loadingServerObj;
	public GameObject loadingObj;
	public LoadingScreen loading;
	private bool leaving;
	public GameObject oldVersionObj;

	// Leave room, load new scene...
	public void MainMenu(){
		// Set before disconnecting so Update does not start a new connection while the scene
		// changes.
		leaving = true;
		PhotonNetwork.LeaveLobby();
		PhotonNetwork.Disconnect();
		StartCoroutine(LoadScene("Menu"));
	}
	
	// load scene
	IEnumerator LoadScene(string scene){
		// Raised so that ConnectionGUI stops switching panels during the load. The short wait lets
		// the loading screen show before LoadLevel runs.
		connectingToRoom = true;
		otherObjs.SetActive(false);
		loadingServerObj.SetActive(false);
		connectingToServerObj.SetActive(false);
		loadingObj.SetActive(true);
		yield return new WaitForSeconds(0.3f);
		Application.LoadLevel(scene);
	}

	void Awake(){
	}

	public void Lobby(){
		StartCoroutine(LoadScene("MainMenu"));
	}

	// Save player name, armor, ...
	private void SavePref () {
		string dataString = info.Serialize();
		print (dataString);
		
		// The key is built from the player name. Start reads the same key, so a name change starts
		// a fresh info record.
		string nameKey = playerName + "info";
		print (nameKey);
		PlayerPrefs.SetString(nameKey, dataString);
		print ("saved");
	}

	void AssignInfoTexture(string which){
		// If no map matches, the textures stay as they were. If names repeat, the last match wins.
		for (int i = 0; i < allMaps.Count; i++) {
			if(allMaps[i].mapName == which){
				gameInfoTexture.mainTexture = allMaps[i].mapPreview;
				loading.mapTex.mainTexture = allMaps[i].mapPreview;
				loading.PlanTex.mainTexture = allMaps[i].mapPlan;
			}
		}
	}

	public void ChangePlayerCount(){
		// The slider runs 0 to 1, so this gives 2 to 16 and the cast truncates: 0.5 gives 9.0, so
		// 9 players. Only a full slider reaches 16.
		float value = playerCountSlider.value * 14 + 2;
		int numOfPlayers = (int) value;
		maxPlayers = numOfPlayers;
		playerCountLabel.text = numOfPlayers + string.Empty;
	}

	public void ChangedDuration(){
		// Gives 1 to 20 steps of 30 s, so 30 to 600 s after truncation. For example, 0.5 gives
		// 10.5, which becomes 10, so 300 s.
		float value = (durationSlider.value * 19 + 1);
		int result = ((int) value) * 30;
		print ("Duration : " +value + "  "+ result);
		roundDuration = result;
		durationLabel.text = result + " s";
	}

	void Start(){
		// Check for network communication
		PhotonNetwork.isMessageQueueRunning = true;
		loadingServerObj.SetActive(false);
		// Lock cursor
		Screen.lockCursor = false;
		// Get rooms
		allRooms = PhotonNetwork.GetRoomList();
		// Generate random room name so we don't join the same room over and over again
		newRoomName = "Server " + Random.Range (111, 9998);
		playerName = "Player " + Random.Range (111, 999);
		roomNameLabel.text = newRoomName;
		// Create max players options ( rooms )
		maxPlayersOptions.Add (4);
		maxPlayersOptions.Add (8);
		maxPlayersOptions.Add (16);
		maxPlayers = maxPlayersOptions[2];
		selectedMap = 0;
		// Falls back to 600 s when the inspector value is zero.
		if (roundDuration == 0) {
			roundDuration = 600;
		}
		// If name is in memory, set it, else, create new one
		if (PlayerPrefs.HasKey ("PlayerName")) {
			playerName = PlayerPrefs.GetString("PlayerName");
		}
		// Get players info ( weapons, prestige, ... );
		string nameKey = playerName + "info";
		info = PlayerInfo.Deserialize (PlayerPrefs.GetString(nameKey));
		SelectTDM ();

		Refresh ();
		InvokeRepeating ("CheckSelectionMap", 0.0f, 0.2f);
		InvokeRepeating ("ConnectionGUI", 0.0f, 0.2f);
		StartCoroutine (GetVersion ());
	}

	void ConnectionGUI(){
		// While joining, creating or loading, the panels are owned by that flow, not by connection
		// state.
		if(!connectingToRoom){
			if (!PhotonNetwork.connected) {
				// Show connecting screen while not connected
				connectingToServerObj.SetActive (true);
				loadingServerObj.SetActive (false);
				otherObjs.SetActive (false);
			} else {
				connectingToServerObj.SetActive (false);
				otherObjs.SetActive (true);
			}
		}
	}

	IEnumerator GetVersion(){
		WWW www = new WWW (versionUrl); 
		yield return www; 
		if (www.error == null) {
			string data = www.text;
			print (data);
			// Requires an exact string match, so any extra whitespace or newline in the file
			// counts as a different version. On a request error, neither the notice nor the ad is
			// touched.
			if(data == MyAdsManager.version){
				oldVersionObj.SetActive(false);
			}
			else{
				oldVersionObj.SetActive(true);
			}
			if(MyAdsManager.useAds){
				GameObject.FindGameObjectWithTag("Ads").GetComponent<MyAdsManager>().ShowFullScreen(MyAdsManager.SceneType.menu);
			}
		}
	}

	public void UpdateVersion(){
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.ixlera.ironfaceonlinefps");
	}

	private void CheckSelectionMap(){
		GameObject result = mapGrid.GetComponent<UICenterOnChild> ().centeredObject;
		mapName = result.GetComponent<MapInfo> ().mapName;
		mapNameLabel.text = mapName + string.Empty;
	}

	
	void GetPing(){
		ping = PhotonNetwork.GetPing ();
		pingLabel.text = "Ping to cloud : " + ping;
	}

	public void Refresh(){
		infoObj.SetActive (false);
		refreshingObj.SetActive (true);
		GetPing ();
		// Get all rooms on Cloud
		allRooms = PhotonNetwork.GetRoomList();
		// Destroy all old rooms in UI
		foreach(Transform child in serverGrid.transform){
			Destroy (child.gameObject);
		}
		foreach (RoomInfo server in allRooms) {
			// If we have any new rooms, create new 
			if (allRooms.Length > 0) {
				GameObject go = NGUITools.AddChild (serverGrid.gameObject, serverListPrefab);
				go.GetComponent<UIDragScrollView> ().scrollView = serverGrid.transform.parent.GetComponent<UIScrollView>();
				ServerInfo info = go.GetComponent<ServerInfo> ();
				info.name = server.name;
				// The keys must match those written in CreateGame. Rooms stored with mode "DM" are
				// listed as "F4A".
				info.map = (string)server.customProperties["MapName"];
				if((string)server.customProperties["GameMode"] == "DM"){
					info.gameMode = "F4A";
				}
				else{
					info.gameMode = (string)server.customProperties["GameMode"];
				}
				info.manager = gameObject;
				info.players = server.playerCount + string.Empty +  "/" + server.maxPlayers;
				info.Set();
				info.OpenInfo();
			}
		}
		serverGrid.transform.parent.gameObject.GetComponent<UIScrollView> ().ResetPosition ();
		serverGrid.GetComponent<UIGrid> ().Reposition();
		refreshingObj.SetActive (false);
	}

	public void SetLoadingScreenInfo(){
		// Any mode text other than "TDM" is shown as Free 4 All.
		if (gameModeInfo.text == "TDM") {
			loading.gmLabel.text = "Team Deathmatch";
		} else {
			loading.gmLabel.text = "Free 4 All";
		}
		loading.mapLabel.text = mapInfo.text;
	}
	
	public void JoinInfo(){
		// Only joins once a room has been chosen. The name is checked by CheckPlayerNameAndRoom
		// before the profile is saved and the name stored, so a generated replacement name is the one kept.
		if (nowSelectedRoom.Length > 0) {
			SetLoadingScreenInfo();
			// If player is trying to come under fake name or fake room name, reassign it
			CheckPlayerNameAndRoom ();
			SavePref ();
			loadingServerObj.SetActive (true);
			otherObjs.SetActive (false);
			PhotonNetwork.JoinRoom (nowSelectedRoom);
			PhotonNetwork.playerName = playerName;
			connectingToRoom = true;
			// Set name for next time...
			PlayerPrefs.SetString ("PlayerName", playerName);
		}
	}
	
	void JoinRoom(string name){
		SetLoadingScreenInfo();
		// If player is trying to come under fake name or fake room name, reassign it
		CheckPlayerNameAndRoom ();
		SavePref ();
		loadingServerObj.SetActive (true);
		otherObjs.SetActive (false);
		PhotonNetwork.JoinRoom (name);
		PhotonNetwork.playerName = playerName;
		connectingToRoom = true;
		// Set name for next time...
		PlayerPrefs.SetString ("PlayerName", playerName);
	}
	
	float nextPing = 0f;
	void Update(){
		if (!leaving) {
			// Always check if network is connecting
			float pingInterval = 3f;
			if (!PhotonNetwork.connected) {
				// No connect call is made while a connect or disconnect is already in progress.
				if (Time.time - pingInterval > nextPing) {
					nextPing = Time.time - Time.deltaTime;
				}
				while (nextPing < Time.time) {
					nextPing += pingInterval;
					if (PhotonNetwork.connectionState != ConnectionState.Connecting && PhotonNetwork.connectionState != ConnectionState.InitializingApplication && PhotonNetwork.connectionState != ConnectionState.Disconnecting) {
						// If not connected, connect and give version of this game ( incorporate it to cloud, every update is seperate room type )
						PhotonNetwork.ConnectUsingSettings (MyAdsManager.version);
					}
				}
			} 
		}
	}
	
	// load level
	IEnumerator LoadMap (string sceneName) {
		connectingToRoom = true;
		// Pauses dispatch of incoming network messages while the level loads. Start sets it back
		// to true once the menu scene runs again.
		PhotonNetwork.isMessageQueueRunning = false;
		fadeDir = 1;
		yield return new WaitForSeconds (1f);
		Application.LoadLevel (sceneName);
	}

	private void CheckPlayerNameAndRoom(){
		// If player is trying to come under fake name or fake room name, reassign it
		string tempPlayer = playerName.Replace (" ", string.Empty);
		// A name made only of spaces counts as empty.
		if (tempPlayer == string.Empty) {
			playerName = "Player " + Random.Range (111, 999);
		}
		string tempRoom = newRoomName.Replace(" ", string.Empty);
		if (tempRoom == string.Empty) {
			newRoomName = "Room Name " + Random.Range (111, 999);
		}
	}

	public void SelectTDM(){
		gameMode = "TDM";
		DMSelected.SetActive (false);
		TDMSelected.SetActive (true);
	}

	public void SelectDM(){
		gameMode = "DM";
		TDMSelected.SetActive (false);
		DMSelected.SetActive (true);
	}

	public void CreateGame(){
		// Create our method of the game
		connectingToRoom = true;
		AssignInfoTexture (mapName);
		if (gameMode == "DM") {
			loading.gmLabel.text = "Free 4 All";
		}
		if (gameMode == "TDM") {
			loading.gmLabel.text = "Team Deathmatch";
		}
		loading.mapLabel.text = mapName;
		loadingServerObj.SetActive (true);
		otherObjs.SetActive (false);
		newRoomName = roomNameLabel.text;
		CheckPlayerNameAndRoom ();
		// Set to eachother name
		PhotonNetwork.player.name = playerName;
		// We can add custom properties to our rooms, for example, here we are checking maps and gamemodes
		ExitGames.Client.Photon.Hashtable customProperties = new ExitGames.Client.Photon.Hashtable();
		customProperties["MapName"] = mapName;
		customProperties["RoundDuration"] = roundDuration;
		customProperties["GameMode"] = gameMode;
		print ("Gamemode is : " + gameMode);

		// These keys are exposed to the lobby so that GetRoomList carries them. Refresh reads
		// MapName and GameMode from there.
		string[] customPropertyNames = new string[3];
		customPropertyNames[0] = "MapName";
		customPropertyNames[1] = "RoundDuration";
		customPropertyNames[2] = "GameMode";
		// Save info
		SavePref ();
		// Create our room
		PhotonNetwork.CreateRoom(newRoomName , true, true, maxPlayers, customProperties, customPropertyNames);
	}
	
	private void OnJoinedRoom(){
		Debug.Log("Joined room: " +newRoomName);
		connectingToRoom = true;
		// Load scene and show loading screen while loading
		StartCoroutine(LoadMap((string)PhotonNetwork.room.customProperties["MapName"]));
	}

	void OnJoinedLobby(){
		Debug.Log ("Joined master server");
		Refresh ();
	}

	private void OnLeftRoom(){
		connectingToRoom = false;
	}

	/// <summary>
	/// Restores the lobby and reloads the room list so the user can pick again.
	/// </summary>
	private void OnPhotonJoinRoomFailed(){
		loadingServerObj.SetActive (false);
		otherObjs.SetActive (true);
		Refresh ();
		Debug.Log ("Failed on connecting to room");
		connectingToRoom = false;
	}
	
	private void OnPhotonCreateRoomFailed(){
		loadingServerObj.SetActive (false);
		otherObjs.SetActive (true);
		Debug.Log ("Failed on creating room");
		connectingToRoom = false;
	}
	
	void OnPhotonPlayerConnected(){
		Debug.Log ("Player connected");
	}

	private void OnConnectedToPhoton(){
		Debug.Log("We connected to Photon Cloud");
		// Leaves any room still held from before and reopens the lobby panels.
		if (PhotonNetwork.room != null) {
			PhotonNetwork.LeaveRoom();
		}
		connectingToRoom = false;
	}

	void OnDisconnectedFromPhoton(){
		Debug.Log ("We disconencted from Photon Cloud");
	}
}
