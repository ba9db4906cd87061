/*
 * Validates the nickname and room name inputs and adds a multiplayer room entry when both have
 * been filled. Any field still showing its default text is flashed instead, both at once when
 * neither is filled. A successful add clears both inputs before handing the entry to the room
 * list.
 */
using UnityEngine;
using System.Collections;

public class MultiplayerAddRoom : MonoBehaviour {
	public UIInput roomNameEntry;
	public UIInput nicknameEntry;
	public UIButton addRoomButton;
	[Space (10)]
	public Color defaultColor;
	public UISprite roomNameFlasher;
	public UISprite nicknameFlasher;
	public float flashSpeed = 1f;
	public float flashLength = 2f;
	
	void Awake () {
		addRoomButton.onClick.Add(new EventDelegate(AddRoom));
	}

	public void AddRoom () {
		// Values are compared with each input's default text, which counts as empty here.
		if (nicknameEntry.value == nicknameEntry.defaultText && roomNameEntry.value == roomNameEntry.defaultText) {
			FlashNickname();
			FlashRoomName();
			return;
		}
		if (nicknameEntry.value == nicknameEntry.defaultText) {
			FlashNickname();
			return;
		}
		if (roomNameEntry.value == roomNameEntry.defaultText) {
			FlashRoomName();
			return;
		}
		MultiplayerRoomEntry newEntry = new MultiplayerRoomEntry(nicknameEntry.value, roomNameEntry.value);
		// Both fields are cleared before the entry is added, and the entry already holds the
		// entered values.
		nicknameEntry.value = roomNameEntry.value = string.Empty;
		MultiplayerMain.Instance.roomList.AddRoomEntry(newEntry);
	}
	
	public void FlashNickname () {
		StartCoroutine(Flash(nicknameFlasher));
	}
	
	public void FlashRoomName () {
		StartCoroutine(Flash(roomNameFlasher));
	}
	
	IEnumerator Flash (UISprite sprite) {
		float flashCountdown = flashLength;
		while (flashCountdown > 0f) {
			// PingPong over 1 fades grey from black to white and back. With flashSpeed 1, one full
			// cycle lasts 2 seconds.
			float amount = Mathf.PingPong(Time.time * flashSpeed, 1f);
			sprite.color = new Color(amount, amount, amount);
			flashCountdown -= Time.deltaTime;
			yield return 0;
		}
		// After flashLength seconds the sprite returns to defaultColor, whatever its colour was
		// before.
		sprite.color = defaultColor;
	}
}
