using UnityEngine;

/// <summary>
/// The two flags of a running race: one at the start gate and one at the gate after it.
/// </summary>
public class RaceFlags : MonoBehaviour
{
	public Transform startFlag;
	public Transform nextFlag;

	public void PlaceFlags(Transform start, Transform next)
	{
		startFlag.position = start.position;
		startFlag.rotation = start.rotation;
		nextFlag.position = next.position;
		nextFlag.rotation = next.rotation;
		gameObject.SetActive(true);
	}

	public void TurnOff()
	{
		gameObject.SetActive(false);
	}
}
