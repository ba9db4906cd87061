using UnityEngine;
/// <summary>
/// Global multiplier, starting at 1, raised by 0.1 on each IncreaseMultiplier call.
/// </summary>
public static class ChangeLODLevel
{
	public static float multiplier = 1f;
	
	public static void IncreaseMultiplier()
	{
		multiplier += 0.1f;
	}
}
