// The level part of MainScene: one small level. Ground tiles (Ground layer) get their colliders from
// the MeshColliderScheduler behind the loading bar; LevelManager, SetupLevel and GridBaker hold the
// level; a timed race and a challenge of three gates each, eight collectables, two secret goats, the
// goat master and its jail; the HUD (race messages and buttons, driving buttons with the analog
// throttle, minimap, nav marker, level completion, arrows, race stats) and the gameplay sounds. The
// driven truck is the garage's. It is built inactive and then started, as a loaded scene starts, so
// every Awake finds its inspector values.
using UnityEngine;
using static SceneParts;
using Objectives;

public static class LevelScene
{
	public static void Build()
	{
		GameObject level = new GameObject("Level");
		level.SetActive(false);

		LevelManager manager = Child(level, "LevelManager").AddComponent<LevelManager>();
		// Each array has four entries, one per level. Only the first level starts unlocked, and
		// each level counts one timed race, one challenge and two secrets.
		manager.timedRacesCounts = new[] { 1, 1, 1, 1 };
		manager.challengesCounts = new[] { 1, 1, 1, 1 };
		manager.secretsCounts = new[] { 2, 2, 2, 2 };
		manager.levelUnlocks = new[] { true, false, false, false };
		// The race flags object is switched off after its start and next flag children are made,
		// so it stays off when the level activates.
		manager.flags = Child(level, "RaceFlags").AddComponent<RaceFlags>();
		manager.flags.startFlag = Child(manager.flags.gameObject, "StartFlag").transform;
		manager.flags.nextFlag = Child(manager.flags.gameObject, "NextFlag").transform;
		manager.flags.gameObject.SetActive(false);

		// The loading screen gets two labels, a circle sprite and a 30-tick bar whose sprites all
		// start disabled. The whole object starts inactive, and the manager holds the GameObject,
		// not the LoadingWorld component.
		LoadingWorld loading = Child(level, "LoadingWorld").AddComponent<LoadingWorld>();
		loading.bw = Label(loading.gameObject, "BuildingWorld");
		loading.pw = Label(loading.gameObject, "PleaseWait");
		loading.circle = Child(loading.gameObject, "Circle").AddComponent<UISprite>();
		loading.bar = Child(loading.gameObject, "Bar");
		for (int i = 0; i < 30; i++)
			Child(loading.bar, "Tick" + i).AddComponent<UISprite>().enabled = false;
		loading.gameObject.SetActive(false);
		manager.loadingWorld = loading.gameObject;

		SetupLevel setup = Child(level, "SetupLevel").AddComponent<SetupLevel>();
		setup.dirt = new PhysicMaterial("Dirt");
		setup.goatJail = Child(level, "GoatJail").transform;
		// The goat jail sits at z -150, outside the tile rows at z ±100.
		setup.goatJail.position = new Vector3(0f, 0f, -150f);
		setup.redGate = new Material { name = "RedGate", color = Color.red };
		setup.greenGate = new Material { name = "GreenGate", color = Color.green };
		setup.orangeGate = new Material { name = "OrangeGate", color = new Color(1f, 0.5f, 0f) };
		setup.blueGate = new Material { name = "BlueGate", color = Color.blue };
		setup.whiteGate = new Material { name = "WhiteGate", color = Color.white };

		// Cell is made under the GridBaker object before that object gets its GridBaker. The baker
		// is reached through the cell's parent transform.
		GridBakerCell cell = Child(Child(level, "GridBaker"), "Cell").AddComponent<GridBakerCell>();
		cell.high = Child(cell.gameObject, "High");
		cell.low = Child(cell.gameObject, "Low");
		cell.fill = Child(cell.gameObject, "Fill");
		cell.transform.parent.gameObject.AddComponent<GridBaker>();

		GameObject world = Child(level, "World");
		// i / 2 picks the column and i % 2 the row. For example, i = 0 gives (-400, 0, -100), i =
		// 1 gives (-400, 0, 100) and i = 9 gives (400, 0, 100). Each mesh's two vertices span 200
		// in x and z, matching the 200 spacing, so the ten tiles cover x -500 to 500 and z -200 to
		// 200.
		for (int i = 0; i < 10; i++)
		{
			GameObject tile = Child(world, "Ground" + i);
			tile.layer = LayerMask.NameToLayer("Ground");
			tile.transform.position = new Vector3(-400f + 200f * (i / 2), 0f, i % 2 == 0 ? -100f : 100f);
			tile.AddComponent<MeshFilter>().sharedMesh = new Mesh { name = "Ground", vertices = new[] { new Vector3(-100f, -1f, -100f), new Vector3(100f, 0f, 100f) } };
		}
		// The scheduler is added only after all ten tiles exist under World.
		world.AddComponent<MeshColliderScheduler>();

		// The timed race runs along z 0 and the challenge along z 100, so their gates never
		// overlap.
		Race<TimedGate>(level, "TimedRace1", ObjectiveType.TimedGate, 0f);
		Race<ChallengeGate>(level, "Challenge1", ObjectiveType.ChallengeGate, 100f);
		for (int i = 1; i <= 8; i++)
			Trigger(level, "Collectable" + i, new Vector3(-250f + 50f * i, 1f, -50f)).AddComponent<Collectable>().singularID = i;
		for (int i = 1; i <= 2; i++)
		{
			// Goat 1 is at z 50 and goat 2 at z -100, both at x -200. Each object carries both a
			// Goat and a SecretCollectable with id 1 or 2.
			GameObject goat = Trigger(level, "SecretGoat" + i, new Vector3(-200f, 1f, i == 1 ? 50f : -100f));
			goat.AddComponent<Goat>();
			goat.AddComponent<SecretCollectable>().singularID = i;
		}
		GameObject goatMaster = Child(level, "GoatMaster");
		goatMaster.AddComponent<Rigidbody>().isKinematic = true;
		goatMaster.AddComponent<GoatMaster>();
		Child(level, "Winch").AddComponent<Winch>();

		GameObject arrow = Child(level, "NextGateArrow");
		arrow.AddComponent<TweenPosition>().enabled = false;
		arrow.AddComponent<UIPlayTween>();
		// The arrow's tween starts disabled, and the arrow uses the same Ground-layer mask as the
		// cameras.
		arrow.AddComponent<NextGateArrow>().layerMask = 1 << LayerMask.NameToLayer("Ground");

		GameplaySounds sounds = Child(level, "GameplaySounds").AddComponent<GameplaySounds>();
		sounds.collectable = Clip("Collectable", 0.1f);
		sounds.secret = Clip("Secret", 0.1f);
		sounds.finishGate = Clip("FinishGate", 0.1f);
		sounds.intermediateGate = Clip("IntermediateGate", 0.1f);
		sounds.rollIntoObjective = Clip("RollIntoObjective", 0.1f);
		sounds.countdown = Clip("Countdown", 0.1f);
		sounds.goButton = Clip("GoButton", 0.1f);
		sounds.iap = Clip("Iap", 0.1f);

		BuildHud(level);
		// Activation comes after BuildHud, so the HUD's components are already in place when every
		// component under Level first wakes.
		level.SetActive(true);
	}

