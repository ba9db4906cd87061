/*
 * Online-mode switch. Going from disconnected to connected first shows a user message, unless
 * "don't show again" is ticked. Otherwise the connected flag flips, and the status label switches
 * text.
 */
using UnityEngine;

public class OnlineMode : MonoBehaviour {

	public UIOnScreenControlTransitions userMessage;
	public UIChangeLabelText status;
	public UISprite dontShowAgainCheck;

	public bool OnlineIsConnected;
	public bool dontShowAgain;

	public void ToggleConnection()
	{
		if(!OnlineIsConnected && !dontShowAgain)
		{
			userMessage.Show();
		}
		else
		{
			SetOnlineModeConnection();
		}
	}
	/// <summary>
	/// Flips OnlineIsConnected and sets status text index 0 on connect or 1 on disconnect.
	/// </summary>
	public void SetOnlineModeConnection()
	{
		if(!OnlineIsConnected)
		{
			OnlineIsConnected = true;
			Debug.Log("Connected");
			status.ChangeText(0);
		}
		else
		{
			OnlineIsConnected = false;
			Debug.Log("Disconnected");
			status.ChangeText(1);
		}
	}

	/// <summary>
	/// Flips dontShowAgain and shows the check sprite only while it is true.
	/// </summary>
	public void DontShowAgain()
	{
		Debug.Log("hit");
		if(!dontShowAgain)
		{
			dontShowAgain = true;
			NGUITools.SetActive(dontShowAgainCheck.gameObject, true);
		}
		else
		{
			dontShowAgain = false;
			NGUITools.SetActive(dontShowAgainCheck.gameObject, false);
		}
	}

}
