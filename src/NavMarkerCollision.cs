/*
 * Ends NavMarker place mode and removes its marker, through the singleton, when any trigger enters
 * this object's collider.
 */
using UnityEngine;

public class NavMarkerCollision : MonoBehaviour
{
	private void OnTriggerEnter()
	{
		NavMarker.Instance.TurnPlaceOff();
	}
}
