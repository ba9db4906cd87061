using UnityEngine;

public class Inclinometer : MonoBehaviour
{
	public Transform truck;
	
	// Update is called once per frame
	void Update ()
	{
		if (truck == null)
		{
			truck = TruckMainSlave.Instance.transform;
		}
		// The pitch is doubled to make small tilts easier to see on the gauge; the yaw and roll
		// are dropped.
		transform.rotation = Quaternion.Euler(truck.rotation.eulerAngles.x * 2, 0 ,0);
	}
}
