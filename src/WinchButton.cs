/*
 * Keeps a static winch-on flag, shared without any instance; TurnOffWinch clears it.
 */
using UnityEngine;

public class WinchButton : MonoBehaviour
{
	public static bool isWinchOn;

	public static void TurnOffWinch()
	{
		isWinchOn = false;
	}
}
