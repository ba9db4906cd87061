/*
 * Singleton hub that holds the multiplayer panels and switches them on or off together, notifying
 * MultiplayerMatchmaker as the last step. Awake registers the instance and starts with multiplayer
 * off, so every panel begins hidden.
 */
using UnityEngine;

public class MultiplayerMain : MonoBehaviour {

	private static MultiplayerMain instance;
	
	public static MultiplayerMain Instance
	{
		get
		{
			// Falls back to a scene search when Instance is read before this object's Awake has
			// run.
			if(instance == null)
			{
				instance = FindObjectOfType<MultiplayerMain>();
			}
			return instance;
		}
	}

	public MultiplayerThisPlayerId thisPlayerId;
	public MultiplayerJoinRoom joinRoom;
	public MultiplayerRoomList roomList;
	public MultiplayerAddRoom addRoom;
	public MultiplayerOnOff onOff;
	
	private void Awake()
	{
		instance = this;

		TurnOffMultiplayer();
	}

	public void TurnOnMultiplayer()
	{
		roomList.TurnOnMultiplayer();
		onOff.TurnOnMultiplayer();
		NGUITools.SetActive(addRoom.gameObject, true);
		joinRoom.gameObject.SetActive(true);
		MultiplayerMatchmaker.Instance.TurnOnMultiplayer();
	}

	public void TurnOffMultiplayer()
	{
		roomList.TurnOffMultiplayer();
		onOff.TurnOffMultiplayer();
		NGUITools.SetActive(addRoom.gameObject, false);
		joinRoom.gameObject.SetActive(false);
		MultiplayerMatchmaker.Instance.TurnOffMultiplayer();
	}
}
