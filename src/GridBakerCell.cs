using UnityEngine;
using Objectives;

/// <summary>
/// One cell of the GridBaker with its high and low detail and its fill.
/// </summary>
public class GridBakerCell : MonoBehaviour
{
	public GameObject high;
	public GameObject low;
	public GameObject fill;

	/// <summary>
	/// Makes this the current cell and shows every cell again around it.
	/// </summary>
	public void SwitchCells()
	{
		GridBaker.currentCell = this;
		GridBaker.Instance.ReinitializeCells();
	}

	public void Show(LevelManager.TypeOfLevelDisplay type, bool isCurrent)
	{
		bool isHigh = isCurrent || type == LevelManager.TypeOfLevelDisplay.HighHighWithLowFill || type == LevelManager.TypeOfLevelDisplay.High;
		high.SetActive(isHigh);
		low.SetActive(!isHigh);
		fill.SetActive(type != LevelManager.TypeOfLevelDisplay.HighLowWithNoFill);
	}

	/// <summary>
	/// Hides again the gates of this cell that no running race needs.
	/// </summary>
	public void TurnOffObjectives()
	{
		foreach (GateObjective gate in GetComponentsInChildren<GateObjective>())
		{
			if (!gate.isStart && !ObjectiveManager.currentObjectiveGates.Contains(gate))
			{
				gate.gameObject.SetActive(false);
			}
		}
	}
}
