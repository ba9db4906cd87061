using UnityEngine;

/// <summary>
/// Parent of the truck's camera kinds. One of them is the active camera; the camera holder, with
/// the audio listener, goes with it.
/// </summary>
public class TruckCameras : MonoBehaviour
{
	static TruckCameras instance;
	public static TruckCameras Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<TruckCameras>();
			}
			return instance;
		}
	}
	
	public void SetCamera(Transform cameraTransform)
	{
		foreach (Camera truckCamera in GetComponentsInChildren<Camera>(true))
		{
			truckCamera.enabled = truckCamera.transform == cameraTransform;
		}
		Transform holder = CameraManager.CameraHolder.transform;
		holder.parent = cameraTransform;
		holder.localPosition = Vector3.zero;
		holder.localRotation = Quaternion.identity;
	}
}
