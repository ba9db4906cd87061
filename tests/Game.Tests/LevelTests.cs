/*
 * Plays MainScene's level through EngineLoop and checks the level load, timed races, challenges,
 * collectables, secrets, the minimap, the nav marker and the analog throttle. Level wipes saved
 * state, resets ObjectiveManager's static gate state, optionally seeds the Level1 objective save
 * string and loads the scene. Drive places the truck and moves it at 25 m/s towards a point for
 * just the time needed to reach it, so gates and pickups are hit by movement through the frame
 * loop. Saved states read timed|challenge|secrets, each a comma list, for example "0|0|1,0" after
 * the first secret.
 */
using System.Collections.Generic;
using UnityEngine;
using Objectives;
using Xunit;
using static Game.Tests.World;

namespace Game.Tests
{
	/// <summary>J17 level load, J18 objectives, J19 minimap and nav marker, J21 analog throttle, in MainScene's level with the garage's truck.</summary>
	public class LevelTests
	{
		static Rigidbody Truck { get { return TruckMainSlave.Instance.rigidbody; } }
		static OnScreenMessageManager Messages { get { return OnScreenMessageManager.Instance; } }
		/// <summary>
		/// Gate i of level index 0 in ObjectiveManager's list.
		/// </summary>
		static TimedGate Timed(int i) { return ObjectiveManager.TimedGates[0][i]; }
		static ChallengeGate Challenge(int i) { return ObjectiveManager.ChallengeGates[0][i]; }

		static void Level(string savedStates = null)
		{
			World.Fresh();
			// Static gate state is reset so that one test's race does not carry into the next.
			ObjectiveManager.nextGateID = 1;
			ObjectiveManager.currentLap = 0;
			ObjectiveManager.isGateObjectiveActive = false;
			if (savedStates != null)
				SaveManager.SaveObjectiveStates("Level1", savedStates);
			MainScene();
			EngineLoop.Run(0.2f);
		}

		/// <summary>Moves the truck from one point to another at 25 m/s with the frame loop, then stops it.</summary>
		static void Drive(Vector3 from, Vector3 to)
		{
			Truck.transform.position = from;
			Truck.velocity = (to - from).normalized * 25f;
			// The run time is distance over 25, for example 10 m from x 40 to 50 takes 0.4 s.
			EngineLoop.Run((to - from).magnitude / 25f);
			Truck.velocity = Vector3.zero;
		}

		/// <summary>Rolls into the start gate of the race at z, takes the offer and waits for GO.</summary>
		static void StartRace(float z, float countdown)
		{
			// Rolling from x 40 to 50 on the race's z line brings up the start offer that is
			// clicked next.
			Drive(new Vector3(40f, 1f, z), new Vector3(50f, 1f, z));
			Click(Messages.startRace);
			EngineLoop.Run(countdown);
		}

		[Fact]
		public void LevelLoadHoldsTheTruckFillsTheBarAddsCollidersThenSetsTheObjectives()
		{
			World.Fresh();
			Scenes.Register();
			// Scenes are registered and the level is loaded directly, so its load can be watched
			// frame by frame.
			Application.LoadLevel("MainScene");
			GameObject loading = LevelManager.Instance.loadingWorld;
			Assert.True(Truck.isKinematic);
			Assert.True(loading.activeSelf);

			EngineLoop.Step();
			// After one frame, 5 mesh colliders exist and 15 ticks are lit while the level is
			// still loading.
			Assert.Equal(5, Object.FindObjectsOfType<MeshCollider>().Length);
			Assert.Equal(15, System.Array.FindAll(loading.GetComponentsInChildren<UISprite>(), s => s.enabled && s.name.StartsWith("Tick")).Length);
			Assert.False(SetupLevel.Instance.isLevelLoaded);

			EngineLoop.Run(0.1f);
			// After 0.1 s all 10 colliders exist with the dirt material, the loading screen is
			// gone and the truck is no longer kinematic.
			Assert.Equal(10, Object.FindObjectsOfType<MeshCollider>().Length);
			Assert.Same(SetupLevel.Instance.dirt, Object.FindObjectOfType<MeshCollider>().sharedMaterial);
			Assert.True(SetupLevel.Instance.isLevelLoaded);
			Assert.False(loading.activeSelf);
			Assert.False(Truck.isKinematic);
			// Only the first timed gate is shown at first; later gates and the other challenges
			// are hidden.
			Assert.True(Timed(0).gameObject.activeSelf && !Timed(1).gameObject.activeSelf && !Challenge(2).gameObject.activeSelf);
			Assert.Same(SetupLevel.Instance.blueGate, Timed(0).renderer.sharedMaterial);
			Assert.Same(SetupLevel.Instance.greenGate, Challenge(0).renderer.sharedMaterial);
		}

