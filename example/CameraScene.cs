using UnityEngine;

public static class CameraScene
{
	public static void Build() { }
}
