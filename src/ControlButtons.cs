using UnityEngine;

/// <summary>
/// On-screen driving buttons. throttleAmount (0 to 1) comes from the analog throttle. EndChallenge
/// is shown during a race and pauses it; Reset is hidden during a challenge.
/// </summary>
public class ControlButtons : MonoBehaviour
{
	public static UIButton EndChallenge;
	public static UIButton Reset;

	public UIButton endChallengeButton;
	public UIButton resetButton;
	public float throttleAmount;

	void Awake()
	{
		EndChallenge = endChallengeButton;
		Reset = resetButton;
	}

	void Start()
	{
		EndChallenge.onClick.Add(new EventDelegate(OnScreenMessageManager.Instance.PausedRace));
	}
}