		[Fact]
		public void TimedRaceFromItsStartGateToTheFinishPaysSavesAndColours()
		{
			Level();
			int money = MoneyManager.CurrentMoney;
			Drive(new Vector3(40f, 1f, 0f), new Vector3(50f, 1f, 0f));
			Assert.True(Messages.startRace.gameObject.activeSelf);

			Click(Messages.startRace);
			// 1.1 s into the countdown, the clutch is held at 0 and the truck has been placed at
			// (50,4,0).
			EngineLoop.Run(1.1f);
			Assert.True(TruckMainSlave.Instance.carController.isClutchHeldByGame);
			Assert.Equal(0f, TruckMainSlave.Instance.drivetrain.clutch.GetClutchPosition());
			Assert.Equal("3", Messages.countdown.text);
			Assert.Equal(new Vector3(50f, 4f, 0f), Truck.position);
			Assert.True(Timed(2).gameObject.activeSelf);
			Assert.Same(SetupLevel.Instance.blueGate, Timed(1).renderer.material);

			// 3 s later the countdown reads GO!, the clutch is back at 1 and no constraints
			// remain.
			EngineLoop.Run(3f);
			Assert.Equal("GO!", Messages.countdown.text);
			Assert.False(TruckMainSlave.Instance.carController.isClutchHeldByGame);
			Assert.Equal(1f, TruckMainSlave.Instance.drivetrain.clutch.GetClutchPosition());
			Assert.Equal(RigidbodyConstraints.None, Truck.constraints);

			// Finishing must pay 300, save the timed race as done with a best time of 9 to 11 s,
			// turn gate 0 orange and hide the later gates.
			Drive(Truck.position, new Vector3(210f, 4f, 0f));
			Assert.False(ObjectiveManager.isGateObjectiveActive);
			Assert.Equal(money + 300, MoneyManager.CurrentMoney);
			Assert.Equal("1|0|0,0", SaveManager.LoadObjectiveStates("Level1"));
			Assert.InRange(SaveManager.LoadTimedRaceBestTimes("Level1", 1), 9f, 11f);
			Assert.Same(SetupLevel.Instance.orangeGate, Timed(0).renderer.sharedMaterial);
			Assert.False(Timed(2).gameObject.activeSelf);
			Assert.Equal("300", Timed(0).moneyValueLabel.text);
			// The money label catches up after 3 s; the N00 format adds group separators and no
			// decimals.
			EngineLoop.Run(3f);
			Assert.Equal(string.Format("{0:N00}", money + 300), Messages.moneyLabel.text);
		}

		[Fact]
		public void GatesCountOnlyInTheirOrder()
		{
			Level();
			StartRace(0f, 4.2f);
			// Driving through x 190 to 205 out of turn leaves the race running with the next gate
			// still 2; only the gate between x 90 and 105 advances it to 3.
			Drive(new Vector3(190f, 4f, 0f), new Vector3(205f, 4f, 0f));
			Assert.True(ObjectiveManager.isGateObjectiveActive);
			Assert.Equal(2, ObjectiveManager.nextGateID);

			Drive(new Vector3(90f, 4f, 0f), new Vector3(105f, 4f, 0f));
			Assert.Equal(3, ObjectiveManager.nextGateID);
			// The passed gate turns white and the next one blue.
			Assert.Same(SetupLevel.Instance.whiteGate, Timed(1).renderer.material);
			Assert.Same(SetupLevel.Instance.blueGate, Timed(2).renderer.material);
		}

