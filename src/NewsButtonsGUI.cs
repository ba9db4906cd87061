/*
 * Fills the news buttons from UpdateManager's patch data on Start, then lays out the grid again.
 */
using UnityEngine;
using System.Collections.Generic;


public class NewsButtonsGUI : MonoBehaviour {

	public List<NewsButton> newsButtons;
	public UIGrid grid;
	// Use this for initialization
	void Start () 
	{
		LoadNewsStories();
	}

	void LoadNewsStories()
	{
		// Slot i is hidden when newsContent[i] is null or empty and otherwise shows that text with
		// newsUrls[i]. newsButtons and newsUrls need at least as many items as newsContent.
		for(int i = 0; i < UpdateManager.Instance.rlPatch.newsContent.Length; i++)
		{
			if(string.IsNullOrEmpty(UpdateManager.Instance.rlPatch.newsContent[i]))
			{
				NGUITools.SetActive(newsButtons[i].gameObject, false);
			}
			else
			{
				NGUITools.SetActive(newsButtons[i].gameObject, true);
				newsButtons[i].SetupButton(UpdateManager.Instance.rlPatch.newsContent[i], UpdateManager.Instance.rlPatch.newsUrls[i]);
			}
		}

		grid.Reposition();
	}
}
