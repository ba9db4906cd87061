/*
 * News item button: SetupButton fills its label and URL, and PressedButton reports the click to
 * analytics before opening that URL.
 */
using UnityEngine;

public class NewsButton : MonoBehaviour {

	public string newsUrl;
	public UILabel content;

	void Start () {
	
	}

	public void SetupButton(string text, string url)
	{
		content.text = text;
		newsUrl = url;
	}

	public void PressedButton()
	{
		AnalyticsManager.Instance.ReportNewsClicked(newsUrl);
		Application.OpenURL(newsUrl);
	}
}