		[Fact]
		public void TimedRaceAtOrOverParTimePaysNothingAndStaysNewButKeepsTheBestTime()
		{
			Level();
			// A par time of 2 s cannot be met, so the race pays nothing, the state stays 0 and
			// gate 0 stays blue.
			UpdateManager.Instance.rlPatch.levelValues[0].parTimes[0] = 2f;
			int money = MoneyManager.CurrentMoney;
			StartRace(0f, 4.2f);
			Drive(Truck.position, new Vector3(210f, 4f, 0f));
			Assert.False(ObjectiveManager.isGateObjectiveActive);
			Assert.Equal(money, MoneyManager.CurrentMoney);
			Assert.Equal("0|0|0,0", SaveManager.LoadObjectiveStates("Level1"));
			Assert.Same(SetupLevel.Instance.blueGate, Timed(0).renderer.sharedMaterial);
			float best = SaveManager.LoadTimedRaceBestTimes("Level1", 1);
			Assert.True(best > 2f);

			// A second run slowed by an extra second must leave the saved best time unchanged.
			StartRace(0f, 4.2f);
			EngineLoop.Run(1f);
			Drive(Truck.position, new Vector3(210f, 4f, 0f));
			Assert.False(ObjectiveManager.isGateObjectiveActive);
			Assert.Equal(best, SaveManager.LoadTimedRaceBestTimes("Level1", 1));
		}

		[Fact]
		public void ChallengePaysEveryGateFromItsMoneyValueAndTurnsRed()
		{
			Level();
			int money = MoneyManager.CurrentMoney;
			// The challenge countdown is shorter, reaching GO! by 1.2 s, and the Reset button is
			// hidden during the run.
			StartRace(100f, 1.2f);
			Assert.Equal("GO!", Messages.countdown.text);
			Assert.False(ControlButtons.Reset.gameObject.activeSelf);
			Drive(Truck.position, new Vector3(210f, 4f, 100f));
			// 500 is paid in all while gate 0's label shows 250; Reset comes back once the run
			// ends.
			Assert.Equal(money + 500, MoneyManager.CurrentMoney);
			Assert.Equal("0|1|0,0", SaveManager.LoadObjectiveStates("Level1"));
			Assert.Same(SetupLevel.Instance.redGate, Challenge(0).renderer.sharedMaterial);
			Assert.Equal("250", Challenge(0).moneyValueLabel.text);
			Assert.True(ControlButtons.Reset.gameObject.activeSelf);
		}

		[Fact]
		public void PauseThenRestartStartsOneCountdownAndStopOrResumeLeaveThePause()
		{
			Level();
			StartRace(0f, 1f);
			// EndChallenge pauses the game with a time scale of 0 and shows the pause panel.
			Click(ControlButtons.EndChallenge);
			Assert.Equal(0f, Time.timeScale);
			Assert.True(Messages.pausedRace.activeSelf);

			// Restart unpauses and starts one countdown: at 3.5 s the clutch is still held, and
			// GO! appears within the next second.
			Click(Messages.restartRace);
			Assert.Equal(1f, Time.timeScale);
			EngineLoop.Run(3.5f);
			Assert.True(TruckMainSlave.Instance.carController.isClutchHeldByGame);
			Assert.NotEqual("GO!", Messages.countdown.text);
			EngineLoop.Run(1f);
			Assert.Equal("GO!", Messages.countdown.text);
			Assert.True(ObjectiveManager.isGateObjectiveActive);

			Click(ControlButtons.EndChallenge);
			Click(Messages.resumeRace);
			Assert.Equal(1f, Time.timeScale);
			Assert.True(ObjectiveManager.isGateObjectiveActive);

			// Stop ends the race, unpauses, releases the e-brake set just before, and shows the
			// main menu button.
			EBrakebutton.isEbrakeEngaged = true;
			Click(ControlButtons.EndChallenge);
			Click(Messages.stopRace);
			Assert.Equal(1f, Time.timeScale);
			Assert.False(ObjectiveManager.isGateObjectiveActive);
			Assert.False(EBrakebutton.isEbrakeEngaged);
			Assert.True(Messages.mainMenuButton.gameObject.activeSelf);
			Assert.False(ControlButtons.EndChallenge.gameObject.activeSelf);
		}

