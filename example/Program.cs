// The start: a game's scripts are started by their engine, and here the engine is a stand-in, so
// this program does the engine's part and no more. It registers the prefabs the code loads by name
// and the scene builders (Scenes.cs), loads the splash scene and runs the frame loop for a span of
// game time. The game's own log is printed on the way, and the start notes each step it sees the game
// reach (lines beginning with "[start]").
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;
using Objectives;

public static class Program
{
	public static void Main(string[] args)
	{
		float seconds = args.Length > 0 ? float.Parse(args[0], System.Globalization.CultureInfo.InvariantCulture) : 20f;
		List<KeyValuePair<string, Func<string>>> steps = new List<KeyValuePair<string, Func<string>>>
		{
			Step("splash playing", () => Object.FindObjectOfType<RevSplashAnimation>() ? "" : null),
			Step("splash ended, MainScene loaded", () => Application.loadedLevelName == "MainScene" ? "" : null),
			Step("patch read", () => UpdateManager.Instance && UpdateManager.Instance.rlPatch != null && UpdateManager.Instance.rlPatch.levelCosts.Length > 0 ? "level costs " + string.Join(", ", UpdateManager.Instance.rlPatch.levelCosts) : null),
			Step("news shown", () => Shown(Object.FindObjectsOfType<NewsButton>().Select(n => n.content.text))),
			Step("poll shown", () => PollButtonsGUI.Instance && PollButtonsGUI.Instance.question.gameObject.activeInHierarchy ? PollButtonsGUI.Instance.question.text : null),
			Step("multiplayer off", () => MultiplayerMain.Instance && MultiplayerMain.Instance.roomList.multiplayerOffMessage.gameObject.activeInHierarchy ? MultiplayerMain.Instance.roomList.multiplayerOffMessage.text : null),
			Step("truck loaded with its saved setup", () => TruckMainSlave.Instance ? TruckMainSlave.Instance.name + ", parts " + Shown(Parts()) : null),
			Step("level loaded and objectives set", () => SetupLevel.Instance && SetupLevel.Instance.isLevelLoaded && ObjectiveManager.startObjectiveGates.Count > 0
				? ObjectiveManager.startTimedGates.Count + " timed races, " + ObjectiveManager.startChallengeGates.Count + " challenges, " + ObjectiveManager.Collectables.Count(c => c.isActive) + " active collectables, " + ObjectiveManager.Secrets.Count + " secrets" : null),
		};

		Scenes.Register();
		Application.LoadLevel("Splash");
		for (int frame = Mathf.CeilToInt(seconds / EngineLoop.frameTime); frame > 0; frame--)
		{
			EngineLoop.Step();
			while (steps.Count > 0)
			{
				string detail = steps[0].Value();
				if (detail == null) break;
				Debug.Log("[start] " + Time.time.ToString("0.00") + " s: " + steps[0].Key + (detail.Length > 0 ? ": " + detail : ""));
				steps.RemoveAt(0);
			}
		}
		foreach (KeyValuePair<string, Func<string>> missed in steps) Debug.LogWarning("[start] not reached: " + missed.Key);
		Debug.Log("[start] ran " + Time.frameCount + " frames, " + Time.time.ToString("0.0") + " s of game time, in scene " + Application.loadedLevelName);
	}

	static KeyValuePair<string, Func<string>> Step(string name, Func<string> reached) { return new KeyValuePair<string, Func<string>>(name, reached); }

	static string Shown(IEnumerable<string> items)
	{
		List<string> list = items.ToList();
		return list.Count > 0 ? string.Join("; ", list) : null;
	}

	static IEnumerable<string> Parts()
	{
		foreach (Transform part in TruckMainSlave.Instance.bodyParts.transform)
			if (part.gameObject.activeSelf) yield return part.name;
	}
}
