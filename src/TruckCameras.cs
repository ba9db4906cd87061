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
	
	void Start()
	{
		// The saved choice; with nothing saved, the first kind (the chase camera).
		int number;
		int.TryParse(SaveManager.LoadActiveCameras(), out number);
		ShowCamera(number);
	}

	/// <summary>The HUD's camera button: the next kind (the children in order, wrapping), shown and saved.</summary>
	public void NextCamera()
	{
		ShowCamera((OnScreenMessageManager.CameraNumber + 1) % transform.childCount);
		SaveManager.SaveActiveCameras(OnScreenMessageManager.CameraNumber.ToString());
	}

	void ShowCamera(int number)
	{
		OnScreenMessageManager.CameraNumber = number;
		if (OnScreenMessageManager.Instance != null)
		{
			OnScreenMessageManager.Instance.cameraNumberLabel.text = number.ToString();
		}
		SetCamera(transform.GetChild(number));
	}

	/// <summary>
	/// The kind that holds the given transform is the only one on; the holder goes under that
	/// transform before the other kinds are turned off.
	/// </summary>
	public void SetCamera(Transform cameraTransform)
	{
		Transform holder = CameraManager.CameraHolder.transform;
		holder.parent = cameraTransform;
		holder.localPosition = Vector3.zero;
		holder.localRotation = Quaternion.identity;
		foreach (Transform kind in transform)
		{
			kind.gameObject.SetActive(cameraTransform.IsChildOf(kind));
		}
		foreach (Camera truckCamera in GetComponentsInChildren<Camera>(true))
		{
			truckCamera.enabled = truckCamera.transform == cameraTransform;
		}
	}
}
