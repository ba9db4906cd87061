/*
 * Reports a poll click with this truck's name to analytics, then marks the poll as voted.
 */
using UnityEngine;

public class PollButton : MonoBehaviour 
{		
	public string truckName;

	public void PressedButton()
	{
		if(PollButtonsGUI.Instance != null)
		{
			AnalyticsManager.Instance.ReportPollClicked(truckName, PollButtonsGUI.Instance.currentPollNumber);
			PollButtonsGUI.Instance.Voted();	
		}
	}
}
