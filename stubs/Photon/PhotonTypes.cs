// Stand-in for the Photon multiplayer service (PUN): views, players, the callback base class and
// the option and property types. Plain stand-in written from the game's calls; no network. Not PUN.
using System.Collections.Generic;
using UnityEngine;

namespace ExitGames.Client.Photon
{
	public class Hashtable : Dictionary<object, object>
	{
		public new object this[object key]
		{
			get { object value; return TryGetValue(key, out value) ? value : null; }
			set { base[key] = value; }
		}
	}
}

namespace Photon
{
	/// <summary>Gets the service callbacks as messages; these are the ones the game overrides.</summary>
	public class PunBehaviour : MonoBehaviour
	{
		public PhotonView photonView { get { return GetComponent<PhotonView>(); } }

		public virtual void OnConnectedToMaster() { }
		public virtual void OnJoinedLobby() { }
		public virtual void OnJoinedRoom() { }
		public virtual void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer) { }
		public virtual void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps) { }
	}
}

public enum PeerState { PeerCreated, Connecting, ConnectedToMaster, JoinedLobby, Joining, Joined, Leaving, Disconnecting, Disconnected }

public class RoomOptions
{
	public bool isVisible = true;
	public int maxPlayers;
}

public class TypedLobby
{
	public static readonly TypedLobby Default = new TypedLobby();
}

public class AuthenticationValues
{
	public string UserId;

	public AuthenticationValues(string userId) { UserId = userId; }
}

public class PhotonPlayer
{
	public int ID;
	public readonly bool isLocal;
	public string name = "";
	public ExitGames.Client.Photon.Hashtable customProperties = new ExitGames.Client.Photon.Hashtable();

	internal PhotonPlayer(bool isLocal, int id, string name)
	{
		this.isLocal = isLocal;
		ID = id;
		this.name = name;
	}

	/// <summary>Stores the values; in a room every script then gets OnPhotonPlayerPropertiesChanged with this player and the changed values.</summary>
	public void SetCustomProperties(ExitGames.Client.Photon.Hashtable propertiesToSet)
	{
		foreach (KeyValuePair<object, object> pair in propertiesToSet) customProperties[pair.Key] = pair.Value;
		if (PhotonNetwork.inRoom) EngineLoop.Broadcast("OnPhotonPlayerPropertiesChanged", new object[] { this, propertiesToSet });
	}
}

/// <summary>A networked object's identity. Its owner is the player whose number is viewID / 1000.</summary>
public class PhotonView : MonoBehaviour
{
	[SerializeField] int id;

	public int viewID
	{
		get { return id; }
		set { id = value; }
	}

	public PhotonPlayer owner { get { return PhotonNetwork.FindPlayer(id / PhotonNetwork.MaxViewIds); } }

	public bool isMine { get { return id != 0 && id / PhotonNetwork.MaxViewIds == PhotonNetwork.player.ID; } }
}
