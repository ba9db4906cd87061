using UnityEngine;

public static class MultiplayerScene
{
	public static void RegisterPrefabs() { }

	public static void Build() { }
}
