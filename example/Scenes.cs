// The start's scene builders: engine scenes can't be had here, so each scene is built from plain
// GameObjects with the game's components and the inspector values they need. Each part of the game
// has its own builder file (<Part>Scene.cs); MainScene builds them in this order, so a later part can
// find the objects of an earlier one.
using UnityEngine;

public static class Scenes
{
	public static void Register()
	{
		EngineLoop.RegisterScene("Splash", SplashScene.Build);
		EngineLoop.RegisterScene("MainScene", BuildMainScene);
		GarageScene.RegisterPrefabs();
		MultiplayerScene.RegisterPrefabs();
	}

	public static void BuildMainScene()
	{
		MenuScene.Build();
		SettingsScene.Build();
		ShopScene.Build();
		GarageScene.Build();
		CameraScene.Build();
		LevelScene.Build();
		MultiplayerScene.Build();
	}
}
