// Stand-in for the Photon multiplayer service (PUN): PhotonNetwork, with the service's rooms kept in
// memory. Plain stand-in written from the game's calls; no network. Connecting, joining and leaving
// complete on a later frame and the callbacks reach every live script as messages. What other
// players would do over the network is done through the Remote* calls, which only tests use.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public static class PhotonNetwork
{
	internal const int MaxViewIds = 1000;

	class Room
	{
		public string name;
		public int maxPlayers;
		public int nextPlayerId = 1;
		public readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
	}

	/// <summary>Runs the service's answers on a later frame.</summary>
	class PhotonHandler : MonoBehaviour
	{
		public readonly List<KeyValuePair<int, Action>> answers = new List<KeyValuePair<int, Action>>();

		void Update()
		{
			foreach (KeyValuePair<int, Action> answer in answers.ToArray())
			{
				if (answer.Key >= Time.frameCount) continue;
				answers.Remove(answer);
				answer.Value();
			}
		}
	}

	static PhotonHandler handler;
	static PeerState state;
	static PhotonPlayer localPlayer;
	static Room room;
	static Dictionary<string, Room> rooms;
	static List<GameObject> instantiated;

	static AuthenticationValues authValues;

	public static AuthenticationValues AuthValues { get { CheckReset(); return authValues; } set { CheckReset(); authValues = value; } }

	public static PeerState connectionStateDetailed { get { CheckReset(); return state; } }
	public static bool connectedAndReady { get { CheckReset(); return state == PeerState.ConnectedToMaster || state == PeerState.JoinedLobby || state == PeerState.Joined; } }
	internal static bool inRoom { get { CheckReset(); return state == PeerState.Joined; } }
	public static PhotonPlayer player { get { CheckReset(); return localPlayer; } }
	public static string playerName { get { return player.name; } set { player.name = value; } }

	// The service lives on an object kept across scenes; the engine's Reset empties the scene, and
	// the object with it: the service then starts over too.
	static void CheckReset()
	{
		if (handler != null) return;
		state = PeerState.PeerCreated;
		localPlayer = new PhotonPlayer(true, -1, "");
		room = null;
		rooms = new Dictionary<string, Room>();
		instantiated = new List<GameObject>();
		authValues = null;
		bool building = EngineLoop.buildingAssets;
		EngineLoop.buildingAssets = false;
		GameObject go = new GameObject("PhotonMono");
		EngineLoop.buildingAssets = building;
		Object.DontDestroyOnLoad(go);
		handler = go.AddComponent<PhotonHandler>();
	}

	static void Answer(Action answer)
	{
		CheckReset();
		handler.answers.Add(new KeyValuePair<int, Action>(Time.frameCount, answer));
	}

	public static bool ConnectUsingSettings(string gameVersion)
	{
		CheckReset();
		if (state != PeerState.PeerCreated && state != PeerState.Disconnected) return false;
		state = PeerState.Connecting;
		Answer(() =>
		{
			if (state != PeerState.Connecting) return;
			state = PeerState.ConnectedToMaster;
			EngineLoop.Broadcast("OnConnectedToMaster");
			state = PeerState.JoinedLobby;
			EngineLoop.Broadcast("OnJoinedLobby");
		});
		return true;
	}

	public static void Disconnect()
	{
		CheckReset();
		if (state == PeerState.PeerCreated || state == PeerState.Disconnected) return;
		Answer(() =>
		{
			if (room != null) LeftRoom();
			state = PeerState.Disconnected;
		});
		state = PeerState.Disconnecting;
	}

	public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		return Join(roomName, roomOptions == null ? 0 : roomOptions.maxPlayers);
	}

	/// <summary>Joins a room that exists; else the client stays where it was.</summary>
	public static bool JoinRoom(string roomName)
	{
		return Join(roomName, -1);
	}

	static bool Join(string roomName, int createWithMaxPlayers)
	{
		CheckReset();
		if (state != PeerState.ConnectedToMaster && state != PeerState.JoinedLobby)
		{
			Debug.LogError("Can't join room '" + roomName + "' in state " + state + ".");
			return false;
		}
		PeerState before = state;
		state = PeerState.Joining;
		Answer(() =>
		{
			if (state != PeerState.Joining) return;
			Room found;
			if (!rooms.TryGetValue(roomName, out found) && createWithMaxPlayers >= 0)
				rooms[roomName] = found = new Room { name = roomName, maxPlayers = createWithMaxPlayers };
			if (found == null || (found.maxPlayers > 0 && found.players.Count >= found.maxPlayers))
			{
				state = before;
				return;
			}
			room = found;
			localPlayer.ID = room.nextPlayerId++;
			room.players.Add(localPlayer);
			state = PeerState.Joined;
			EngineLoop.Broadcast("OnJoinedRoom");
		});
		return true;
	}

	public static bool LeaveRoom()
	{
		CheckReset();
		if (state != PeerState.Joined) return false;
		state = PeerState.Leaving;
		Answer(() =>
		{
			if (room == null) return;
			LeftRoom();
			state = PeerState.JoinedLobby;
		});
		return true;
	}

	// Leaving removes every object the service instantiated here; an empty room closes.
	static void LeftRoom()
	{
		room.players.Remove(localPlayer);
		if (room.players.Count == 0) rooms.Remove(room.name);
		room = null;
		localPlayer.ID = -1;
		foreach (GameObject go in instantiated) if (go != null) Object.Destroy(go);
		instantiated.Clear();
	}

	/// <summary>Clones the prefab registered under that name, owned by the local player.</summary>
	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
	{
		if (!inRoom)
		{
			Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room.");
			return null;
		}
		return InstantiateFor(localPlayer, prefabName, position, rotation);
	}

	static GameObject InstantiateFor(PhotonPlayer owner, string prefabName, Vector3 position, Quaternion rotation)
	{
		GameObject prefab = Resources.Load<GameObject>(prefabName);
		if (prefab == null)
		{
			Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Verify the Prefab is in a Resources folder.");
			return null;
		}
		GameObject go = (GameObject)Object.Instantiate(prefab, position, rotation);
		foreach (PhotonView view in go.GetComponentsInChildren<PhotonView>(true)) view.viewID = AllocateViewID(owner);
		instantiated.Add(go);
		return go;
	}

	// The next view number of that player that no live view uses.
	static int AllocateViewID(PhotonPlayer owner)
	{
		List<int> used = new List<int>();
		foreach (PhotonView view in Object.FindObjectsOfType<PhotonView>()) used.Add(view.viewID);
		int id = owner.ID * MaxViewIds + 1;
		while (used.Contains(id)) id++;
		return id;
	}

	/// <summary>The player of that number in the current room (the local player included), or null.</summary>
	internal static PhotonPlayer FindPlayer(int id)
	{
		CheckReset();
		if (localPlayer.ID == id) return localPlayer;
		if (room != null) foreach (PhotonPlayer p in room.players) if (p.ID == id) return p;
		return null;
	}

	// ---- what other players do over the network (tests) ----

	/// <summary>Another player's room that exists on the service, with that player in it; JoinRoom can then join it.</summary>
	public static PhotonPlayer RemoteCreatesRoom(string roomName, string playerName)
	{
		CheckReset();
		Room created = new Room { name = roomName, maxPlayers = 4 };
		PhotonPlayer host = new PhotonPlayer(false, created.nextPlayerId++, playerName);
		created.players.Add(host);
		rooms[roomName] = created;
		return host;
	}

	/// <summary>Another player joins the room the local player is in.</summary>
	public static PhotonPlayer RemoteJoinsRoom(string playerName)
	{
		if (!inRoom) { Debug.LogWarning("Not in a room."); return null; }
		PhotonPlayer remote = new PhotonPlayer(false, room.nextPlayerId++, playerName);
		room.players.Add(remote);
		return remote;
	}

	/// <summary>Another player in the room instantiates the prefab of that name: its views get that player's next view numbers (isMine false).</summary>
	public static GameObject RemoteInstantiates(PhotonPlayer remote, string prefabName, Vector3 position, Quaternion rotation)
	{
		if (!inRoom || !room.players.Contains(remote)) { Debug.LogWarning("Player is not in this room."); return null; }
		return InstantiateFor(remote, prefabName, position, rotation);
	}

	/// <summary>Another player leaves the room: the objects they instantiated are destroyed and every script gets OnPhotonPlayerDisconnected.</summary>
	public static void RemoteLeavesRoom(PhotonPlayer remote)
	{
		if (room == null || !room.players.Contains(remote)) return;
		foreach (GameObject go in instantiated.ToArray())
		{
			if (go == null) continue;
			PhotonView view = go.GetComponentInChildren<PhotonView>();
			if (view != null && view.viewID / MaxViewIds == remote.ID) { Object.Destroy(go); instantiated.Remove(go); }
		}
		// the callback still finds the player as the owner of their views
		EngineLoop.Broadcast("OnPhotonPlayerDisconnected", remote);
		room.players.Remove(remote);
	}
}