	static void BuildHud(GameObject level)
	{
		GameObject hud = Child(level, "HUD");
		// The HUD root sits 5000 units above the origin, well above the ground tiles at y 0.
		hud.transform.position = new Vector3(0f, 5000f, 0f);
		Child(hud, "UICamera").AddComponent<Camera>().gameObject.AddComponent<UICamera>();

		OnScreenMessageManager messages = hud.AddComponent<OnScreenMessageManager>();
		messages.trophyButton = Button(hud, "Trophy");
		messages.moneyCollectedMessage = Tweened(Label(hud, "MoneyCollected"));
		messages.multiplierMessage = Tweened(Label(hud, "MultiplierMessage"));
		messages.startRace = Button(hud, "StartRace");
		messages.startRace.gameObject.AddComponent<UIPlayTween>();
		messages.mainMenuButton = Button(hud, "MainMenu");
		// The pause panel holds the Stop, Restart and Resume buttons and starts inactive. The
		// countdown label is likewise made and then hidden.
		messages.pausedRace = Child(hud, "PausedRace");
		messages.pausedRace.AddComponent<UIOnScreenControlTransitions>();
		messages.stopRace = Button(messages.pausedRace, "Stop");
		messages.restartRace = Button(messages.pausedRace, "Restart");
		messages.resumeRace = Button(messages.pausedRace, "Resume");
		messages.pausedRace.SetActive(false);
		messages.countdown = Tweened(Label(hud, "Countdown"));
		messages.countdown.gameObject.SetActive(false);
		messages.moneyLabel = Label(Child(hud, "Money"), "MoneyLabel");
		messages.moneyButton = Button(hud, "MoneyButton");
		messages.multiplierLabel = Label(Child(hud, "Multiplier"), "MultiplierLabel");
		messages.multiplierButton = Button(hud, "MultiplierButton");
		messages.cameraNumberLabel = Label(hud, "CameraNumber");
		// TruckCameras.Instance is read while building, so the camera rig must already be
		// available when this runs.
		Button(hud, "CameraButton").onClick.Add(new EventDelegate(TruckCameras.Instance.NextCamera));
		messages.multiplierMessageDialog = Child(hud, "MultiplierDialog");
		messages.multiplierMessageClose = Button(messages.multiplierMessageDialog, "Close");
		messages.multiplierMessageDialog.SetActive(false);

		ControlButtons controls = Child(hud, "ControlButtons").AddComponent<ControlButtons>();
		controls.endChallengeButton = Button(controls.gameObject, "EndChallenge");
		// End Challenge starts hidden, and the analog throttle gets both of its sliders and a
		// reference back to the ControlButtons it sits under.
		controls.endChallengeButton.gameObject.SetActive(false);
		controls.resetButton = Button(controls.gameObject, "Reset");
		Child(controls.gameObject, "EBrake").AddComponent<EBrakebutton>();
		AnalogThrottle throttle = Child(controls.gameObject, "AnalogThrottle").AddComponent<AnalogThrottle>();
		throttle.slider = Child(throttle.gameObject, "Meter").AddComponent<UISlider>();
		throttle.scrollBar = Child(throttle.gameObject, "ScrollBar").AddComponent<UISlider>();
		throttle.controlButtons = controls;

		GameObject mapObject = Child(hud, "Minimap");
		mapObject.transform.localPosition = new Vector3(0f, 0f, 10f);
		Minimap map = mapObject.AddComponent<Minimap>();
		map.panel = mapObject.AddComponent<UIPanel>();
		map.mapAndMarkersPanel = Child(mapObject, "MapAndMarkersPanel").AddComponent<UIPanel>();
		map.mapAndMarkers = Child(map.mapAndMarkersPanel.gameObject, "MapAndMarkers").transform;
		map.mapSprite = Child(map.mapAndMarkers.gameObject, "Map").AddComponent<UITexture>();
		// There are two markers each for timed and challenge gates and eight for collectables,
		// matching the eight collectables built above.
		map.timedGateParent = Markers(map.mapAndMarkers, "TimedGateMarkers", 2);
		map.challengeGateParent = Markers(map.mapAndMarkers, "ChallengeGateMarkers", 2);
		map.collectableParent = Markers(map.mapAndMarkers, "CollectableMarkers", 8);
		map.arrow = Child(map.mapAndMarkers.gameObject, "Arrow").transform;
		map.navMarker = Child(map.mapAndMarkers.gameObject, "NavMarkerIcon").transform;
		map.remainingTimedLabel = Label(mapObject, "TimedDone");
		map.remainingChallengeLabel = Label(mapObject, "ChallengesDone");
		map.secretsLabel = Label(mapObject, "SecretsDone");
		map.markerButton = Child(mapObject, "MarkerButton");
		map.slider = Child(mapObject, "AlphaSlider").AddComponent<UISlider>();
		// There are four 512-by-512 map textures, one per level, matching the four-entry arrays on
		// LevelManager.
		map.level1 = new Texture2D(512, 512) { name = "Level1Map" };
		map.level2 = new Texture2D(512, 512) { name = "Level2Map" };
		map.level3 = new Texture2D(512, 512) { name = "Level3Map" };
		map.level4 = new Texture2D(512, 512) { name = "Level4Map" };
		map.uiDrag = Child(map.mapAndMarkersPanel.gameObject, "Drag").AddComponent<UIDragScrollView>();
		// The drag area needs a collider to receive input; it is a trigger, so it does not touch
		// physics.
		map.uiDrag.gameObject.AddComponent<BoxCollider>().isTrigger = true;
		map.zoomIn = Button(mapObject, "ZoomIn");
		map.zoomOut = Button(mapObject, "ZoomOut");
		map.lockToArrow = Button(mapObject, "LockToArrow");
		Child(map.zoomIn.gameObject, "Icon").AddComponent<UISprite>();
		Child(map.zoomOut.gameObject, "Icon").AddComponent<UISprite>();
		map.locked = Child(map.lockToArrow.gameObject, "Locked");
		map.unlocked = Child(map.lockToArrow.gameObject, "Unlocked");
		map.bgWithLock = Child(mapObject, "BackgroundWithLock");
		map.bgWithNoLock = Child(mapObject, "BackgroundWithNoLock");
		map.newChallengeColor = Color.green;
		map.newTimedColor = Color.blue;
		map.completedChallengeColor = Color.red;
		map.completedTimedColor = new Color(1f, 0.5f, 0f);
		map.cashedOutColor = Color.grey;
		// The HUD's Map button calls map.Show, and the minimap's own Close button calls map.Hide.
		Button(hud, "MapButton").onClick.Add(new EventDelegate(map.Show));
		Button(mapObject, "Close").onClick.Add(new EventDelegate(map.Hide));

		NavMarker nav = Child(hud, "NavMarker").AddComponent<NavMarker>();
		nav.placeOnOffButton = Button(nav.gameObject, "PlaceOnOff");
		// The nav marker shares the minimap's texture and its NavMarkerIcon object, which starts
		// hidden.
		nav.uiTexture = map.mapSprite;
		nav.markerIcon = map.navMarker.gameObject;
		nav.markerIcon.SetActive(false);
		// The physical marker is a trigger at the world origin under Level, not under the HUD. It
		// starts inactive, as does the Highlight button.
		nav.markerPhysical = Trigger(level, "NavMarkerPhysical", Vector3.zero);
		nav.markerPhysical.AddComponent<NavMarkerCollision>();
		nav.markerPhysical.SetActive(false);
		nav.markerOn = Child(nav.gameObject, "MarkerOn");
		nav.markerOff = Child(nav.gameObject, "MarkerOff");
		nav.highlightButton = Button(mapObject, "Highlight");
		nav.highlightButton.gameObject.SetActive(false);
		nav.flasher = Child(nav.gameObject, "Flasher").AddComponent<UISprite>();
		nav.layerMask = 1 << LayerMask.NameToLayer("Ground");

		LevelSelectCompletion completion = Child(hud, "LevelSelectCompletion").AddComponent<LevelSelectCompletion>();
		completion.remainingTimedLabel = Label(completion.gameObject, "TimedDone");
		completion.remainingChallengeLabel = Label(completion.gameObject, "ChallengesDone");
		completion.secretsLabel = Label(completion.gameObject, "SecretsDone");

		Child(hud, "ObjectiveArrow").AddComponent<UIPlayTween>().gameObject.AddComponent<ObjectiveArrow>();
		CurrentObjectiveStatsGUI stats = Child(hud, "ObjectiveStats").AddComponent<CurrentObjectiveStatsGUI>();
		stats.gatesLabel = Label(stats.gameObject, "Gates");
		stats.timeLabel = Label(stats.gameObject, "Time");
		// Both stat labels start inactive.
		stats.gatesLabel.gameObject.SetActive(false);
		stats.timeLabel.gameObject.SetActive(false);
	}