		[Fact]
		public void CollectablesKeepTheirShareActiveAndEachPaysOnce()
		{
			Level();
			List<Collectable> active = ObjectiveManager.Collectables.FindAll(c => c.isActive);
			Assert.Equal(3, active.Count);
			int money = MoneyManager.CurrentMoney;
			Vector3 at = active[0].transform.position;
			// Driving onto the same collectable twice pays 20 only once; three collectables stay
			// active and shown afterwards.
			Drive(at + new Vector3(0f, 0f, 20f), at);
			Drive(at + new Vector3(0f, 0f, 20f), at);
			Assert.Equal(money + 20, MoneyManager.CurrentMoney);
			Assert.False(active[0].gameObject.activeSelf);
			Assert.Equal(3, ObjectiveManager.Collectables.FindAll(c => c.isActive && c.gameObject.activeSelf).Count);
			Assert.Equal("Collectable", GameplaySounds.Instance.effectsSource.clip.name);
		}

		[Fact]
		public void SecretsPayAreSavedAndTheLastOneBringsTheGoatMasterAlsoAtTheNextLoad()
		{
			Level();
			int money = MoneyManager.CurrentMoney;
			SecretCollectable first = ObjectiveManager.Secrets[0];
			// The first secret pays 100, saves "0|0|1,0" and marks its Goat collected; no
			// GoatMaster appears yet.
			Drive(new Vector3(-200f, 1f, 30f), new Vector3(-200f, 1f, 50f));
			Assert.Equal(money + 100, MoneyManager.CurrentMoney);
			Assert.Equal("0|0|1,0", SaveManager.LoadObjectiveStates("Level1"));
			Assert.False(first.gameObject.activeSelf);
			Assert.True(first.GetComponent<Goat>().isCollected);
			Assert.Null(Object.FindObjectOfType<GoatMaster>());

			// The second secret completes the list and brings the GoatMaster to the goat jail.
			Drive(new Vector3(-200f, 1f, -80f), new Vector3(-200f, 1f, -100f));
			Assert.Equal("0|0|1,1", SaveManager.LoadObjectiveStates("Level1"));
			Assert.True(GoatMaster.Instance.gameObject.activeSelf);
			Assert.Equal(SetupLevel.Instance.goatJail.position, GoatMaster.Instance.transform.position);

			// After a reload both secrets stay collected, none is spawned again and the GoatMaster
			// is shown at once.
			Application.LoadLevel("MainScene");
			EngineLoop.Run(0.2f);
			Assert.Equal(2, ObjectiveManager.SecretsCompleted);
			Assert.True(GoatMaster.Instance.gameObject.activeSelf);
			Assert.Empty(Object.FindObjectsOfType<SecretCollectable>());
			Assert.Equal("2/2", Minimap.Instance.secretsLabel.text);
		}

		[Fact]
		public void SavedStatesLoadBackIntoGatesMapAndLevelCompletion()
		{
			// The seeded states must make timed gate 0 orange and challenge gate 0 red, and hide
			// only the first secret.
			Level("1|2|1,0");
			Assert.Same(SetupLevel.Instance.orangeGate, Timed(0).renderer.sharedMaterial);
			Assert.Same(SetupLevel.Instance.redGate, Challenge(0).renderer.sharedMaterial);
			Assert.False(ObjectiveManager.Secrets[0].gameObject.activeSelf);
			Assert.True(ObjectiveManager.Secrets[1].gameObject.activeSelf);
			Assert.Equal(1, ObjectiveManager.SecretsCompleted);

			LevelSelectCompletion completion = LevelSelectCompletion.Instance;
			Assert.Equal("1/1", completion.remainingTimedLabel.text);
			Assert.Equal("1/1", completion.remainingChallengeLabel.text);
			Assert.Equal("1/2", completion.secretsLabel.text);
		}

