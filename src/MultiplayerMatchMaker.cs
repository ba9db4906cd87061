using UnityEngine;


/// <summary>
/// Handles connecting, joining rooms, and creating rooms.
/// </summary>
public class MultiplayerMatchmaker : Photon.PunBehaviour
{
    // The Singleton instance.
    private static MultiplayerMatchmaker instance;
    /// <summary>
    /// Awake normally sets the instance. The lookup is a fallback for access before Awake runs, and
    /// it returns null if none exists in the scene.
    /// </summary>
    public static MultiplayerMatchmaker Instance
    {
        get
        {
            // If the Singleton doesn't exist yet, make one.
            if (instance == null)
                instance = FindObjectOfType<MultiplayerMatchmaker>();

            return instance;
        }
    }

    public PhotonView myPhotonView;

    private void Awake()
    {
        // Make the object a singleton.
        instance = this;
    }

    /// <summary>
    /// Attempt to connect to the PUN Service.
    /// </summary>
    public void TurnOnMultiplayer()
    {
        // The string is the game version. Only clients that pass the same string see each other's
        // rooms.
        PhotonNetwork.ConnectUsingSettings("1.07");
    }

    /// <summary>
    /// Disconnect from the PUN Service.
    /// This will also exit the current room if connected.
    /// </summary>
    public void TurnOffMultiplayer()
    {
        PhotonNetwork.Disconnect();
    }

    public override void OnJoinedLobby()
    {
        Debug.Log("JoinedLobby");
    }

    /// <summary>
    /// Joins a room, OR if it does not exist, creates a room.
    /// </summary>
    /// <param name="roomName">Room's name.</param>
    public void JoinOrCreateRoom(string roomName)
    {
        // Ensures the room will be visible, and the max players is four.
        RoomOptions roomOptions = new RoomOptions() { isVisible = true, maxPlayers = 4 };

        // Join or Create the room on the Photon service.
        PhotonNetwork.JoinOrCreateRoom(roomName, roomOptions, TypedLobby.Default);
    }

    /// <summary>
    /// Attempts to join a room.
    /// </summary>
    /// <param name="roomName">Name of the room</param>
    public void JoinRoom(string roomName)
    {
        // These options are never used, because JoinRoom fails when the room does not exist
        // instead of creating it.
        RoomOptions roomOptions = new RoomOptions() { isVisible = true, maxPlayers = 4 };

        // Join the room on the Photon service.
        PhotonNetwork.JoinRoom(roomName);
    }

    /// <summary>
    /// Leaves the current room if it is joined.
    /// </summary>
    public void LeaveRoom()
    {
        PhotonNetwork.LeaveRoom();
        // Will call OnLeftRoom() if successful.
    }

    public override void OnConnectedToMaster()
    {
    }

    public void OnPhotonRandomJoinFailed()
    {
    }

    public override void OnJoinedRoom()
    {
        // Every client that joins spawns one instantiator. It then becomes either the local truck
        // or a remote proxy on each machine.
        GameObject multiplayerMainInstanter = PhotonNetwork.Instantiate("MultiplayerInstantiator", Vector3.zero, Quaternion.identity, 0);
        PhotonNetwork.playerName = MultiplayerMain.Instance.thisPlayerId.thisPlayerIdString;
    }

    public override void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
    {
        PhotonView[] photonViewsInGame = FindObjectsOfType<PhotonView>();
        foreach (PhotonView view in photonViewsInGame)
        {
            // Removes every object owned by the departed player, including their truck proxy.
            if (view.owner != null && otherPlayer.ID == view.owner.ID)
            {
                Destroy(view.gameObject);
            }
        }
    }

    /// <summary>
    /// Index 0 holds the player and index 1 holds only the keys that changed. Properties the player
    /// already had are not included here.
    /// </summary>
    public override void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps)
    {
        PhotonPlayer player = playerAndUpdatedProps[0] as PhotonPlayer;
        if (player.isLocal)
        {
            Debug.Log("Got player props from local");
        }
        else
        {
            Debug.Log("Got player props from remote");
            ExitGames.Client.Photon.Hashtable playerProperties = playerAndUpdatedProps[1] as ExitGames.Client.Photon.Hashtable;

            PhotonView[] photonViewsInGame = FindObjectsOfType<PhotonView>();
            foreach (PhotonView view in photonViewsInGame)
            {
                Debug.Log("Player is null: " + (player == null));
                // PhotonPlayer.ID is an int, so comparing it to null is always false.
                Debug.Log("Player.ID is null: " + (player.ID == null));
                Debug.Log("View is null: " + (view == null));
                Debug.Log("View.owner is null: " + (view.owner == null));
                Debug.Log("View.owner.ID is null: " + (view.owner == null || view.owner.ID == null));
                // Only the first view owned by the player receives the attributes, and that view
                // must carry a TruckMainProxy.
                if (player != null && view != null && view.owner != null && player.ID == view.owner.ID)
                {
                    object multiplayerTruckAttributesBytes, multiplayerTruckAttributesShorts;
                    // These keys must match the ones SetTruckAtrributes writes. If only the byte
                    // array is present, a null short array is passed on.
                    playerProperties.TryGetValue("tab", out multiplayerTruckAttributesBytes);
                    playerProperties.TryGetValue("tas", out multiplayerTruckAttributesShorts);
                    if (multiplayerTruckAttributesBytes == null)
                    {
                        Debug.LogWarning("Truck Attributes could not be found.");
                    }
                    else
                    {
                        string debugString = "\n";
                        byte[] debugBytes = (byte[])multiplayerTruckAttributesBytes;
                        for (int i = 0; i < debugBytes.Length; i++)
                        {
                            debugString += i + ":" + debugBytes[i] + "\n";
                        }
                        Debug.Log(view.gameObject.name + "-" + debugString);
                        view.GetComponent<TruckMainProxy>().ApplyAttributes((byte[])multiplayerTruckAttributesBytes, (short[])multiplayerTruckAttributesShorts);
                    }
                    return;
                }

            }
            Debug.LogWarning("Player ID: " + player.name + " could not be found.");
        }
    }

    public void OnGUI()
    {
        GUILayout.Label(PhotonNetwork.connectionStateDetailed.ToString());
        if (PhotonNetwork.connectionStateDetailed == PeerState.Joined)
        {
        }
    }

}
