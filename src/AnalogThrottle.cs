/*
 * Mirrors a drag scroll bar into a display slider and into controlButtons.throttleAmount while it
 * is dragged. Releasing the drag zeroes all three and hides the slider.
 */
using UnityEngine;

public class AnalogThrottle : MonoBehaviour
{
	public UISlider slider;
	public UISlider scrollBar;
	public ControlButtons controlButtons;
	
	bool showTutorial;

	// Use this for initialization
	void Start ()
	{
		scrollBar.onChange.Add( new EventDelegate(UpdateThrottle ) );
		scrollBar.onDragFinished += ZeroThrottle;
		TurnOffMeter();
		showTutorial = TutorialGUI.Instance.ThrottleTutorialIsNeeded;
	}
	
	public void TurnOffMeter()
	{
		slider.gameObject.SetActive(false);
	}
	
	public void UpdateThrottle()
	{
		slider.gameObject.SetActive(true);
		slider.value = scrollBar.value;
		controlButtons.throttleAmount = scrollBar.value;
		// showTutorial is read once in Start, so the first drag clears the shared tutorial flag
		// and later drags leave it alone.
		if (showTutorial)
		{
			TutorialGUI.Instance.ThrottleTutorialIsNeeded = false;
			showTutorial = false;
		}
	}
	
	public void ZeroThrottle()
	{
		slider.value = scrollBar.value = 0;
		controlButtons.throttleAmount = 0;
		TurnOffMeter();
	}
	
}
