/*
 * One row in the room-list grid. Setup stores the entry and the owning list, fills the labels, and
 * styles the row through UpdateStatus. A click reports back to the list, either as a selection or,
 * when isAvailableToJoin is false, as a full room.
 */
using UnityEngine;

public class MultiplayerRoomEntryObject : MonoBehaviour 
{
	private const string _roomEntryDefaultName = "RoomEntry";
	private const string _online = " ONLINE";
	private const string _offline = " OFFLINE";

	public MultiplayerRoomEntry entry;

	[Space(10)] public UIButton button;
	[Space(10)] public UILabel nickname;
	public UILabel roomName;
	public UILabel playersInRoom;
	public UILabel connectionStatus;
	[Space(10)] public Color onlineStatusColor;
	public Color offlineStatusColor;
	[Space(5)] public Color onlineTextColor;
	public Color offlineTextColor;
	private bool isOnline;

	public bool isAvailableToJoin;

	MultiplayerRoomList roomList;

	
	private void Awake()
	{
		button.onClick.Add(new EventDelegate(SelectThisRoomEntry));
	}

	/// <summary>
	/// UpdateStatus sets isAvailableToJoin to true, so after Setup a click selects this row.
	/// </summary>
	public void SelectThisRoomEntry()
	{
		if(isAvailableToJoin)
		{
			roomList.SelectRoomEntry(this);
		}
		else
		{
			roomList.SelectedRoomFull();
		}
	}
	
	public void Setup(MultiplayerRoomEntry entry, MultiplayerRoomList roomList)
	{
		this.roomList = roomList;
		this.entry = entry;
		nickname.text = entry.nickname;
		roomName.text = entry.roomName;
		UpdateStatus();
	}

	public bool IsConnected()
	{
		return isOnline;
	}

	public void UpdateStatus()
	{
		isOnline = true;
		if(isOnline)
		{
			// The object name is 0, then the nickname, then "RoomEntry"; nickname "Ann" gives
			// "0AnnRoomEntry".
			gameObject.name = string.Format("{0}{1}{2}", 0, entry.nickname, _roomEntryDefaultName);
			NGUITools.SetActive(playersInRoom.gameObject, true);
			connectionStatus.text = _online;
			connectionStatus.color = onlineStatusColor;
			nickname.color = roomName.color = onlineTextColor;
			// The player count shown is always the fixed value 1.
			playersInRoom.text = 1.ToString();
			isAvailableToJoin = true;
		}
		else
		{
			gameObject.name = string.Format("{0}{1}{2}", 0, entry.nickname, _roomEntryDefaultName);
			NGUITools.SetActive(playersInRoom.gameObject, false);
			connectionStatus.text = _offline;
			connectionStatus.color = offlineStatusColor;
			nickname.color = roomName.color = offlineTextColor;
		}
	}
}
