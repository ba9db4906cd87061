using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sits on the camera holder, the object carrying the audio listener, and keeps the truck cameras
/// that register themselves.
/// </summary>
public class CameraManager : MonoBehaviour
{
	static CameraManager instance;
	static List<ICamera> cameras = new List<ICamera>();
	
	public static GameObject CameraHolder
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<CameraManager>();
			}
			return instance.gameObject;
		}
	}
	
	public static void AddCamera(ICamera camera)
	{
		cameras.Add(camera);
	}
}
