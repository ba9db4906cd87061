/*
 * Eases a rig of nested transforms toward named camera views loaded from a JSON resource. The rig
 * has horizontal rotation, vertical rotation, zoom and a look target. ChangeCamera looks up a view
 * by name and runs one MoveCamera coroutine at a time, stopping the previous one. Each frame the
 * coroutine lerps every part of the rig, then drops the camera onto whatever the mask hits below
 * it. Load must have filled views before any name can match.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class MenuCameras : MonoBehaviour {
	private static MenuCameras instance;

	public Transform horizRotation;
	public Transform vertRotation;
 	public Transform zoom;
	public Transform cam;
	public Transform target;
	public float rotationSpeed;
	public float zoomSpeed;
	public LayerMask mask;
	public float damping = 5f;

	public List<MenuCameraTool.MenuView>	views = new List<MenuCameraTool.MenuView>();
	private string    				viewName = string.Empty;
	private string currentCameraName = string.Empty;
	private int index;
	private LineRenderer line;
	private bool showSaveDialog;
	private int viewsCount;
	private bool isLoaded;
	private IEnumerator currentMoveCamera;


	/// <summary>
	/// Falls back to searching the scene when accessed before Start has assigned the instance.
	/// </summary>
	public static MenuCameras Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType<MenuCameras>();
			}
			return instance;
		}
	}

	void Start () {
		instance = this;
		// The rig's children start inactive; TurnOn must be called before the camera shows
		// anything.
		TurnOff();
	}

	public void TurnOff () {
		foreach (Transform child in transform) {
			child.gameObject.SetActive(false);
		}
	}
		
	public void TurnOn () {
		foreach (Transform child in transform) {
			child.gameObject.SetActive(true);
		}
	}

	public void ChangeCamera (string cameraName) {
		// A repeat of the current name does nothing, so a move already running is not restarted.
		if (!cameraName.Equals(currentCameraName)) {
			currentCameraName = cameraName;
			// Stopping first keeps two coroutines from lerping the same transforms in opposite
			// directions.
			if (currentMoveCamera != null) {
				StopCoroutine(currentMoveCamera);
			}
			// Only the first view whose name matches is used. If none matches, currentCameraName
			// is still updated and the old move is stopped, so the rig stays where it halted.
			for (int i = 0; i < views.Count; i++) {
				if (cameraName.Equals(views[i].ViewName)) {
					// The coroutine gets a fresh view holding the four values, so later edits to
					// views do not change its goal.
					MenuCameraTool.MenuView view = new MenuCameraTool.MenuView();
					view.HorizontalRotation = views[i].HorizontalRotation;
					view.VerticalRotation = views[i].VerticalRotation;
					view.Zoom = views[i].Zoom;
					view.TargetPosition = views[i].TargetPosition;
					currentMoveCamera = MoveCamera(view);
					StartCoroutine(currentMoveCamera);
					return;
				}
			}
		}
	}

	private IEnumerator MoveCamera (MenuCameraTool.MenuView view) {
		// Waits one frame before the first step.
		yield return 0;
		// The loop ends only when the target, both rotations and the zoom are each within 0.05
		// of their goals, so a view at the same target still turns and zooms.
		while (Vector3.Distance(target.localPosition, view.TargetPosition) > 0.05f
			|| Quaternion.Angle(horizRotation.localRotation, Quaternion.Euler(view.HorizontalRotation)) > 0.05f
			|| Quaternion.Angle(vertRotation.localRotation, Quaternion.Euler(view.VerticalRotation)) > 0.05f
			|| Vector3.Distance(zoom.localPosition, new Vector3(0f, 0f, view.Zoom)) > 0.05f) {
			yield return 0;
			// The lerp factor is Time.deltaTime * damping. At 60 fps with damping 5 each step
			// covers about 8% of the remaining gap, so motion slows as it nears the goal.
			horizRotation.localRotation = Quaternion.Lerp(horizRotation.localRotation, Quaternion.Euler(view.HorizontalRotation), Time.deltaTime * damping);
			vertRotation.localRotation = Quaternion.Lerp(vertRotation.localRotation, Quaternion.Euler(view.VerticalRotation), Time.deltaTime * damping);
			zoom.localPosition = Vector3.Lerp(zoom.localPosition, new Vector3(0f, 0f, view.Zoom), Time.deltaTime * damping);
			target.localPosition = Vector3.Lerp(target.localPosition, view.TargetPosition, Time.deltaTime * damping);
			RaycastHit hit;
			// The ray starts 100 units above the camera and reaches 100 units down, so only ground
			// within that span counts. The camera is then kept 0.2 units above the hit point.
			if (Physics.Raycast(cam.position + Vector3.up * 100f, Vector3.down, out hit, 100f, mask)) {
				cam.position = hit.point + Vector3.up * 0.2f;
			}
			else {
				// With no hit in the mask, the camera returns to its parent's origin at the zoom
				// offset.
				cam.localPosition = Vector3.zero;
			}
		}
	}

	public void Load () {
		string xmlString;
		// The view file path depends on the current truck's object name, so each truck loads its
		// own views.
		TextAsset file = Resources.Load(TruckMainSlave.Instance.name + "/views") as TextAsset;
		xmlString = file.text;
		MenuCameraTool.MenuViewsJson menuViewsXml = JsonMapper.ToObject<MenuCameraTool.MenuViewsJson>(xmlString);
		// Old views are cleared, so a reload replaces them rather than appending.
		views.Clear();
		foreach (MenuCameraTool.MenuViewJson viewXml in menuViewsXml.MenuViews) {
			MenuCameraTool.MenuView newView = viewXml.Convert();
			views.Add(newView);
		}
		viewsCount = views.Count;
	}
}
