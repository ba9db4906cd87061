using UnityEngine;

/// <summary>
/// Hub of an independent suspension joint: the wheel hangs under it at position.
/// </summary>
public class IFS : MonoBehaviour
{
	public Transform wheel;
	public Vector3 position;
}
