using System;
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
	}
}