		[Fact]
		public void SaveStringRoundTripsEmptySectionsAndSkipsABadValue()
		{
			Level();
			ObjectiveState states = ObjectiveManager.objectiveStates;
			// Timed section "1,2", challenge "0" and an empty secrets section give 2 timed races
			// completed, 1 challenge remaining and no secrets, and the string is written back
			// unchanged.
			SaveManager.SaveObjectiveStates("Level2", "1,2|0|");
			states.LoadObjectiveStates("Level2");
			Assert.Equal(2, states.timedRacesCompleted);
			Assert.Equal(1, states.challengesRemaining);
			Assert.Empty(states.secrets);
			Assert.Equal("1,2|0|", states.GetSaveString());

			// With the unreadable "x", two timed entries are still counted and one of them is
			// remaining.
			SaveManager.SaveObjectiveStates("Level2", "x,1|0|");
			states.LoadObjectiveStates("Level2");
			Assert.Equal(2, states.timedRaces.Count);
			Assert.Equal(1, states.timedRacesRemaining);
		}

		[Fact]
		public void ArrowFliesEachLegInItsOwnTimeAndHidesAfterTheLast()
		{
			Level();
			// With a countdown of 0 the arrow starts flying at once.
			StartRace(100f, 0f);
			Transform arrow = ObjectiveManager.nextGateArrow;
			TweenPosition tween = arrow.GetComponent<TweenPosition>();
			Assert.True(arrow.gameObject.activeSelf);
			// The first leg takes 50/60 s; after 1 s the arrow rests at (100,6,100).
			Assert.Equal(50f / 60f, tween.duration, 3);
			EngineLoop.Run(1f);
			Assert.Equal(new Vector3(100f, 6f, 100f), arrow.position);

			EngineLoop.Run(0.5f);
			Drive(new Vector3(90f, 4f, 100f), new Vector3(105f, 4f, 100f));
			// The next leg takes 100/60 s, and after the last gate the arrow hides.
			Assert.Equal(100f / 60f, tween.duration, 3);
			EngineLoop.Run(2f);
			Assert.False(arrow.gameObject.activeSelf);
		}

