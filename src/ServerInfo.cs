using UnityEngine;

/// <summary>
/// One row of the lobby's room list; its name is the GameObject's name (the room's name).
/// </summary>
public class ServerInfo : MonoBehaviour {
	public string map;
	public string gameMode;
	public string players;
	public GameObject manager;
	public UILabel label;

	public void Set()
	{
		label.text = name + "  " + map + "  " + gameMode + "  " + players;
	}

	/// <summary>
	/// Fills the lobby's info panel with this room.
	/// </summary>
	public void OpenInfo()
	{
		ConnectMenu menu = manager.GetComponent<ConnectMenu>();
		menu.nowSelectedRoom = name;
		menu.nameInfo.text = name;
		menu.playersInfo.text = players;
		menu.mapInfo.text = map;
		menu.gameModeInfo.text = gameMode;
		manager.SendMessage("AssignInfoTexture", map);
		menu.infoObj.SetActive(true);
	}

	void OnClick()
	{
		OpenInfo();
	}

	/// <summary>
	/// The row's join button: its room goes in the info panel, which the loading screen reads.
	/// </summary>
	public void Join()
	{
		OpenInfo();
		manager.SendMessage("JoinRoom", name);
	}
}
