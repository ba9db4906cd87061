using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>A fresh engine for each test: empty scene and registries, and a PlayerPrefs file of its own.</summary>
	public static class World
	{
		public static string Fresh()
		{
			EngineLoop.Reset();
			string prefs = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N") + ".txt");
			Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", prefs);
			return prefs;
		}

		/// <summary>
		/// One run of the game on the current PlayerPrefs file: the engine and the cart's statics
		/// emptied, then MainScene loaded as the splash loads it.
		/// </summary>
		public static void MainScene()
		{
			EngineLoop.Reset();
			PurchaseManager.shoppingCart = new PurchaseManager.ShoppingCart();
			PurchaseManager.lastUpgrade = new PurchaseManager.LastUpgrade();
			PurchaseManager.paintUnlocks.Clear();
			MoneyManager.MoneyMultiplier = 1f;
			Scenes.Register();
			Application.LoadLevel("MainScene");
		}

		/// <summary>The object at a path of names from a root object, e.g. "Menu/Parts/Label".</summary>
		public static GameObject Find(string path)
		{
			string[] names = path.Split('/');
			// the store is closed (inactive) between openings: it is reached through its instance
			Transform t = names[0] == "InAppPurchases" ? InAppPurchaseGUI.Instance.transform : GameObject.Find(names[0]).transform;
			for (int i = 1; i < names.Length; i++) t = t.Find(names[i]);
			return t.gameObject;
		}

		/// <summary>A tap as the UI camera delivers it: pressed, clicked, released; then a frame.</summary>
		public static void Tap(string path)
		{
			GameObject go = Find(path);
			UICamera.Notify(go, "OnPress", true);
			UICamera.Notify(go, "OnClick", null);
			UICamera.Notify(go, "OnPress", false);
			EngineLoop.Step();
		}

		public static void Click(Component button)
		{
			UICamera.Notify(button.gameObject, "OnClick", null);
		}

		public static List<string> CaptureLog()
		{
			List<string> log = new List<string>();
			Application.RegisterLogCallback((text, stack, type) => log.Add(text));
			return log;
		}
	}
}
