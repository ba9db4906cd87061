using UnityEngine;

/// <summary>
/// One wheel of the truck: its corner, its physics wheel, the bones that scale the tire and rim, and
/// the wheel's rest position.
/// </summary>
public class WheelModel : MonoBehaviour
{
	public Corner corner;
	public Wheel wheel;
	public Transform tireBone;
	public Transform wheelBone;
	public Vector3 originalPos;
}
