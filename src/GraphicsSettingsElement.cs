using UnityEngine;

/// <summary>
/// One arrow of a graphics setting. When it starts it pushes the saved value to the engine and its
/// label; each press steps the setting in the arrow's direction.
/// </summary>
public class GraphicsSettingsElement : MonoBehaviour 
{
	public enum UpOrDown
	{
		NONE,
		UP,
		DOWN
	}
	
	public GraphicsSettingsType graphicsType;
	public UpOrDown upOrDown;
	public UILabel label;
	
	void Start() 
	{
		GraphicsSettingsGUI.Instance.AdjustSetting(this, UpOrDown.NONE, true);
	}
	
	void OnPress( bool isDown ) 
	{
		if( isDown )
		{
			GraphicsSettingsGUI.Instance.AdjustSetting(this, upOrDown);
		}
	}
}
