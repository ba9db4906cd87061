/*
 * Shows either a poll question with its vote buttons or a thank-you label, chosen by the saved
 * voting state for currentPollNumber. Start reads that state once. Voted is called by each
 * PollButton after it reports analytics; it saves the vote and switches the view to the thank-you
 * state.
 */
using UnityEngine;
using System.Collections.Generic;

public class PollButtonsGUI : MonoBehaviour 
{	
	public int currentPollNumber;
	
	public List<PollButton> pollButtons;
	
	public UILabel question;
	public UILabel thankYou;
	
	static PollButtonsGUI instance;
	public static PollButtonsGUI Instance
	{
		get
		{
			if( instance == null )
				instance = FindObjectOfType(typeof(PollButtonsGUI)) as PollButtonsGUI;
			
			return instance;
		}
	}
	
	void Start()
	{
		instance = this;					

		// if they already voted show thankyou, else show question	
		if(SaveManager.GetPollVotingState(currentPollNumber))
		{
			NGUITools.SetActive(question.gameObject, false);
			NGUITools.SetActive(thankYou.gameObject, true);
			
			foreach(PollButton pb in pollButtons)
			{
				NGUITools.SetActive(pb.gameObject, false);
			}
		}
		else
		{
			NGUITools.SetActive(question.gameObject, true);
			NGUITools.SetActive(thankYou.gameObject, false);
			
			foreach(PollButton pb in pollButtons)
			{
				NGUITools.SetActive(pb.gameObject, true);
			}
		}
	}

	/// <summary>
	/// The buttons are hidden here, so after the first vote they cannot be clicked again to report
	/// or save a second time.
	/// </summary>
	public void Voted()
	{
		// save now as true
		SaveManager.SavePollVotingState(currentPollNumber);

		// disable question, enable thankyou, disable poll buttons
		NGUITools.SetActive(question.gameObject, false);
		NGUITools.SetActive(thankYou.gameObject, true);
			
		foreach(PollButton pb in pollButtons)
		{
			NGUITools.SetActive(pb.gameObject, false);
		}
	}
}
