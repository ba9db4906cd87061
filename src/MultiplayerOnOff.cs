/*
 * On/off switch for multiplayer. A click flips a local flag and asks MultiplayerMain to turn
 * everything on or off, and MultiplayerMain then calls back into this class to swap the on/off
 * sprites and the indicator.
 */
using UnityEngine;

public class MultiplayerOnOff : MonoBehaviour {

	public UIButton onOffButton;
	public UISprite on;
	public UISprite off;
	public UISprite multiplayerIndicator;
	/// <summary>
	/// Starts false, which matches the off state MultiplayerMain sets in its Awake, and only Toggle
	/// changes it.
	/// </summary>
	bool isMultiplayerOn;
	
	private void Awake()
	{
		onOffButton.onClick.Add(new EventDelegate(Toggle));
		NGUITools.SetActive(on.gameObject, false);
		MultiplayerMain.Instance.roomList.ShowMultiplayerOffMessages();
	}
	
	public void Toggle()
	{
		isMultiplayerOn = !isMultiplayerOn;
		
		if(isMultiplayerOn)
		{
			MultiplayerMain.Instance.TurnOnMultiplayer();
		}
		else
		{
			MultiplayerMain.Instance.TurnOffMultiplayer();
		}
	}
	
	public void TurnOffMultiplayer()
	{
		NGUITools.SetActive(on.gameObject, false);
		NGUITools.SetActive(multiplayerIndicator.gameObject, false);
		NGUITools.SetActive(off.gameObject, true);
	}
	
	public void TurnOnMultiplayer()
	{
		NGUITools.SetActive(on.gameObject, true);
		NGUITools.SetActive(multiplayerIndicator.gameObject, true);
		NGUITools.SetActive(off.gameObject, false);
	}
}
