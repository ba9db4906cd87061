using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A tab of the settings menu. Registers itself in buttons when it wakes, so SettingsGUI finds it
/// for its delayed setup, and makes itself the active tab when pressed.
/// </summary>
public class SettingsButton : MonoBehaviour 
{
	public static List<SettingsButton> buttons = new List<SettingsButton>();
	
	public bool isStartingActive;
	public GameObject controls;
	
	public UISprite sprite;
	public UIButton button;
	public UISprite bg;
	
	void Awake() 
	{
		buttons.Add(this);
	}
	
	void OnDestroy() 
	{
		buttons.Remove(this);
	}
	
	void OnPress( bool isDown ) 
	{
		if( isDown )
		{
			SettingsGUI.Instance.ToggleButtons(this);
		}
	}
}