	/// <summary>Three gates along x at 50, 100 and 200; the first starts the race and the last finishes it.</summary>
	static void Race<T>(GameObject level, string name, ObjectiveType type, float z) where T : GateObjective
	{
		GameObject race = Child(level, name);
		for (int id = 1; id <= 3; id++)
		{
			// Gate 3 is placed at x 200; the others at 50 × id.
			GameObject go = Trigger(race, name + "Gate" + id, new Vector3(id == 3 ? 200f : 50f * id, 1f, z));
			go.AddComponent<MeshRenderer>();
			T gate = go.AddComponent<T>();
			gate.gateID = id;
			gate.GroupID = 1;
			gate.gateType = type;
			gate.isStart = id == 1;
			gate.isFinish = id == 3;
			// Only the start gate gets the start icon, number label and money label. Timed gates
			// also get a par time label.
			if (!gate.isStart)
				continue;
			gate.startIcon = Child(go, "StartIcon");
			gate.startIcon.AddComponent<UISprite>();
			gate.objectiveNumberLabel = Label(go, "Number");
			// The non-timed branch reaches ChallengeGate through "as". Build calls Race only with
			// TimedGate and ChallengeGate.
			if (gate is TimedGate timed)
			{
				timed.parTimeLabel = Label(go, "ParTime");
				timed.moneyValueLabel = Label(go, "MoneyValue");
			}
			else
				(gate as ChallengeGate).moneyValueLabel = Label(go, "MoneyValue");
		}
	}

