/*
 * Builds and manages the grid of saved rooms. Turning multiplayer on loads entries from
 * SaveManager and makes one prefab row per entry. Turning it off destroys every row and clears the
 * selection. Adding or removing a row saves the whole list. The selection is held in
 * selectedRoomEntry and shown by a highlighter moved over the row, and parking the highlighter far
 * off screen means nothing is selected. Each change to the rows ends with RepositionGrid, which
 * lays the grid out over the following frames.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MultiplayerRoomList : MonoBehaviour 
{
	public GameObject roomEntryPrefab;

	public Transform selectedRoomEntryHighlighter;

	public UIGrid grid;

	public List<MultiplayerRoomEntryObject> roomEntries = new List<MultiplayerRoomEntryObject>();
	public MultiplayerRoomEntryObject selectedRoomEntry;

	[Space(10)] public UILabel noRoomsMessage;
	public UILabel multiplayerOffMessage;
	public UILabel noConnectionMessage;

	public void TurnOnMultiplayer()
	{
		PopulateWithSavedEntries();
		HideMultiplayerOffMessages();
		grid.gameObject.SetActive(true);
	}

	public void TurnOffMultiplayer()
	{
		ShowMultiplayerOffMessages();
		selectedRoomEntry = null;
		// Parking the highlighter at (10000, 10000, 0) hides it while leaving it active.
		selectedRoomEntryHighlighter.position = new Vector3(10000, 10000, 0);
		MultiplayerMain.Instance.joinRoom.HideSelectedRoomDialog();
		MultiplayerMain.Instance.joinRoom.HideConnectedRoomDialog();

		// Destroy takes effect at the end of the frame, so the list's references stay usable
		// through the loop and until Clear.
		foreach(MultiplayerRoomEntryObject ree in roomEntries)
		{
			Destroy(ree.gameObject);
		}

		roomEntries.Clear();
		// Passing true keeps the grid inactive after the delayed layout pass.
		RepositionGrid(true);
	}

	public void SelectRoomEntry(MultiplayerRoomEntryObject roomEntry)
	{
		selectedRoomEntry = roomEntry;
		selectedRoomEntryHighlighter.position = roomEntry.transform.position;
		MultiplayerMain.Instance.joinRoom.SetSelectedRoomName(roomEntry.entry);
		MultiplayerMain.Instance.joinRoom.ShowSelectedRoomDialog();
	}

	public void SelectedRoomFull()
	{
		MultiplayerMain.Instance.joinRoom.ShowSelectedRoomFullDialog();
	}

	public void SelectedRoomNotConnected()
	{
		MultiplayerMain.Instance.joinRoom.ShowSelectedRoomOfflineDialog();
	}

	public void AddRoomEntry(MultiplayerRoomEntry entry)
	{
		// AddChild instantiates the prefab under the grid. Setup gives the row a back reference to
		// this list so its click can call SelectRoomEntry.
		GameObject go = NGUITools.AddChild(grid.gameObject, roomEntryPrefab);
		go.GetComponent<MultiplayerRoomEntryObject>().Setup(entry, this);
		roomEntries.Add(go.GetComponent<MultiplayerRoomEntryObject>());
		NGUITools.SetActive(noRoomsMessage.gameObject, false);

		// With nothing selected, the user is prompted to pick a room and the highlighter stays
		// hidden.
		if(selectedRoomEntry == null)
		{
			MultiplayerMain.Instance.joinRoom.ShowNoSelectedRoomDialog();
			MultiplayerMain.Instance.joinRoom.ShowSelectRoomDialog();
			selectedRoomEntryHighlighter.position = new Vector3(10000, 10000, 0);
		}

		RepositionGrid();
		// The full current list is saved, not only the new entry.
		SaveManager.SaveMultiplayerRoomEntries(roomEntries);
	}

	public void RemoveRoomEntry()
	{
		// selectedRoomEntry must be non-null, because its gameObject is destroyed without a check.
		roomEntries.Remove(selectedRoomEntry);
		Destroy(selectedRoomEntry.gameObject);
		selectedRoomEntryHighlighter.position = new Vector3(10000, 10000, 0);
		selectedRoomEntry = null;
		RepositionGrid();
		CheckForZeroRooms();
		SaveManager.SaveMultiplayerRoomEntries(roomEntries);
	}

	public void PopulateWithSavedEntries()
	{
		roomEntries.Clear();
		List<MultiplayerRoomEntry> roomEntryList = SaveManager.LoadMultiplayerRoomEntries();

		for(int i = 0; i < roomEntryList.Count; i++)
		{
			GameObject go = NGUITools.AddChild(grid.gameObject, roomEntryPrefab);
			// Each row gets a new MultiplayerRoomEntry built from the loaded entry's nickname and
			// room name.
			go.GetComponent<MultiplayerRoomEntryObject>().Setup(new MultiplayerRoomEntry(roomEntryList[i].nickname, roomEntryList[i].roomName), this);
			roomEntries.Add(go.GetComponent<MultiplayerRoomEntryObject>());
		}

		RepositionGrid();
		CheckForZeroRooms();
	}

	public void CheckForZeroRooms()
	{
		// Zero rows shows the "no rooms" label; any rows hide it and show the select-a-room
		// prompt.
		if(roomEntries.Count == 0)
		{
			ShowNoRoomsMessages();
		}
		else
		{
			HideNoRoomsMessages();
			MultiplayerMain.Instance.joinRoom.ShowNoSelectedRoomDialog();
			MultiplayerMain.Instance.joinRoom.ShowSelectRoomDialog();
		}
	}

	public void ShowMultiplayerOffMessages()
	{
		NGUITools.SetActive(multiplayerOffMessage.gameObject, true);
		NGUITools.SetActive(noConnectionMessage.gameObject, false);
		NGUITools.SetActive(noRoomsMessage.gameObject, false);
	}

	public void HideMultiplayerOffMessages()
	{
		NGUITools.SetActive(multiplayerOffMessage.gameObject, false);
	}

	public void ShowNoRoomsMessages()
	{
		NGUITools.SetActive(noRoomsMessage.gameObject, true);
	}

	public void HideNoRoomsMessages()
	{
		NGUITools.SetActive(noRoomsMessage.gameObject, false);
	}

	

	/// <summary>
	/// The first frame wait lets new children register and lets objects passed to Destroy disappear
	/// before Reposition runs. The grid is then deactivated for a frame and, unless this call came
	/// from TurnOffMultiplayer, activated again.
	/// </summary>
	IEnumerator DelayTurnOffGrid(bool isFromTurnOffMultiplayer = false)
	{
		yield return 0;
		
		this.grid.Reposition();
		yield return 0;
		grid.gameObject.SetActive(false);
		yield return 0;
		
		if(!isFromTurnOffMultiplayer)
		{
			grid.gameObject.SetActive(true);
		}
	}

	public void RepositionGrid(bool isFromTurnOffMultiplayer = false)
	{
		StartCoroutine(DelayTurnOffGrid(isFromTurnOffMultiplayer));
	}
}
