// The start: a game's scripts are started by their engine, and here the engine is a stand-in, so
// this program does the engine's part and no more. It registers the prefabs the code loads by name
// and the scene builders (Scenes.cs), loads the splash scene and runs the frame loop for a span of
// game time; what the game logs is printed on the way.
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		float seconds = args.Length > 0 ? float.Parse(args[0], System.Globalization.CultureInfo.InvariantCulture) : 20f;
		Scenes.Register();
		Application.LoadLevel("Splash");
		EngineLoop.Run(seconds);
		Debug.Log("Ran " + Time.frameCount + " frames, " + Time.time.ToString("0.0") + " s of game time, in scene " + Application.loadedLevelName);
	}
}
