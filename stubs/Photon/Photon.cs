// Stand-in for the Photon multiplayer cloud (a game's server, not rebuilt): rooms live in an
// in-process list and each callback reaches every active script by message on a later frame.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ExitGames.Client.Photon
{
	public class Hashtable : Dictionary<object, object>
	{
		public new object this[object key]
		{
			get { return TryGetValue(key, out object v) ? v : null; }
			set { base[key] = value; }
		}
	}
}

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour { }
}

public enum ConnectionState { Disconnected, Connecting, Connected, Disconnecting, InitializingApplication }

public class RoomInfo
{
	public string name { get; internal set; }
	public ExitGames.Client.Photon.Hashtable customProperties { get; internal set; }
	public int playerCount { get; internal set; }
	public int maxPlayers { get; internal set; }
	internal bool visible, open;
}

public class Room : RoomInfo { }

public class PhotonPlayer { public string name = string.Empty; }

public static class PhotonNetwork
{
	static readonly List<Room> rooms = new List<Room>();
	static readonly Queue<string> callbacks = new Queue<string>();
	public static ConnectionState connectionState;
	public static bool isMessageQueueRunning = true;
	public static Room room { get; private set; }
	public static PhotonPlayer player = new PhotonPlayer();
	public static string playerName { get { return player.name; } set { player.name = value; } }
	public static bool connected { get { return connectionState == ConnectionState.Connected; } }

	static PhotonNetwork()
	{
		Engine.frameHooks.Add(Dispatch);
		Engine.resetHooks.Add(() => { rooms.Clear(); callbacks.Clear(); room = null; connectionState = ConnectionState.Disconnected; isMessageQueueRunning = true; });
	}

	/// <summary>Delivers the callbacks queued before this frame, while the message queue runs.</summary>
	static void Dispatch()
	{
		if (!isMessageQueueRunning) return;
		if (connectionState == ConnectionState.Connecting)
		{
			connectionState = ConnectionState.Connected;
			callbacks.Enqueue("OnConnectedToPhoton");
			callbacks.Enqueue("OnJoinedLobby");
		}
		for (int n = callbacks.Count; n > 0 && isMessageQueueRunning; n--)
		{
			string message = callbacks.Dequeue();
			foreach (GameObject g in Engine.SceneObjects()) g.SendMessage(message, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>The host's way to add a room, as another player would.</summary>
	public static void AddRoom(string name, int maxPlayers, int playerCount, ExitGames.Client.Photon.Hashtable customProperties)
	{
		rooms.Add(new Room { name = name, maxPlayers = maxPlayers, playerCount = playerCount, customProperties = customProperties, visible = true, open = true });
	}

	/// <summary>
	/// The gameVersion is ignored, so every client sees the same rooms, where Photon keeps players
	/// of different game versions apart.
	/// </summary>
	public static void ConnectUsingSettings(string gameVersion) { connectionState = ConnectionState.Connecting; }
	public static void Disconnect()
	{
		if (room != null) LeaveRoom();
		connectionState = ConnectionState.Disconnected;
		callbacks.Enqueue("OnDisconnectedFromPhoton");
	}
	/// <summary>
	/// Empty here; Photon leaves the lobby and sends OnLeftLobby, which this stub never queues.
	/// </summary>
	public static void LeaveLobby() { }
	/// <summary>
	/// A fixed 1 while connected, not the measured round-trip time in milliseconds that Photon
	/// reports.
	/// </summary>
	public static int GetPing() { return connected ? 1 : 0; }
	public static RoomInfo[] GetRoomList() { return connected ? rooms.Where(r => r.visible && r.playerCount > 0).ToArray() : new RoomInfo[0]; }

	public static void CreateRoom(string roomName, bool isVisible, bool isOpen, int maxPlayers, ExitGames.Client.Photon.Hashtable customRoomProperties, string[] propsToListInLobby)
	{
		if (!connected || rooms.Any(r => r.name == roomName)) { callbacks.Enqueue("OnPhotonCreateRoomFailed"); return; }
		rooms.Add(room = new Room { name = roomName, visible = isVisible, open = isOpen, maxPlayers = maxPlayers, playerCount = 1, customProperties = customRoomProperties });
		callbacks.Enqueue("OnJoinedRoom");
	}

	public static void JoinRoom(string roomName)
	{
		Room found = rooms.FirstOrDefault(r => r.name == roomName);
		if (!connected || found == null || !found.open || found.playerCount >= found.maxPlayers) { callbacks.Enqueue("OnPhotonJoinRoomFailed"); return; }
		found.playerCount++;
		room = found;
		callbacks.Enqueue("OnJoinedRoom");
	}

	public static void LeaveRoom()
	{
		if (room == null) return;
		room.playerCount--;
		room = null;
		callbacks.Enqueue("OnLeftRoom");
	}
}
