using UnityEngine;
using Objectives;

/// <summary>
/// Shows the gates passed in the running race and, for a timed race, its time.
/// </summary>
public class CurrentObjectiveStatsGUI : MonoBehaviour
{
	static CurrentObjectiveStatsGUI instance;
	public static CurrentObjectiveStatsGUI Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<CurrentObjectiveStatsGUI>();
			}
			return instance;
		}
	}

	public UILabel gatesLabel;
	public UILabel timeLabel;

	void Awake()
	{
		instance = this;
	}

	public void TurnOnGates(bool isTimed)
	{
		NGUITools.SetActive(gatesLabel.gameObject, true);
		NGUITools.SetActive(timeLabel.gameObject, isTimed);
	}

	public void TurnOffGates()
	{
		NGUITools.SetActive(gatesLabel.gameObject, false);
		NGUITools.SetActive(timeLabel.gameObject, false);
	}

	void Update()
	{
		if (!ObjectiveManager.isGateObjectiveActive)
		{
			return;
		}
		// The start gate counts as passed, so nextGateID - 1 gates are behind the truck.
		gatesLabel.text = (ObjectiveManager.nextGateID - 1) + "/" + ObjectiveManager.currentObjectiveGates.Count;
		timeLabel.text = string.Format("{0:0.00}", AnalyticsManager.Instance.objectiveTimer);
	}
}
