using UnityEngine;

/// <summary>
/// Each press engages or disengages the e-brake.
/// </summary>
public class EBrakebutton : MonoBehaviour
{
	public static bool isEbrakeEngaged;

	void OnPress(bool isPressed)
	{
		if (isPressed)
		{
			isEbrakeEngaged = !isEbrakeEngaged;
		}
	}
}
