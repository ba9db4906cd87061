/*
 * Drives the join-room panel of the multiplayer screen. Awake wires NGUI button clicks to handlers
 * that show and hide nested dialogs, and the handlers pass network work to MultiplayerMatchmaker
 * and list edits to the room list. MultiplayerRoomList picks a room by calling SetSelectedRoomName
 * and then ShowSelectedRoomDialog. Join swaps the join controls for the connected dialog. Leave
 * and Remove first open a yes/no confirmation and act only on yes. The prompt, full and offline
 * labels are mutually exclusive, because each Show method turns the other two off.
 */
using UnityEngine;

public class MultiplayerJoinRoom : MonoBehaviour {

	public UIButton hostButton;

	[Space(10)] public GameObject noSelectedRoomDialog;
	public UILabel selectedRoomFull;
	public UILabel selectedRoomOffline;
	public UILabel selectRoomMessage;

	[Space(10)] public GameObject selectedRoomDialog;
	public UILabel selectedRoomNickname;
	public UIButton joinRoom;
	public UIButton removeRoom;

	[Space(10)] public GameObject removeRoomDialog;
	public UIButton removeRoomYes;
	public UIButton removeRoomNo;
	public UILabel removeRoomNickname;

	[Space(10)] public GameObject connectedRoomDialog;
	public UILabel connectedRoomNickname;
    public UIButton leaveRoom;

	[Space(10)]  public GameObject leaveRoomDialog;
	public UIButton leaveRoomYes;
	public UIButton leaveRoomNo;
	public UILabel leaveRoomNickname;

	/// <summary>
	/// Listeners are added in Awake, so they exist before the panel can receive any click.
	/// </summary>
	private void Awake()
	{
		//Add Button Listeners
		hostButton.onClick.Add(new EventDelegate(Host));
		joinRoom.onClick.Add(new EventDelegate(JoinRoom));
		removeRoom.onClick.Add(new EventDelegate(RemoveRoom));
		removeRoomYes.onClick.Add(new EventDelegate(RemoveRoomYes));
		removeRoomNo.onClick.Add(new EventDelegate(RemoveRoomNo));
		
		leaveRoomYes.onClick.Add(new EventDelegate(LeaveRoomYes));
		leaveRoomNo.onClick.Add(new EventDelegate(LeaveRoomNo));
		leaveRoom.onClick.Add(new EventDelegate(LeaveRoom));
	}

	public void Host()
	{
		// The local player ID, which MultiplayerThisPlayerId loads or generates in its own Awake,
		// is the argument to JoinOrCreateRoom.
		MultiplayerMatchmaker.Instance.JoinOrCreateRoom(MultiplayerMain.Instance.thisPlayerId.thisPlayerIdString);
	}

	public void SetSelectedRoomName(MultiplayerRoomEntry roomEntry)
	{
		// The plain nickname fills the selected and connected labels, and both confirmation
		// prompts get a trailing question mark: nickname "Bob" shows as "Bob?".
		string nickname = roomEntry.nickname;
		selectedRoomNickname.text = nickname;
		connectedRoomNickname.text = nickname;
		nickname = roomEntry.nickname + "?";
		leaveRoomNickname.text = nickname;
		removeRoomNickname.text = nickname;
	}

	#region No Selected Room Dialog
	public void ShowNoSelectedRoomDialog()
	{
		noSelectedRoomDialog.SetActive(true);
	}

	public void HideNoSelectedRoomDialog()
	{
		noSelectedRoomDialog.SetActive(false);
	}
	#endregion

	#region Select Room Dialog
	/// <summary>
	/// Only the "select a room" prompt stays visible; the full and offline labels are cleared.
	/// </summary>
	public void ShowSelectRoomDialog()
	{
		selectRoomMessage.gameObject.SetActive(true);
		selectedRoomFull.gameObject.SetActive(false);
		selectedRoomOffline.gameObject.SetActive(false);
	}

	public void HideSelectRoomDialog()
	{
		selectRoomMessage.gameObject.SetActive(false);
	}
	#endregion

