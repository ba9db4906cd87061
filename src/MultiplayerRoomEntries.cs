/*
 * Serializable wrapper holding an array of room entries.
 */
using UnityEngine;

[System.Serializable]
public class MultiplayerRoomEntries 
{
	public MultiplayerRoomEntry[] roomEntries { get; set; }
}
