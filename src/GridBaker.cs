using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The level is baked into square cells, its children. The cell under the truck is the current
/// cell; it shows high detail and the others show the detail of LevelManager's display type.
/// </summary>
public class GridBaker : MonoBehaviour
{
	static GridBaker instance;
	public static GridBaker Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<GridBaker>();
			}
			return instance;
		}
	}

	public static GridBakerCell currentCell;
	List<GridBakerCell> cells = new List<GridBakerCell>();

	void Awake()
	{
		instance = this;
		cells.AddRange(GetComponentsInChildren<GridBakerCell>());
		currentCell = cells[0];
	}

	/// <summary>
	/// The cell under the truck is the one whose centre is nearest to it.
	/// </summary>
	void Update()
	{
		GridBakerCell nearest = currentCell;
		foreach (GridBakerCell cell in cells)
		{
			if (Vector3.Distance(cell.transform.position, TruckMainSlave.Instance.transform.position) < Vector3.Distance(nearest.transform.position, TruckMainSlave.Instance.transform.position))
			{
				nearest = cell;
			}
		}
		if (nearest != currentCell)
		{
			nearest.SwitchCells();
		}
	}

	public void ReinitializeCells()
	{
		foreach (GridBakerCell cell in cells)
		{
			cell.Show(LevelManager.Instance.typeOfLevelDisplay, cell == currentCell);
		}
	}
}
