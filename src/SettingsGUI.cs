/*
 * Highlights the chosen SettingsButton with the active button and background colors and shows its
 * controls. Every other button in SettingsButton.buttons gets the inactive colors and has its
 * controls hidden. SetStarting applies the same scheme using each button's isStartingActive flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Uses SelectedMenuItem marker
/// </summary>
public class SettingsGUI : MonoBehaviour 
{		
	public Color activeColorBg;
	public Color inactiveColorBg;
	
	public Color activeColorButton;
	public Color inactiveColorButton;
	
	static SettingsGUI instance;
	public static SettingsGUI Instance
	{
		get
		{
			if( instance == null )
				instance = FindObjectOfType(typeof(SettingsGUI)) as SettingsGUI;
			
			return instance;
		}
	}
	
	void Start() 
	{
		instance = this;
		StartCoroutine(SetStartingIE());
	}
	
	IEnumerator SetStartingIE()
	{		
		// Waits one frame, so the starting state is applied after the first frame's Start calls
		// have run on the other objects in the scene.
		yield return 0;
		SetStarting();
	}
	
	void SetStarting()
	{
		// initial setup 
		foreach( SettingsButton sb in SettingsButton.buttons )
		{
			if( sb.isStartingActive )
			{
				NGUITools.SetActive(sb.controls, true);
				
				sb.sprite.color = this.activeColorButton;
				// Both the sprite color and the button's defaultColor are set, because the NGUI
				// button returns to its defaultColor after hover or press.
				sb.button.defaultColor = this.activeColorButton;

				sb.bg.color = this.activeColorBg;
			}
			else
			{
				NGUITools.SetActive(sb.controls, false);
				
				sb.sprite.color = this.inactiveColorButton;
				sb.button.defaultColor = inactiveColorButton;
				
				sb.bg.color = this.inactiveColorBg;
			}
		}
	}
	
	public void ToggleButtons( SettingsButton currentButton )
	{
		foreach( SettingsButton sb in SettingsButton.buttons )
		{
			if( sb == currentButton )
			{
				sb.sprite.color = this.activeColorButton;
				sb.button.defaultColor = this.activeColorButton;
				
				sb.bg.color = this.activeColorBg;
				
				NGUITools.SetActive(sb.controls, true);
				
				Debug.Log(sb.name);
			}
			else
			{
				// set colors to default settings
				sb.sprite.color = this.inactiveColorButton;
				sb.button.defaultColor = inactiveColorButton;
				
				sb.bg.color = this.inactiveColorBg;
				
				NGUITools.SetActive(sb.controls, false);
			}
		}
	}	
}
