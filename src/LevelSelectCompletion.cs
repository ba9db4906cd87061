/*
 * Fills the done/total counts of secrets, timed races and challenges for a chosen level, and shows
 * the panel ten seconds after it starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Objectives;

public class LevelSelectCompletion : MonoBehaviour
{
	static LevelSelectCompletion instance;
	public static LevelSelectCompletion Instance 
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<LevelSelectCompletion>();
			}
			return instance;
		}
	}
	
	public UILabel remainingTimedLabel;
	public UILabel remainingChallengeLabel;
	public UILabel secretsLabel;
	
	// Use this for initialization
	void Start()
	{
		instance = this;
		
		StartCoroutine(ShowStuff());
	}
	
	IEnumerator ShowStuff()
	{
		yield return new WaitForSeconds(10);
		Show();
	}
	
	public void Hide()
	{
		gameObject.SetActive(false);
	}
	
	IEnumerator InitIE (string levelName)
	{
		// Waits until the level setup exists and reports the level loaded, then one frame more,
		// before touching objective data.
		while (SetupLevel.Instance == null || !SetupLevel.Instance.isLevelLoaded)
		{
			yield return 0;
		}
		yield return 0;
		NGUITools.SetActive(secretsLabel.gameObject, true);
		NGUITools.SetActive(remainingTimedLabel.gameObject, true);
		NGUITools.SetActive(remainingChallengeLabel.gameObject, true);
		// The shared objective states are loaded for the requested level so its counts can be
		// read; 2 of 5 secrets, for example, shows "2/5". They are then reloaded for the current
		// level, so other code sees that level's states again.
		ObjectiveManager.objectiveStates.LoadObjectiveStates(levelName);
		secretsLabel.text = ObjectiveManager.objectiveStates.secretsCompleted + "/" + LevelManager.Instance.GetSecretsCount(levelName);
		remainingTimedLabel.text = ObjectiveManager.objectiveStates.timedRacesCompleted + "/" + LevelManager.Instance.GetTimedRacesCount(levelName);
		remainingChallengeLabel.text = ObjectiveManager.objectiveStates.challengesCompleted + "/" + LevelManager.Instance.GetChallengesCount(levelName);
		ObjectiveManager.objectiveStates.LoadObjectiveStates(LevelManager.Instance.currentLevel);
	}
	
	public void Init (string levelName)
	{
		StartCoroutine(InitIE(levelName));
	}
	
	public void Show()
	{
		gameObject.SetActive(true);
	}
}
