/*
 * Runs a level's gate courses, collectables and secrets from static state.
 * SetObjectivesAtLevelStart has to run first. It gathers the scene's gates into courses by
 * GroupID, hides all but each course's start gate, colours gates from saved ObjectiveState,
 * restores completed secrets and leaves a random 35% of collectables active. OnGateHit checks each
 * gate passed against nextGateID. It then starts a course through StartGateObjective, moves the
 * highlighted gate and guide arrow along, or finishes through EndGateObjective, which records the
 * result and restores the start gates. OnCollectable and OnSecret handle pickups.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Objectives;
namespace Objectives
{
public static class ObjectiveManager
{
	public static int levelNumber=1;
	/// <summary>
	/// Outer index is GroupID-1, one inner list per course, and each inner list is sorted by
	/// GateID. GroupIDs with no gates in the scene leave empty inner lists.
	/// </summary>
	public static List<List<ChallengeGate>>  ChallengeGates=new List<List<ChallengeGate>>();
	public static List<List<TimedGate>>  TimedGates=new List<List<TimedGate>>();
	/// <summary>
	/// Start gates of every course of both types. These stay visible between courses; while a
	/// course runs, all but the one passed are hidden.
	/// </summary>
	public static List<GateObjective>startObjectiveGates=new List<GateObjective>();
	public static List<GateObjective>startTimedGates=new List<GateObjective>();
	public static List<GateObjective>startChallengeGates=new List<GateObjective>();
	/// <summary>
	/// Gates of the running course, sorted by GateID and taken from the children of the start
	/// gate's parent. Code here treats index 0 as the start gate. The list is kept after
	/// EndGateObjective and is only cleared when the next course starts.
	/// </summary>
	public static List<GateObjective>currentObjectiveGates=new List<GateObjective>();
	static int challengesCompleted;
	static int timedCompleted;
	/// <summary>
	/// Counted only in SetObjectivesAtLevelStart; OnSecret follows progress through
	/// objectiveStates.secretsRemaining instead.
	/// </summary>
	static int secretsCompleted;
	
	public static int ChallengesCompleted
	{get{return challengesCompleted;}}
	public static int TimedCompleted
	{get{return timedCompleted;}}
	public static int SecretsCompleted
	{get{return secretsCompleted;}}
	
	
	/// <summary>
	/// GroupID of the running course, used as the key when EndGateObjective saves its state.
	/// </summary>
	public static int currentGateObjectiveID;
	public static bool isGateObjectiveActive;
	
	
	public static Transform nextGate;
	/// <summary>
	/// GateID expected next. With a course's GateIDs numbered 1, 2, 3... in sorted order, the same
	/// value is also the index into currentObjectiveGates of the gate after the expected one. At
	/// rest it is 1, the start gate; StartGateObjective sets it to 2, so index 1 is awaited.
	/// </summary>
	public static int nextGateID=1;
	/// <summary>
	/// 0 when no course runs. Each StartGateObjective call on a timed course adds one, and a
	/// finish-gate pass compares this against the course's laps.
	/// </summary>
	public static int currentLap=0;
	
	public static List<Collectable>Collectables=new List<Collectable>();
	/// <summary>
	/// Collectables hidden at level start. Each pickup swaps one entry out of this pool for the
	/// item just collected, so the number of active collectables stays the same.
	/// </summary>
	static List<Collectable>disabledCollectables=new List<Collectable>();
	
	public static List<SecretCollectable>Secrets=new List<SecretCollectable>();
	
	/// <summary>
	/// Has to be assigned before a course starts, since StartGateObjective and OnGateHit move and
	/// rotate it directly.
	/// </summary>
	public static Transform nextGateArrow;
	
	public static ObjectiveState objectiveStates;
	/// <summary>
	/// Last gate handed to OnGateHit, set even when it was the wrong gate. StartGateObjective
	/// builds the course from this gate's parent.
	/// </summary>
	public static GateObjective gateHit;
	

	/// <summary>
	/// Clears every static list and rebuilds them from the objects found in the scene, so this must
	/// run in each level before the other methods here.
	/// </summary>
	public static void SetObjectivesAtLevelStart()
	{
		ChallengeGates.Clear();
		TimedGates.Clear();
		startChallengeGates.Clear();
		startObjectiveGates.Clear();
		startTimedGates.Clear();
		currentObjectiveGates.Clear();
		Collectables.Clear();
		disabledCollectables.Clear();
		Secrets.Clear();
		
		
		// FindObjectsOfType returns only active objects, so these lookups have to happen before
		// the loops below deactivate non-start gates and surplus collectables.
		GetExistingSingularObjectives<SecretCollectable>(Secrets);
		GetExistingSingularObjectives<Collectable>(Collectables);
		GetExistingGateObjectives<ChallengeGate>(ChallengeGates);
		GetExistingGateObjectives<TimedGate>(TimedGates);
		
		// Only each course's start gate stays visible; the rest appear when StartGateObjective
		// activates their course.
		for(int i=0;i<ChallengeGates.Count;i++)
		{
			for(int j=0;j<ChallengeGates[i].Count;j++)
			{
				if(ChallengeGates[i][j].isStart==false)
				{
					ChallengeGates[i][j].gameObject.SetActive(false);
				}
				else
				{
					startObjectiveGates.Add(ChallengeGates[i][j]);
					startChallengeGates.Add(ChallengeGates[i][j]);
				}
			}
		}
		for(int i=0;i<TimedGates.Count;i++)
		{
			for(int j=0;j<TimedGates[i].Count;j++)
			{
				if(TimedGates[i][j].isStart==false)
				{
					TimedGates[i][j].gameObject.SetActive(false);
				}
				else
				{
					startObjectiveGates.Add(TimedGates[i][j]);
					startTimedGates.Add(TimedGates[i][j]);
				}
			}
		}
		
		// The saved states read below come through this new instance, which OnSecret and
		// EndGateObjective also write to.
		objectiveStates=new ObjectiveState();
		
		
		secretsCompleted=0;
		// Secrets already completed in saved state are hidden and marked collected on their Goat
		// component for this run.
		for(int i=0;i<Secrets.Count;i++)
		{
			if(objectiveStates.GetObjectiveState(ObjectiveType.Secret,Secrets[i].SingularID)==ObjectiveState.ObjectiveStates.Completed)
			{
				Secrets[i].gameObject.SetActive(false);
				Secrets[i].GetComponent<Goat>().isCollected=true;
				secretsCompleted++;
				
			}
		}
		// GoatMaster is placed at the jail when every secret of the level is already completed.
		if(Secrets.Count>0 && secretsCompleted==Secrets.Count)
		{
			GoatMaster.Instance.ResetRigidbodies();
			GoatMaster.Instance.transform.position=SetupLevel.Instance.goatJail.position;
			GoatMaster.Instance.transform.rotation=SetupLevel.Instance.goatJail.rotation;
			GoatMaster.Instance.gameObject.SetActive(true);
			Debug.Log("Has all goats");
			
		}
		// Fisher-Yates shuffle. Random.Range with int arguments excludes the upper bound, so each
		// slot i swaps with a random slot from i to the end, itself included.
		for(int i=0;i<Collectables.Count;i++)
		{
			Collectable tempCollectable=Collectables[i];
			int randomIndex=UnityEngine.Random.Range(i,Collectables.Count);
			Collectables[i]=Collectables[randomIndex];
			Collectables[randomIndex]=tempCollectable;
		}

		for(int i=0;i<Collectables.Count;i++)
		{	
			// Keeps the first 35% of the shuffled list. With 10 collectables the bound is 3.5, so
			// indices 0 to 3 stay active (four) and 4 to 9 go to the disabled pool. With 20 the
			// bound is 7.0 and indices 0 to 6 stay.
			float collectablesActivated=35;
			if(i >= Collectables.Count*collectablesActivated/100f)
			{				
			
				Collectables[i].gameObject.SetActive(false);
				Collectables[i].isActive=false;
				disabledCollectables.Add(Collectables[i]);
			}
			else
			{
				Collectables[i].isActive=true;
			}
		
		
		}
		// Colour scheme shared with EndGateObjective. Challenge gates are red once completed or
		// cashed out, green otherwise. Timed gates are orange when completed, red when cashed out,
		// blue otherwise.
		for(int i=0;i<ChallengeGates.Count;i++)
		{
			for(int j=0;j<ChallengeGates[i].Count;j++)
			{
				if(objectiveStates.GetObjectiveState(ObjectiveType.ChallengeGate,ChallengeGates[i][j].GroupID)==ObjectiveState.ObjectiveStates.Completed)
				{
					ChallengeGates[i][j].renderer.sharedMaterial=SetupLevel.Instance.redGate;
				}
				else if(objectiveStates.GetObjectiveState(ObjectiveType.ChallengeGate,ChallengeGates[i][j].GroupID)==ObjectiveState.ObjectiveStates.CashedOut)
				{
					ChallengeGates[i][j].renderer.sharedMaterial=SetupLevel.Instance.redGate;
				}
				else
				{
					ChallengeGates[i][j].renderer.sharedMaterial=SetupLevel.Instance.greenGate;
				}
			}
		}
		for(int i=0;i<TimedGates.Count;i++)
		{
			for(int j=0;j<TimedGates[i].Count;j++)
			{
				if(objectiveStates.GetObjectiveState(ObjectiveType.TimedGate,TimedGates[i][j].GroupID)==ObjectiveState.ObjectiveStates.Completed)
				{
					TimedGates[i][j].renderer.sharedMaterial=SetupLevel.Instance.orangeGate;
				}
				else if(objectiveStates.GetObjectiveState(ObjectiveType.TimedGate,TimedGates[i][j].GroupID)==ObjectiveState.ObjectiveStates.CashedOut)
				{
					TimedGates[i][j].renderer.sharedMaterial=SetupLevel.Instance.redGate;
				}
				else
				{
					TimedGates[i][j].renderer.sharedMaterial=SetupLevel.Instance.blueGate;
				}
			}
		}	
	}
	/// <summary>
	/// Hides the collected item and reveals a pooled one before showing the current level's
	/// collectable money value, playing the sound, reporting the pickup and refreshing the minimap.
	/// </summary>
	public static void OnCollectable(Collectable collectable)
	{
		int index=Collectables.IndexOf(collectable);
		GetRandomCollectableIndex(collectable);
		OnScreenMessageManager.Instance.Collectable(UpdateManager.Instance.GetCollectableMoneyValue(LevelManager.Instance.currentLevelIndex));
		GameplaySounds.Instance.PlayCollectable(1);
		AnalyticsManager.Instance.ReportCollectableCollected(collectable.singularID);
		Minimap.Instance.Init();
	
			
	}
	/// <summary>
	/// Needs at least one entry in disabledCollectables, since the random index is used without a
	/// check. The pooled item is removed before the collected one is added, so the item just taken
	/// cannot be the one revealed in the same call.
	/// </summary>
	public static void GetRandomCollectableIndex(Collectable collectable)
	{
		int randomIndex=UnityEngine.Random.Range(0,disabledCollectables.Count);
		
		disabledCollectables[randomIndex].gameObject.SetActive(true);
		disabledCollectables[randomIndex].isActive=true;
		disabledCollectables.Remove(disabledCollectables[randomIndex]);
		disabledCollectables.Add(collectable);
		
		collectable.gameObject.SetActive(false);
		collectable.isActive=false;
	}
	/// <summary>
	/// Unlike a collectable, a secret is not pooled here. Its completion is stored in
	/// objectiveStates, which SetObjectivesAtLevelStart reads to hide it in later runs.
	/// </summary>
	public static void OnSecret(SecretCollectable secret)
	{
		OnScreenMessageManager.Instance.Collectable(UpdateManager.Instance.GetSecretMoneyValue(LevelManager.Instance.currentLevelIndex));
		Debug.Log(MoneyManager.CurrentMoney);
		GameplaySounds.Instance.PlaySecret(1);
		objectiveStates.SetObjectiveState(ObjectiveType.Secret,secret.SingularID,ObjectiveState.ObjectiveStates.Completed);
		AnalyticsManager.Instance.ReportSecretCollected(secret.singularID);
	
		// This is the same spawn as at level start, triggered by the last secret instead. It
		// checks the remaining count ObjectiveState has just recomputed, not the number of scene
		// objects.
		if(objectiveStates.secretsRemaining==0)
		{
			
			GoatMaster.Instance.ResetRigidbodies();
			GoatMaster.Instance.transform.position=SetupLevel.Instance.goatJail.position;
			GoatMaster.Instance.transform.rotation=SetupLevel.Instance.goatJail.rotation;
			GoatMaster.Instance.gameObject.SetActive(true);
			Debug.Log("Got last goat");
		}
		Minimap.Instance.Init();
	}
	/// <summary>
	/// Builds the running course from the siblings of gateHit, so OnGateHit must first have set
	/// gateHit to the course's start gate. Expects nextGateID to be 1 on entry and at least three
	/// gates in the course, since indices 1 and 2 are read.
	/// </summary>
	public static void StartGateObjective()
	{
		Minimap.Instance.Hide();
		Winch.Instance.EndWinch();
		WinchButton.TurnOffWinch();
		isGateObjectiveActive=true;
		currentObjectiveGates.Clear();
		AnalyticsManager.Instance.StartObjectiveTimer();
		// Each child of the start gate's parent is taken as a gate of this course and turned
		// white. The list is re-sorted after each add, so it ends ordered by GateID.
		foreach(Transform child in gateHit.transform.parent)
		{
			child.renderer.sharedMaterial=SetupLevel.Instance.whiteGate;
			currentObjectiveGates.Add(child.GetComponent<GateObjective>());
			currentObjectiveGates.Sort(delegate(GateObjective x, GateObjective y)
			{
				return x.GateID.CompareTo(y.GateID);
			});
			child.gameObject.SetActive(true);
		}
		
		ControlButtons.EndChallenge.gameObject.SetActive(true);
		// Timed courses count laps here. A later pass of the start gate during the race calls this
		// method again, which adds the next lap.
		if(currentObjectiveGates[0].gateType==ObjectiveType.TimedGate)
		{
			currentLap++;
			CurrentObjectiveStatsGUI.Instance.TurnOnGates(true);
		}
		else
		{
			ControlButtons.Reset.gameObject.SetActive(false);
			CurrentObjectiveStatsGUI.Instance.TurnOnGates(false);
			
		}
		// Flags mark the start gate and the first gate after it.
		LevelManager.Instance.flags.PlaceFlags(currentObjectiveGates[0].transform,(currentObjectiveGates[1].transform));
		currentObjectiveGates[0].renderer.material=SetupLevel.Instance.whiteGate;
		
		currentObjectiveGates[0].startIcon.GetComponent<UISprite>().enabled = false;
		NGUITools.SetActive(currentObjectiveGates[0].objectiveNumberLabel.gameObject,false);
		// nextGateID is still 1 here, so this highlights index 1, the first gate after the start.
		nextGate=currentObjectiveGates[nextGateID].transform;
		if(currentObjectiveGates[0].gateType==ObjectiveType.ChallengeGate)
		 {
            nextGate.renderer.material=SetupLevel.Instance.greenGate;
		 }
		else if(currentObjectiveGates[0].gateType==ObjectiveType.TimedGate)
		{
            (currentObjectiveGates[0] as TimedGate).SetParTimeLabel();
			nextGate.renderer.material=SetupLevel.Instance.blueGate;
		}
		currentGateObjectiveID=currentObjectiveGates[0].GroupID;
		
		nextGateArrow.gameObject.SetActive(true);
		// The arrow sits 5 units above the start gate and tweens to 5 units above the next gate.
		// Duration is distance divided by 60, so gates 120 units apart give a 2 second tween.
		nextGateArrow.position=currentObjectiveGates[0].transform.position + Vector3.up*5;
		nextGateArrow.LookAt(currentObjectiveGates[1].transform);
	
		nextGateArrow.GetComponent<TweenPosition>().from=gateHit.transform.position;
		nextGateArrow.GetComponent<TweenPosition>().to=currentObjectiveGates[nextGateID].transform.position+ Vector3.up*5;
	
		nextGateArrow.GetComponent<TweenPosition>().duration=(currentObjectiveGates[0].transform.position-currentObjectiveGates[nextGateID].transform.position).magnitude/60;
		
		nextGateArrow.GetComponent<NextGateArrow>().StartRayCast();
		// Runs once. After the tween it turns the arrow toward index 2, the gate after the
		// highlighted one. It then replaces onFinished with an empty list so it does not fire on
		// later tweens, and stops the ray cast started above.
		EventDelegate.Add(nextGateArrow.GetComponent<UIPlayTween>().onFinished,()=>{nextGateArrow.LookAt(currentObjectiveGates[2].transform);
			nextGateArrow.GetComponent<UIPlayTween>().onFinished=new List<EventDelegate>();
			nextGateArrow.GetComponent<NextGateArrow>().StopRayCast();
		});
		nextGateArrow.GetComponent<UIPlayTween>().Play(true);
		// Other courses' start gates are hidden while this one runs; EndGateObjective shows them
		// again.
		for(int i=0;i<startObjectiveGates.Count;i++)
		{
			if(startObjectiveGates[i]!=gateHit)
			{
				startObjectiveGates[i].gameObject.SetActive(false);
			}
		}
		
		
		// GateID 2, the gate at index 1, is now the one OnGateHit waits for.
		nextGateID=2;
	}
	/// <summary>
	/// Closes the running course, finished or abandoned. It leaves currentObjectiveGates filled so
	/// callers can still read the course afterwards, as OnGateHit does for its money labels.
	/// </summary>
	public static void EndGateObjective(bool didFinish)
	{

		ControlButtons.Reset.gameObject.SetActive(true);
		ControlButtons.EndChallenge.gameObject.SetActive(false);
		LevelManager.Instance.flags.TurnOff();

		Winch.Instance.EndWinch();
		WinchButton.TurnOffWinch();
		
		NGUITools.SetActive(OnScreenMessageManager.Instance.mainMenuButton.gameObject,true);
		CurrentObjectiveStatsGUI.Instance.TurnOffGates();
		nextGateArrow.gameObject.SetActive(false);
		if(didFinish)
		{
			// Only a finished run is saved. A timed course counts as completed only when the timer
			// is strictly below its ParTime; a slower finish leaves the saved state unchanged.
			if(currentObjectiveGates[0].gateType==ObjectiveType.ChallengeGate)
			{
				objectiveStates.SetObjectiveState(currentObjectiveGates[0].gateType,currentGateObjectiveID,ObjectiveState.ObjectiveStates.Completed);
			}
			else if(currentObjectiveGates[0].gateType==ObjectiveType.TimedGate)
			{
				if(AnalyticsManager.Instance.objectiveTimer<(currentObjectiveGates[0] as TimedGate).ParTime)
				{
					objectiveStates.SetObjectiveState(currentObjectiveGates[0].gateType,currentGateObjectiveID,ObjectiveState.ObjectiveStates.Completed);
				}
			}
			
            if (SaveManager.LoadShouldGetMultiplierMessage() == 1)
            {
                SaveManager.SaveShouldGetMultiplierMessage();
				OnScreenMessageManager.Instance.ShowMultiplierMessage();
            }

			Minimap.Instance.Init();
				
		}
		// Non-start gates are hidden and reset to their course colour. The start gate stays
		// visible with its icon and number, coloured by its saved state with the level-start
		// scheme.
		foreach(GateObjective gate in currentObjectiveGates)
		{
			if(gate.isStart==false)
			{
				
				gate.gameObject.SetActive(false);
				if(currentObjectiveGates[0].gateType==ObjectiveType.ChallengeGate)
				{
					gate.renderer.sharedMaterial=SetupLevel.Instance.greenGate;
				}
				else if(currentObjectiveGates[0].gateType==ObjectiveType.TimedGate)
				{
					gate.renderer.sharedMaterial=SetupLevel.Instance.blueGate;
				}
				
			}
			else
			{
				gate.gameObject.SetActive(true);
				currentObjectiveGates[0].startIcon.GetComponent<UISprite>().enabled=true;
				NGUITools.SetActive(currentObjectiveGates[0].objectiveNumberLabel.gameObject,true);
				if(objectiveStates.GetObjectiveState(currentObjectiveGates[0].gateType,currentGateObjectiveID)==ObjectiveState.ObjectiveStates.Completed)
				{
					if(currentObjectiveGates[0].gateType==ObjectiveType.ChallengeGate)
					{
						gate.renderer.sharedMaterial=SetupLevel.Instance.redGate;
					}
					else if(currentObjectiveGates[0].gateType==ObjectiveType.TimedGate)
					{
						gate.renderer.sharedMaterial=SetupLevel.Instance.orangeGate;
					}
					
				}
				else if(objectiveStates.GetObjectiveState(currentObjectiveGates[0].gateType,currentGateObjectiveID)==ObjectiveState.ObjectiveStates.CashedOut)
				{
					gate.renderer.sharedMaterial=SetupLevel.Instance.redGate;
				}
				else if(currentObjectiveGates[0].gateType==ObjectiveType.ChallengeGate)
				{
					gate.renderer.sharedMaterial=SetupLevel.Instance.greenGate;
				}
				else if(currentObjectiveGates[0].gateType==ObjectiveType.TimedGate)
				{
					gate.renderer.sharedMaterial=SetupLevel.Instance.blueGate;
				}
				
				
			}
		}
		isGateObjectiveActive=false;
		GridBaker.currentCell.SwitchCells();

	
		// Shows again the start gates StartGateObjective hid.
		for(int i=0;i<startObjectiveGates.Count;i++)
		{
			if(startObjectiveGates[i]!=gateHit)
			{
				startObjectiveGates[i].gameObject.SetActive(true);
			}
		}
		AnalyticsManager.Instance.ReportObjectiveFinished(didFinish);
		// Resets to the at-rest values StartGateObjective expects: no lap counted and the start
		// gate, GateID 1, awaited.
		currentLap=0;
		nextGateID=1;	
	}
	/// <summary>
	/// Only a gate whose GateID equals nextGateID counts; any other gate is logged and changes
	/// nothing beyond gateHit. At rest this means only start gates, with GateID 1, react.
	/// </summary>
	public static void OnGateHit(GateObjective gate)
	{
		gateHit=gate;
		if(nextGateID==gate.GateID)
		{
			ObjectiveArrow.Instance.FireAnimation();
			if(gate.isStart)
			{
				// On lap 0 the player is asked first. A timed start gate met again mid-race, after
				// the finish branch below set nextGateID back to 1, restarts the lap directly.
				if(gate.gateType==ObjectiveType.TimedGate)
				{
					if(currentLap==0)
					{
						OnScreenMessageManager.Instance.AskIfShouldStartRace();
					}
					else
					{
						StartGateObjective();
					}
					
				}
				else
				{
					OnScreenMessageManager.Instance.AskIfShouldStartRace();
				}
			}
			else if(gate.isFinish)
			{
				if(gate.gateType==ObjectiveType.ChallengeGate)
				{				
					// EndGateObjective runs before the label update and minimap refresh. It keeps
					// currentObjectiveGates, so index 0 still names this course's start gate
					// afterwards.
					OnScreenMessageManager.Instance.GatePassed((gate as ChallengeGate).GetMoney());
					EndGateObjective(true);
					
					Minimap.Instance.Init();


					(currentObjectiveGates[0] as ChallengeGate).SetMoneyValueLabel();
					GameplaySounds.Instance.PlayFinishGate(1);
				
			
				}
				else if(gate.gateType==ObjectiveType.TimedGate)
				{
										
					// currentLap was raised by each StartGateObjective call. On a 3-lap course the
					// finish ends the race only on its third pass; earlier passes send the player
					// back to the start gate.
					if(currentLap==((currentObjectiveGates[0] as TimedGate).laps))
					{
						(currentObjectiveGates[0] as TimedGate).BestTime=AnalyticsManager.Instance.objectiveTimer;
						OnScreenMessageManager.Instance.GatePassed((currentObjectiveGates[0] as TimedGate).GetMoney());
						EndGateObjective(true);

						Minimap.Instance.Init();


						(currentObjectiveGates[0] as TimedGate).SetMoneyValueLabel();
						GameplaySounds.Instance.PlayFinishGate(1);
					}
					else
					{
						// Another lap remains. The start gate at index 0 becomes the highlighted
						// gate and nextGateID returns to 1, its GateID, so passing it calls
						// StartGateObjective again.
						GameplaySounds.Instance.PlayIntermediateGate(1);
						
						nextGate=currentObjectiveGates[0].transform;
						
						if(currentObjectiveGates[0].gateType==ObjectiveType.ChallengeGate)
						 {
							nextGate.renderer.material=SetupLevel.Instance.greenGate;
						 }
						else if(currentObjectiveGates[0].gateType==ObjectiveType.TimedGate)
						{
							nextGate.renderer.material=SetupLevel.Instance.blueGate;
						}
						
						gate.renderer.material=SetupLevel.Instance.whiteGate;
						
					
						
							nextGateID=1;
							
							nextGateArrow.GetComponent<TweenPosition>().from=nextGateArrow.position;
				
							nextGateArrow.GetComponent<TweenPosition>().to=currentObjectiveGates[0].transform.position+ Vector3.up*5;
							
							// Tween time uses the distance from the last gate to the start gate,
							// the leg the player now flies.
							nextGateArrow.GetComponent<TweenPosition>().duration=(currentObjectiveGates[currentObjectiveGates.Count-1].transform.position-currentObjectiveGates[0].transform.position).magnitude/60;
							
							Debug.Log((currentObjectiveGates[currentObjectiveGates.Count-1].transform.position-currentObjectiveGates[0].transform.position).magnitude/60);
							
							nextGateArrow.GetComponent<NextGateArrow>().StartRayCast();
							
							EventDelegate.Add(nextGateArrow.GetComponent<UIPlayTween>().onFinished,()=>{
								nextGateArrow.LookAt(currentObjectiveGates[1].transform);
								nextGateArrow.GetComponent<UIPlayTween>().onFinished=new List<EventDelegate>();
								nextGateArrow.GetComponent<NextGateArrow>().StopRayCast();
							});
							nextGateArrow.GetComponent<UIPlayTween>().Play(true);
					}


				}
				
			}
			else
			{
				GameplaySounds.Instance.PlayIntermediateGate(1);

				// For an intermediate gate, the gate at index nextGateID, one after the gate just
				// passed, becomes the highlighted next gate.
				nextGate=currentObjectiveGates[nextGateID].transform;
				if(currentObjectiveGates[0].gateType==ObjectiveType.ChallengeGate)
				 {
					nextGate.renderer.material=SetupLevel.Instance.greenGate;
				 }
				else if(currentObjectiveGates[0].gateType==ObjectiveType.TimedGate)
				{
					nextGate.renderer.material=SetupLevel.Instance.blueGate;
				}
				gate.renderer.material=SetupLevel.Instance.whiteGate;
				if(gate.gateType==ObjectiveType.ChallengeGate)
				{					
					OnScreenMessageManager.Instance.GatePassed((gate as ChallengeGate).GetMoney());
				}
				else
				{
					OnScreenMessageManager.Instance.GatePassed();

				}
				// Chooses where the arrow points after its tween. With five gates and nextGateID
				// 3, 4 <= 4 holds: the arrow moves to index 3 and then turns to index 4. With
				// nextGateID 4 it moves to the last gate, then turns back to the start gate on a
				// timed course with laps left, or else hides.
				if(nextGateID+1<=currentObjectiveGates.Count-1)
				{
					
					nextGateArrow.GetComponent<TweenPosition>().from=nextGateArrow.position;
		
					nextGateArrow.GetComponent<TweenPosition>().to=currentObjectiveGates[nextGateID].transform.position+ Vector3.up*5;
					
					nextGateArrow.GetComponent<TweenPosition>().duration=(currentObjectiveGates[nextGateID-1].transform.position-currentObjectiveGates[nextGateID].transform.position).magnitude/60;
					
					nextGateArrow.GetComponent<NextGateArrow>().StartRayCast();
					
					EventDelegate.Add(nextGateArrow.GetComponent<UIPlayTween>().onFinished,()=>{
						// The lambda reads nextGateID when the tween ends, after the increment
						// below, so it points at the gate after the one the arrow reaches.
						nextGateArrow.LookAt(currentObjectiveGates[nextGateID].transform);
						nextGateArrow.GetComponent<UIPlayTween>().onFinished=new List<EventDelegate>();
						nextGateArrow.GetComponent<NextGateArrow>().StopRayCast();
					});
					nextGateArrow.GetComponent<UIPlayTween>().Play(true);
				}
				
				else if(gate.gateType==ObjectiveType.TimedGate&&currentLap<(gate as TimedGate).laps)
				{
					
					nextGateArrow.GetComponent<TweenPosition>().from=nextGateArrow.position;
		
					nextGateArrow.GetComponent<TweenPosition>().to=currentObjectiveGates[nextGateID].transform.position+ Vector3.up*5;
					
					nextGateArrow.GetComponent<TweenPosition>().duration=(currentObjectiveGates[nextGateID-1].transform.position-currentObjectiveGates[nextGateID].transform.position).magnitude/60;
					
					Debug.Log((currentObjectiveGates[nextGateID-1].transform.position-currentObjectiveGates[nextGateID].transform.position).magnitude/60);
					
					nextGateArrow.GetComponent<NextGateArrow>().StartRayCast();
					
					EventDelegate.Add(nextGateArrow.GetComponent<UIPlayTween>().onFinished,()=>{
						nextGateArrow.LookAt(currentObjectiveGates[0].transform);
						nextGateArrow.GetComponent<UIPlayTween>().onFinished=new List<EventDelegate>();
						nextGateArrow.GetComponent<NextGateArrow>().StopRayCast();
					});
					nextGateArrow.GetComponent<UIPlayTween>().Play(true);
				}
				else
				{
					nextGateArrow.GetComponent<TweenPosition>().from=nextGateArrow.position;
		
					nextGateArrow.GetComponent<TweenPosition>().to=currentObjectiveGates[nextGateID].transform.position+ Vector3.up*5;
					
					nextGateArrow.GetComponent<TweenPosition>().duration=(currentObjectiveGates[nextGateID-1].transform.position-currentObjectiveGates[nextGateID].transform.position).magnitude/60;
					Debug.Log((currentObjectiveGates[nextGateID-1].transform.position-currentObjectiveGates[nextGateID].transform.position).magnitude/60);
					
					nextGateArrow.GetComponent<NextGateArrow>().StartRayCast();
					EventDelegate.Add(nextGateArrow.GetComponent<UIPlayTween>().onFinished,()=>{
						nextGateArrow.gameObject.SetActive(false);
							nextGateArrow.GetComponent<UIPlayTween>().onFinished=new List<EventDelegate>();
							nextGateArrow.GetComponent<NextGateArrow>().StopRayCast();
					});
					nextGateArrow.GetComponent<UIPlayTween>().Play(true);
				}
				// Now equals the GateID of the highlighted gate, the next one OnGateHit accepts.
				nextGateID++;
			}
		}
		else
		{
			Debug.Log("Wrong Gate, Looking for "+nextGateID+ " but got "+gate.gateID);

		}
	}
	
	/// <summary>
	/// Groups the active gates of type T by GroupID into slot GroupID-1 of list, then sorts each
	/// group by GateID. GroupIDs have to start at 1. A GroupID of 3 seen first grows an empty list
	/// to three slots, leaving slots 0 and 1 empty until their gates arrive.
	/// </summary>
	public static void GetExistingGateObjectives<T>(List<List<T>> list) where T:GateObjective
	{
		
		
		T[] objectives =UnityEngine.Object.FindObjectsOfType<T>();
		list.Clear();
		for(int i=0;i<objectives.Length;i++)
		{
				CheckLength<List<T>>(list,objectives[i].GroupID);
				list[objectives[i].GroupID-1].Add(objectives[i]);
		}
		foreach(var i in list)
		{
			i.Sort(delegate(T x, T y)
			{
				return x.GateID.CompareTo(y.GateID);
			});
		}
		
	}
	/// <summary>
	/// Adds one new element per recursive call until list holds at least length elements; it never
	/// removes any.
	/// </summary>
	static void CheckLength<T>(List<T> list,int length) where T:new()
	{
		
		if(list.Count<length)
		{
			list.Add(new T());
			CheckLength<T>(list,length);
		}
		
	}
	
	/// <summary>
	/// Sorting by SingularID gives a fixed order whatever order FindObjectsOfType returns. At level
	/// start the collectable list is shuffled afterwards.
	/// </summary>
	public static void GetExistingSingularObjectives<T>(List<T> list) where T:Component, ISingularObjective
	{
		list.Clear();
		list.AddRange(UnityEngine.Object.FindObjectsOfType<T>());
		

		list.Sort(delegate(T x, T y)
		{
			return x.SingularID.CompareTo(y.SingularID);
		});
	}
}
}