	#region Selected Room Full Dialog
	public void ShowSelectedRoomFullDialog()
	{
		selectedRoomFull.gameObject.SetActive(true);
		selectRoomMessage.gameObject.SetActive(false);
		selectedRoomOffline.gameObject.SetActive(false);
	}

	public void HideSelectedRoomFullDialog()
	{
		selectedRoomFull.gameObject.SetActive(false);
	}
	#endregion

	#region Selected Room Offline Dialog
	public void ShowSelectedRoomOfflineDialog()
	{
		selectedRoomOffline.gameObject.SetActive(true);
		selectedRoomFull.gameObject.SetActive(false);
		selectRoomMessage.gameObject.SetActive(false);
	}

	public void HideSelectedRoomOfflineDialog()
	{
		selectedRoomOffline.gameObject.SetActive(false);
	}
	#endregion

	#region Selected Room Dialog
	/// <summary>
	/// The join controls are shown again in case an earlier Join or Remove hid them, and the
	/// no-selection panel is closed.
	/// </summary>
	public void ShowSelectedRoomDialog()
	{
		selectedRoomDialog.SetActive(true);
		ShowJoinRoomDialog();
		HideNoSelectedRoomDialog();
	}

	public void HideSelectedRoomDialog()
	{
		selectedRoomDialog.SetActive(false);
	}
	#endregion

	#region Join Room Dialog
	public void JoinRoom()
	{
		// An entry must be selected, because selectedRoomEntry is dereferenced without a null
		// check.
		MultiplayerMatchmaker.Instance.JoinRoom(MultiplayerMain.Instance.roomList.selectedRoomEntry.entry.roomName);
		// The UI switches to the connected state right after the call, without waiting for a join
		// result.
		ShowConnectedRoomDialog();
		HideJoinRoomDialog();
	}

	public void ShowJoinRoomDialog()
	{
		joinRoom.gameObject.SetActive(true);
		removeRoom.gameObject.SetActive(true);
		selectedRoomNickname.gameObject.SetActive(true);
	}

	public void HideJoinRoomDialog()
	{
		joinRoom.gameObject.SetActive(false);
		removeRoom.gameObject.SetActive(false);
		selectedRoomNickname.gameObject.SetActive(false);
	}
	#endregion

	#region Remove Room Dialog
	public void RemoveRoom()
	{
		ShowRemoveRoomDialog();
	}
	
	public void ShowRemoveRoomDialog()
	{
		removeRoomDialog.SetActive(true);
	}
	
	public void HideRemoveRoomDialog()
	{
		removeRoomDialog.SetActive(false);
	}

	/// <summary>
	/// The room list removes and destroys the selected row and saves. With nothing selected any
	/// more, the panel returns to the select prompt and hides the join controls.
	/// </summary>
	public void RemoveRoomYes()
	{
		MultiplayerMain.Instance.roomList.RemoveRoomEntry();
		ShowSelectRoomDialog();
		HideRemoveRoomDialog();
		HideJoinRoomDialog();
	}

	public void RemoveRoomNo()
	{
		HideRemoveRoomDialog();
	}
	#endregion
	
	#region Room Connected Dialog

	public void ShowConnectedRoomDialog()
	{
		connectedRoomDialog.SetActive(true);
	}

	public void HideConnectedRoomDialog()
	{
		connectedRoomDialog.SetActive(false);
	}
	#endregion

	#region Leave Room Dialog
	public void ShowLeaveRoomDialog()
	{
		leaveRoomDialog.SetActive(true);
	}

	public void HideLeaveRoomDialog()
	{
		leaveRoomDialog.SetActive(false);
	}

	/// <summary>
	/// After leaving through the matchmaker, the join controls for the still-selected room replace
	/// the connected dialog.
	/// </summary>
	public void LeaveRoomYes()
	{
		MultiplayerMatchmaker.Instance.LeaveRoom();
		HideLeaveRoomDialog();
		ShowJoinRoomDialog();
		HideConnectedRoomDialog();
	}

	public void LeaveRoomNo()
	{
		HideLeaveRoomDialog();
	}

	#endregion

	/// <summary>
	/// Only opens the confirmation; the leave itself happens in LeaveRoomYes.
	/// </summary>
	public void LeaveRoom()
	{
		ShowLeaveRoomDialog();
	}
}
