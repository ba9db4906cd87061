/*
 * Orbit camera turned by touch drags. Enabling it subscribes to the container's drag event and
 * activates the container, and disabling it undoes both. Drag x spins horizRotation about Y and
 * drag y tilts vertRotation about X, both scaled by rotationSpeed.
 */
using UnityEngine;
using System.Collections;

public class CameraFree : MonoBehaviour
{
	public Transform horizRotation;
	public Transform vertRotation;
	public Transform zoom;
	public Transform target;
	public float rotationSpeed;
	public float zoomSpeed;
	public float damping = 5f;
	
	
	void OnEnable()
	{
		CameraTouchContainer.DragEventUpdate += RotateCamera;
		CameraTouchContainer.Instance.TurnOn();
		StartCoroutine(Delay());
	}
	
	void OnDisable()
	{
		CameraTouchContainer.DragEventUpdate -= RotateCamera;
		CameraTouchContainer.Instance.TurnOff();
	}
	
	void RotateCamera(Vector2 delta)
	{
		Debug.Log(delta.ToString());
		horizRotation.localRotation = Quaternion.Euler(0, horizRotation.localRotation.eulerAngles.y + rotationSpeed * delta.x, 0);
		vertRotation.localRotation = Quaternion.Euler(vertRotation.localRotation.eulerAngles.x + rotationSpeed * -delta.y, 0, 0);
	}
	
	
	IEnumerator Delay()
	{
		yield return 0;
		// Yielding 0 puts this call on the frame after OnEnable.
		TruckCameras.Instance.SetCamera(zoom);
	}
	// Use this for initialization
	void Start()
	{

	}

	
	/// <summary>
	/// Maps to signed degrees, clamps, then maps back to 0–360. For example, 200 with -80..80
	/// becomes -160, is clamped to -80 and returns 280.
	/// </summary>
	float ClampAngle (float angle, float from, float to)
	{
		// accepts e.g. -80, 80
		if (angle > 180) angle = angle - 360;
		angle = Mathf.Clamp (angle, from, to);
		if (angle < 0) angle = 360 + angle;
		return angle;
	}
}
