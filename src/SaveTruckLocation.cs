using UnityEngine;

/// <summary>
/// Sits on the truck; StatisticsManager has it store where the truck is as it drives, filed under
/// the current level.
/// </summary>
public class SaveTruckLocation : MonoBehaviour
{
	public void SaveLocation()
	{
		Vector3 position = transform.position;
		SaveManager.SaveTruckLocation(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0},{1},{2}", position.x, position.y, position.z));
	}
}
