using UnityEngine;

public static class GarageScene
{
	public static void RegisterPrefabs() { }

	public static void Build() { }
}
