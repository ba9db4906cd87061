// The truck camera rig and a few world pieces: the camera kinds under TruckCameras (the chase camera
// on, with the camera holder and its audio listener), the free camera's pivots (off until chosen)
// and its touch area, the inclinometer, the exhaust registry, a mud patch, the mud marks and water.
using UnityEngine;

public static class CameraScene
{
	public static void Build()
	{
		// A layer index n becomes the one-bit mask 1 << n; if Ground were layer 8, the mask would
		// be 256. The follow, angled and speed-free kinds below all use the same mask.
		int ground = 1 << LayerMask.NameToLayer("Ground");
		GameObject rig = new GameObject("TruckCameras");
		rig.AddComponent<TruckCameras>();

		// Only the chase camera is made with its Camera enabled. The camera holder, with its
		// CameraManager and the scene's AudioListener, sits under this object's transform, so it
		// moves with the chase camera.
		CameraFollow follow = Kind<CameraFollow>(rig, true);
		follow.layerMask = ground;
		GameObject holder = new GameObject("CameraHolder");
		holder.transform.parent = follow.transform;
		holder.AddComponent<CameraManager>();
		holder.AddComponent<AudioListener>();

		// The angled, speed, stationary and detached kinds are each made with their Camera
		// disabled, and only the fields set here differ from the component defaults.
		CameraFollowAngled angled = Kind<CameraFollowAngled>(rig, false);
		angled.layerMask = ground;
		angled.cameraPositionAdjustment = new Vector3(3f, 0f, 6f);
		angled.cameraLookTargetAdjustment = new Vector3(0f, -1f, 0f);
		Kind<CameraSpeedCam>(rig, false).fovAdjustmentAmount = 10f;
		Kind<CameraStationary>(rig, false);
		Kind<CameraDetached>(rig, false).transform.localPosition = new Vector3(0f, 3f, -6f);

		// The free camera object is inactive before any component is added, so its components wait
		// for activation. Its pivots chain horizontal, then vertical, then zoom, so yaw turns the
		// pitch pivot, and the zoom sits 8 units back along the pitch pivot's local z.
		GameObject free = new GameObject("CameraFree");
		free.transform.parent = rig.transform;
		free.SetActive(false);
		CameraFree freeCamera = free.AddComponent<CameraFree>();
		freeCamera.rotationSpeed = 0.2f;
		freeCamera.horizRotation = new GameObject("HorizontalRotation").transform;
		freeCamera.horizRotation.parent = free.transform;
		freeCamera.vertRotation = new GameObject("VerticalRotation").transform;
		freeCamera.vertRotation.parent = freeCamera.horizRotation;
		freeCamera.zoom = new GameObject("Zoom").transform;
		freeCamera.zoom.parent = freeCamera.vertRotation;
		freeCamera.zoom.localPosition = new Vector3(0f, 0f, -8f);
		freeCamera.zoom.gameObject.AddComponent<Camera>().enabled = false;
		new GameObject("CameraTouchContainer").AddComponent<CameraTouchContainer>();

		new GameObject("Inclinometer").AddComponent<Inclinometer>();
		new GameObject("ExhaustManager").AddComponent<ExhaustManager>();

		// Mud is centred at y 0.5 with height 1, so its trigger spans y 0 to 1 on layer 0. Water
		// is centred at y -1 with height 2, so it spans y -2 to 0 on the Water layer.
		GameObject mud = Box("Mud", new Vector3(0f, 0.5f, 40f), new Vector3(8f, 1f, 10f), 0, true);
		mud.AddComponent<MeshRenderer>().sharedMaterial = new Material { name = "Mud" };
		mud.AddComponent<Mud>();
		new GameObject("Mudmarks").AddComponent<Mudmarks>();
		Box("Water", new Vector3(0f, -1f, 80f), new Vector3(20f, 2f, 20f), LayerMask.NameToLayer("Water"), true).AddComponent<Buoyancy>();
	}

	/// <summary>
	/// Each kind gets its own object named after the type and placed under the rig, with a Camera
	/// whose enabled flag is `on`. The new T is returned so callers can set its fields in the same
	/// statement.
	/// </summary>
	static T Kind<T>(GameObject rig, bool on) where T : Component
	{
		GameObject kind = new GameObject(typeof(T).Name);
		kind.transform.parent = rig.transform;
		kind.AddComponent<Camera>().enabled = on;
		return kind.AddComponent<T>();
	}

	/// <summary>
	/// Size is the full extent around the object's position, so a size of 8 by 1 by 10 reaches 4,
	/// 0.5 and 5 each way from center.
	/// </summary>
	public static GameObject Box(string name, Vector3 center, Vector3 size, int layer, bool isTrigger)
	{
		GameObject box = new GameObject(name);
		box.layer = layer;
		box.transform.position = center;
		BoxCollider collider = box.AddComponent<BoxCollider>();
		collider.size = size;
		collider.isTrigger = isTrigger;
		return box;
	}
}