	/// <summary>
	/// Each marker gets a sprite, a MinimapMarker and a "Number" label. The holder's transform is
	/// returned for the Minimap's parent fields.
	/// </summary>
	static Transform Markers(Transform parent, string name, int count)
	{
		GameObject markers = Child(parent.gameObject, name);
		for (int i = 0; i < count; i++)
		{
			GameObject marker = Child(markers, "Marker" + i);
			marker.AddComponent<UISprite>();
			marker.AddComponent<MinimapMarker>();
			Label(marker, "Number");
		}
		return markers.transform;
	}

	static GameObject Trigger(GameObject parent, string name, Vector3 position)
	{
		GameObject go = Child(parent, name);
		go.transform.position = position;
		BoxCollider box = go.AddComponent<BoxCollider>();
		// A 4 by 10 by 10 box set in world position. It spans 2 units either side in x and 5 in y
		// and z.
		box.size = new Vector3(4f, 10f, 10f);
		box.isTrigger = true;
		return go;
	}

	static UILabel Tweened(UILabel label)
	{
		// The label's TweenPosition starts disabled next to a UIPlayTween, and the same label is
		// returned so calls can nest.
		label.gameObject.AddComponent<TweenPosition>().enabled = false;
		label.gameObject.AddComponent<UIPlayTween>();
		return label;
	}
}
