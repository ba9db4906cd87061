/*
 * Serializable pair of a display nickname and the room name used when joining.
 */
using UnityEngine;

[System.Serializable]
public class MultiplayerRoomEntry
{
	public string nickname;
	public string roomName;

	public MultiplayerRoomEntry(string nickname, string roomName)
	{
		this.nickname = nickname;
		this.roomName = roomName;
	}
}
