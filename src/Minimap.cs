/*
 * Drives the in-game map. The player arrow follows the truck, and gate and collectable markers are
 * placed from objective positions. Zoom runs 1×, 2× and 4× with panning clamped to the zoomed
 * area. An optional lock keeps the view centred on the arrow. Start wires the buttons, gathers
 * marker children and hides the map. Init then waits for the level to load before setting the
 * texture, counters, marker positions and colours. Show and Hide toggle the panels and drag
 * collider together.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Minimap : MonoBehaviour {
	private static Minimap instance;

	public Transform timedGateParent;
	/// <summary>
	/// Filled in Start from the children of the matching parent, in hierarchy order; index i is
	/// paired with the i-th objective of that kind.
	/// </summary>
	private List<Transform> timedGateMarkers = new List<Transform>();
	public Transform challengeGateParent;
	private List<Transform> challengeGateMarkers = new List<Transform>();
	public Transform collectableParent;
	private List<Transform> collectableMarkers = new List<Transform>();
	public UILabel remainingTimedLabel;
	public UILabel remainingChallengeLabel;
	public UILabel secretsLabel;
	public GameObject markerButton;
	public Transform arrow;
	public Transform navMarker;
	public float arrowOffset;

	public Color newChallengeColor;
	public Color newTimedColor;
	public Color completedChallengeColor;
	public Color completedTimedColor;
	public Color cashedOutColor;

	public UITexture mapSprite;
	/// <summary>
	/// Only 1, 2 and 4 are reached through ZoomIn and ZoomOut.
	/// </summary>
	public float currentScale = 1f;
	public UISlider slider;

	public Texture2D level1;
	public Texture2D level2;
	public Texture2D level3;
	public Texture2D level4;

	public UIPanel panel;
	[Space (10)]
	public UIPanel mapAndMarkersPanel;
	public UIDragScrollView uiDrag;
	public UIButton zoomIn;
	public UIButton zoomOut;
	public UIButton lockToArrow;
	public GameObject locked;
	public GameObject unlocked;
	public GameObject bgWithLock;
	public GameObject bgWithNoLock;
	public Transform mapAndMarkers;
	public bool lockedToArrow;

	public static Minimap Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType<Minimap>();
			}
			return instance;
		}
	}

	void Awake () {
		instance = this;
	}

	void OnEnable () {
		// Panning is re-clamped after every drag only while this component is enabled.
		uiDrag.OnWasDragged += ConstrainPanning;
	}

	void OnDisable () {
		uiDrag.OnWasDragged -= ConstrainPanning;
	}

	void ConstrainPanning () {
		// At 1× the whole map fits, so panning is reset to centre.
		if (currentScale == 1f) {
			mapAndMarkersPanel.clipOffset = Vector2.zero;
			mapAndMarkersPanel.transform.localPosition = new Vector3(0f, 0f, 100f);
		}
		else {
			var clip = mapAndMarkersPanel.clipOffset;
			// The clip offset is clamped to ±250 × scale on each axis, e.g. ±500 at 2× and ±1000
			// at 4×.
			if (mapAndMarkersPanel.clipOffset.x < -250F * currentScale) {
				clip.x = -250f * currentScale;
			}
			else if (mapAndMarkersPanel.clipOffset.x > 250F * currentScale) {
				clip.x = 250F * currentScale;
			}
			if (mapAndMarkersPanel.clipOffset.y < -250F * currentScale) {
				clip.y = -250F * currentScale;
			}
			else if (mapAndMarkersPanel.clipOffset.y > 250F * currentScale) {
				clip.y = 250F * currentScale;
			}
			mapAndMarkersPanel.clipOffset = clip;
			// The panel moves opposite to the clip offset, so clipped content stays aligned with
			// the panel.
			mapAndMarkersPanel.transform.localPosition = new Vector3(-mapAndMarkersPanel.clipOffset.x, -mapAndMarkersPanel.clipOffset.y, 100f);
		}
	}

	void ZoomIn () {
		// Doubling from 1 stops at 4; pressing again at 4 keeps the scale but reapplies the rest.
		if (currentScale < 4f) {
			currentScale *= 2f;
		}
		UISprite[] zoomOutSprites = zoomOut.GetComponentsInChildren<UISprite>();
		foreach (UISprite sprite in zoomOutSprites) {
			sprite.color = Color.white;
		}
		mapAndMarkers.localScale = Vector3.one * currentScale;
		// Arrow and nav marker are scaled by the inverse, so their on-screen size stays constant
		// as the map grows.
		arrow.localScale = Vector3.one * (1f / currentScale);
		navMarker.localScale = Vector3.one * (1f / currentScale);
		NGUITools.SetActive(lockToArrow.gameObject, true);
		NGUITools.SetActive(bgWithLock, true);
		NGUITools.SetActive(bgWithNoLock, false);
		if (currentScale > 1f) {
			TurnOnNumbers();
		}
		// Greys the zoom-in button once the maximum is reached.
		if (currentScale == 4f) {
			UISprite[] zoomInSprites = zoomIn.GetComponentsInChildren<UISprite>();
			foreach (UISprite sprite in zoomInSprites) {
				sprite.color = Color.grey;
			}
		}
	}

	void ZoomOut () {
		// Numbers hide when leaving 2×, because the next scale is 1×.
		if (currentScale == 2f) {
			TurnOffNumbers();
		}
		UISprite[] zoomInSprites = zoomIn.GetComponentsInChildren<UISprite>();
		foreach (UISprite sprite in zoomInSprites) {
			sprite.color = Color.white;
		}
		if (currentScale > 1f) {
			// Halving then re-clamps panning to the smaller range; going 2→1 recentres through the
			// 1× branch of ConstrainPanning.
			currentScale *= 0.5f;
			NGUITools.SetActive(lockToArrow.gameObject, true);
			NGUITools.SetActive(bgWithLock, true);
			NGUITools.SetActive(bgWithNoLock, false);
			ConstrainPanning();
		}
		else {
			NGUITools.SetActive(lockToArrow.gameObject, false);
			NGUITools.SetActive(bgWithLock, false);
			NGUITools.SetActive(bgWithNoLock, true);
			mapAndMarkersPanel.clipOffset = Vector2.zero;
			mapAndMarkersPanel.transform.localPosition = new Vector3(0f, 0f, 100f);
		}
		// Checked after halving, so a step from 2 to 1 also greys the zoom-out button and hides
		// the lock.
		if (currentScale == 1f) {
			NGUITools.SetActive(lockToArrow.gameObject, false);
			NGUITools.SetActive(bgWithLock, false);
			NGUITools.SetActive(bgWithNoLock, true);
			UISprite[] zoomOutSprites = zoomOut.GetComponentsInChildren<UISprite>();
			foreach (UISprite sprite in zoomOutSprites) {
				sprite.color = Color.grey;
			}
		}
		mapAndMarkers.localScale = Vector3.one * currentScale;
		arrow.localScale = Vector3.one * (1f / currentScale);
		navMarker.localScale = Vector3.one * (1f / currentScale);
	}

	void LockToArrow () {
		lockedToArrow = !lockedToArrow;
		NGUITools.SetActive(unlocked, !lockedToArrow);
		NGUITools.SetActive(locked, lockedToArrow);
	}

	// Use this for initialization
	void Start () {
		zoomIn.onClick.Add(new EventDelegate(ZoomIn));
		zoomOut.onClick.Add(new EventDelegate(ZoomOut));
		lockToArrow.onClick.Add(new EventDelegate(LockToArrow));
		NGUITools.SetActive(unlocked, !lockedToArrow);
		NGUITools.SetActive(locked, lockedToArrow);
		// At the default scale of 1, this puts the map into its unzoomed state: lock hidden,
		// panning centred, zoom-out greyed.
		ZoomOut();

		foreach (Transform markerTrans in timedGateParent) {
			timedGateMarkers.Add(markerTrans);
		}
		foreach (Transform markerTrans in challengeGateParent) {
			challengeGateMarkers.Add(markerTrans);
		}
		foreach (Transform markerTrans in collectableParent) {
			collectableMarkers.Add(markerTrans);
		}
		// The slider starts from the texture's current alpha so the two agree.
		slider.value = mapSprite.color.a;
		Hide();
	}
	
	// Update is called once per frame
	void Update () {
		// The world X and Z of the truck become map X and Y, both negated. The arrow is then
		// pushed along its own right axis by arrowOffset / currentScale, which keeps the offset
		// the same on screen at any zoom.
		arrow.localPosition = new Vector3(-TruckMainSlave.Instance.transform.localPosition.x, -TruckMainSlave.Instance.transform.localPosition.z, 0f) + arrow.right * (arrowOffset / currentScale);
		// The truck's yaw becomes the arrow's Z rotation, negated and shifted by 90 degrees.
		arrow.localRotation = Quaternion.Euler(0f, 0f, -TruckMainSlave.Instance.transform.localRotation.eulerAngles.y - 90f);
		if (lockedToArrow && currentScale > 1f) {
			// When locked and zoomed, the view follows the arrow. At 2× with the arrow at (100,
			// 50), the clip offset becomes (-50, -25) and the panel moves to (50, 25).
			mapAndMarkersPanel.clipOffset = new Vector2(-arrow.localPosition.x * (currentScale / 4f), -arrow.localPosition.y * (currentScale / 4f));
			mapAndMarkersPanel.transform.localPosition = new Vector3(arrow.localPosition.x * (currentScale / 4f), arrow.localPosition.y * (currentScale / 4f), 100f);
		}
	}

	public void SliderChanged () {
		// Alpha is clamped between 0.01 and 1, so the slider at zero still leaves the map faintly
		// visible.
		mapSprite.color = new Color(1f, 1f, 1f, Mathf.Clamp(slider.value, 0.01f, 1f));
	}

	IEnumerator ShowStuff () {
		yield return new WaitForSeconds(10f);
		Show();
	}

	public Color GetMarkerColor (ObjectiveState.ObjectiveStates state, Objectives.ObjectiveType type) {
		// A new Color is all zeros, so combinations not matched below give a fully transparent
		// colour. CashedOut uses one colour for every type.
		Color color = new Color();
		switch (state) {
		case ObjectiveState.ObjectiveStates.Completed:
			if (type == Objectives.ObjectiveType.ChallengeGate) {
				color = completedChallengeColor;
			}
			else if (type == Objectives.ObjectiveType.TimedGate) {
				color = completedTimedColor;
			}
			break;
		case ObjectiveState.ObjectiveStates.CashedOut:
			color = cashedOutColor;
			break;
		case ObjectiveState.ObjectiveStates.New:
			if (type == Objectives.ObjectiveType.ChallengeGate) {
				color = newChallengeColor;
			}
			else if (type == Objectives.ObjectiveType.TimedGate) {
				color = newTimedColor;
			}
			break;
		}
		return color;
	}

	public void Show () {
		panel.enabled = true;
		mapAndMarkersPanel.enabled = true;
		uiDrag.GetComponent<BoxCollider>().enabled = true;
		markerButton.SetActive(true);
	}

	public void Hide () {
		panel.enabled = false;
		mapAndMarkersPanel.enabled = false;
		uiDrag.GetComponent<BoxCollider>().enabled = false;
		markerButton.SetActive(false);
	}

	public void Init () {
		StartCoroutine(InitIE());
	}

	IEnumerator InitIE () {
		// Waits until SetupLevel exists and reports the level loaded, then one more frame before
		// reading objectives.
		while (!SetupLevel.Instance || !SetupLevel.Instance.isLevelLoaded) {
			yield return 0;
		}
		yield return 0;
		// Level names other than these four leave the current texture unchanged.
		if (LevelManager.Instance.currentLevel.Equals("Level1")) {
			mapSprite.mainTexture = level1;
		}
		else if (LevelManager.Instance.currentLevel.Equals("Level2")) {
			mapSprite.mainTexture = level2;
		}
		else if (LevelManager.Instance.currentLevel.Equals("Level3")) {
			mapSprite.mainTexture = level3;
		}
		else if (LevelManager.Instance.currentLevel.Equals("Level4")) {
			mapSprite.mainTexture = level4;
		}
		// Creates the shared objective state if none exists before loading this level's saved
		// states.
		if (Objectives.ObjectiveManager.objectiveStates == null) {
			Objectives.ObjectiveManager.objectiveStates = new ObjectiveState();
		}
		Objectives.ObjectiveManager.objectiveStates.LoadObjectiveStates(LevelManager.Instance.currentLevel);

		// Each label shows completed over total for the current level, e.g. "2/5".
		secretsLabel.text = Objectives.ObjectiveManager.objectiveStates.secretsCompleted + "/" + LevelManager.Instance.GetSecretsCount(LevelManager.Instance.currentLevel);
		remainingTimedLabel.text = Objectives.ObjectiveManager.objectiveStates.timedRacesCompleted + "/" + LevelManager.Instance.GetTimedRacesCount(LevelManager.Instance.currentLevel);
		remainingChallengeLabel.text = Objectives.ObjectiveManager.objectiveStates.challengesCompleted + "/" + LevelManager.Instance.GetChallengesCount(LevelManager.Instance.currentLevel);

		for (int i = 0; i < timedGateMarkers.Count; i++) {
			// Markers beyond the number of timed gates are parked at y -5000, outside the visible
			// map.
			if (i <= Objectives.ObjectiveManager.startTimedGates.Count - 1) {
				timedGateMarkers[i].localPosition = new Vector3(-Objectives.ObjectiveManager.startTimedGates[i].transform.localPosition.x, -Objectives.ObjectiveManager.startTimedGates[i].transform.localPosition.z, 0f);
				timedGateMarkers[i].GetComponent<MinimapMarker>().number.text = (i + 1).ToString();
				// The i-th marker takes its colour from the i-th timed race state, so both lists
				// must line up with the gate list.
				timedGateMarkers[i].GetComponent<MinimapMarker>().icon.color = GetMarkerColor(Objectives.ObjectiveManager.objectiveStates.timedRaces[i].objectiveState, Objectives.ObjectiveType.TimedGate);
			}
			else {
				timedGateMarkers[i].localPosition = new Vector3(0f, -5000f, 0f);
			}
		}
		for (int i = 0; i < challengeGateMarkers.Count; i++) {
			if (i <= Objectives.ObjectiveManager.startChallengeGates.Count - 1) {
				challengeGateMarkers[i].localPosition = new Vector3(-Objectives.ObjectiveManager.startChallengeGates[i].transform.localPosition.x, -Objectives.ObjectiveManager.startChallengeGates[i].transform.localPosition.z, 0f);
				challengeGateMarkers[i].GetComponent<MinimapMarker>().number.text = (i + 1).ToString();
				challengeGateMarkers[i].GetComponent<MinimapMarker>().icon.color = GetMarkerColor(Objectives.ObjectiveManager.objectiveStates.challenges[i].objectiveState, Objectives.ObjectiveType.ChallengeGate);
			}
			else {
				challengeGateMarkers[i].localPosition = new Vector3(0f, -5000f, 0f);
			}
		}
		for (int i = 0; i < collectableMarkers.Count; i++) {
			// Collectables are shown only while still active; collected or missing ones are parked
			// off the map.
			if (i <= Objectives.ObjectiveManager.Collectables.Count - 1 && Objectives.ObjectiveManager.Collectables[i].GetComponent<Objectives.Collectable>().isActive) {
				collectableMarkers[i].localPosition = new Vector3(-Objectives.ObjectiveManager.Collectables[i].transform.localPosition.x, -Objectives.ObjectiveManager.Collectables[i].transform.localPosition.z, 0f);
			}
			else {
				collectableMarkers[i].localPosition = new Vector3(0f, -5000f, 0f);
			}
		}

		// Restores number visibility to match the current zoom, since Init may run after zooming.
		if (currentScale > 1f) {
			TurnOnNumbers();
		}
		else {
			TurnOffNumbers();
		}
	}

	public void TurnOffNumbers () {
		for (int i = 0; i < timedGateMarkers.Count; i++) {
			// Only markers paired with a gate are touched; parked markers keep their label state.
			if (i <= Objectives.ObjectiveManager.startTimedGates.Count - 1) {
				timedGateMarkers[i].GetComponent<MinimapMarker>().number.enabled = false;
			}
		}
		for (int i = 0; i < challengeGateMarkers.Count; i++) {
			if (i <= Objectives.ObjectiveManager.startChallengeGates.Count - 1) {
				challengeGateMarkers[i].GetComponent<MinimapMarker>().number.enabled = false;
			}
		}
	}

	public void TurnOnNumbers () {
		for (int i = 0; i < timedGateMarkers.Count; i++) {
			if (i <= Objectives.ObjectiveManager.startTimedGates.Count - 1) {
				timedGateMarkers[i].GetComponent<MinimapMarker>().number.enabled = true;
			}
		}
		for (int i = 0; i < challengeGateMarkers.Count; i++) {
			if (i <= Objectives.ObjectiveManager.startChallengeGates.Count - 1) {
				challengeGateMarkers[i].GetComponent<MinimapMarker>().number.enabled = true;
			}
		}	
	}
}