		[Fact]
		public void MinimapMarksTheStartGatesAndCollectablesZoomsLocksAndTheNavMarkerIsPlacedAndReached()
		{
			Level("1|0|0,0");
			Minimap map = Minimap.Instance;
			Transform timed = map.timedGateParent.GetChild(0), challenge = map.challengeGateParent.GetChild(0);
			// Start gate markers sit at local (-50,0) and (-50,-100); the second challenge marker
			// sits at y -5000.
			Assert.Equal(new Vector3(-50f, 0f, 0f), timed.localPosition);
			Assert.Equal(new Vector3(-50f, -100f, 0f), challenge.localPosition);
			Assert.Equal(-5000f, map.challengeGateParent.GetChild(1).localPosition.y);
			// The timed marker takes the completed colour and the challenge marker the new colour;
			// the labels stay hidden until zoomed in.
			Assert.Equal(map.completedTimedColor, timed.GetComponent<UISprite>().color);
			Assert.Equal(map.newChallengeColor, challenge.GetComponent<UISprite>().color);
			Assert.False(timed.GetComponentInChildren<UILabel>().enabled);
			Assert.Equal("1/1", map.remainingTimedLabel.text);
			Assert.Equal("0/1", map.remainingChallengeLabel.text);
			// Counts collectable markers above y -5000, expecting the three active collectables.
			Assert.Equal(3, System.Array.FindAll(map.collectableParent.GetComponentsInChildren<MinimapMarker>(), m => m.transform.localPosition.y > -5000f).Length);
			Tap("Level/HUD/MapButton");
			Assert.True(map.panel.enabled && map.markerButton.activeSelf);

			Click(map.zoomIn);
			Click(map.lockToArrow);
			Assert.True(timed.GetComponentInChildren<UILabel>().enabled);
			// Zooming in doubles the map scale; when locked to the arrow, the clip offset is minus
			// half the arrow's local x.
			Assert.Equal(Vector3.one * 2f, map.mapAndMarkers.localScale);
			Drive(new Vector3(-20f, 1f, -20f), new Vector3(-20f, 1f, -30f));
			Assert.Equal(-map.arrow.localPosition.x * 0.5f, map.mapAndMarkersPanel.clipOffset.x, 3);

			NavMarker nav = NavMarker.Instance;
			Click(nav.placeOnOffButton);
			Vector3 centre = UICamera.currentCamera.WorldToScreenPoint(nav.uiTexture.transform.position);
			// A touch 50 right of and 25 above the texture's centre must put the icon at
			// (-100,-50) and the physical marker at (100,0,50).
			UICamera.lastTouchPosition = new Vector2(centre.x + 50f, centre.y + 25f);
			Click(nav.highlightButton);
			Assert.Equal(new Vector3(-100f, -50f, 0f), nav.markerIcon.transform.localPosition);
			Assert.Equal(new Vector3(100f, 0f, 50f), nav.markerPhysical.transform.position);
			// Driving over the marker at (100,1,50) must clear the placement mode, the marker and
			// the icon.
			Drive(new Vector3(100f, 1f, 30f), new Vector3(100f, 1f, 50f));
			Assert.False(nav.isPlaceOn || nav.markerPhysical.activeSelf || nav.markerIcon.activeSelf);
			Tap("Level/HUD/Minimap/Close");
			Assert.False(map.panel.enabled || map.markerButton.activeSelf);
		}

		[Fact]
		public void MinimapMakesTheMissingStatesBeforeReadingThem()
		{
			Level();
			// With the states cleared, Init must make new ones, and 0/2 then shows both secrets
			// still to find.
			ObjectiveManager.objectiveStates = null;
			Minimap.Instance.Init();
			EngineLoop.Step();
			Assert.NotNull(ObjectiveManager.objectiveStates);
			Assert.Equal("0/2", Minimap.Instance.secretsLabel.text);
		}

		[Fact]
		public void AnalogThrottleDragSetsTheThrottleReleaseZeroesItAndTheTutorialClears()
		{
			Level();
			AnalogThrottle throttle = Object.FindObjectOfType<AnalogThrottle>();
			Assert.True(TutorialGUI.Instance.ThrottleTutorialIsNeeded);
			// A press 60 to the right of the bar followed by a 20-unit drag must set the throttle
			// to 0.8 and show the slider.
			UICamera.lastTouchPosition = new Vector2(throttle.scrollBar.transform.position.x + 60f, 0f);
			UICamera.Notify(throttle.scrollBar.gameObject, "OnPress", true);
			UICamera.Notify(throttle.scrollBar.gameObject, "OnDrag", new Vector2(20f, 0f));
			Assert.Equal(0.8f, throttle.controlButtons.throttleAmount, 3);
			Assert.True(throttle.slider.gameObject.activeSelf);
			Assert.False(TutorialGUI.Instance.ThrottleTutorialIsNeeded);
			// The third entry of the saved tutorial states turns false once the throttle is used.
			Assert.Equal("false", SaveManager.LoadTutorialStates().Split(',')[2]);

			// Releasing the press must zero the throttle and hide the slider.
			UICamera.Notify(throttle.scrollBar.gameObject, "OnPress", false);
			Assert.Equal(0f, throttle.controlButtons.throttleAmount);
			Assert.False(throttle.slider.gameObject.activeSelf);
		}
	}
}
