/*
 * Keeps the camera at the offset it had from its parent at start, re-expressed each frame around
 * the target. The camera turns with the target's yaw only, and the target falls back to the truck
 * singleton when unset.
 */
using UnityEngine;

public class CameraDetached : MonoBehaviour
{
	Vector3 startingDirection;
	Quaternion startingRotOffset;
	Vector3 startingLocalPosOffset;
	Quaternion startingLocalRotOffset;
	Transform targetTransform;
	Rigidbody targetRigidbody;
	// Use this for initialization
	void Start ()
	{
		// Start needs a parent, since the offset is measured in world space from it.
		startingDirection = transform.position - transform.parent.position;
		startingLocalPosOffset = transform.localPosition;
		startingLocalRotOffset = transform.localRotation;
		startingRotOffset = transform.rotation;
	}
	
	public void SetCameraTarget(Transform trans)
	{
		targetTransform = trans;
		targetRigidbody = targetTransform.rigidbody;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (targetTransform == null)
		{
			SetCameraTarget(TruckMainSlave.Instance.transform);
		}
		// z goes along the target's forward, x along its right and y along world up; the next line
		// rescales this to the original offset length.
		Vector3 tempStartingDirection = targetTransform.position + startingDirection.z * targetTransform.forward + startingDirection.y * Vector3.up + startingDirection.x * targetTransform.right;
		transform.position = targetTransform.position + (tempStartingDirection - targetTransform.position).normalized * startingDirection.magnitude;
		// Pitch and roll stay as they were at start and only yaw follows the target, so the target
		// tilting on slopes does not tilt the camera.
		transform.rotation = Quaternion.Euler(startingRotOffset.eulerAngles.x, targetTransform.rotation.eulerAngles.y + startingRotOffset.eulerAngles.y, startingRotOffset.eulerAngles.z);
	}
}
