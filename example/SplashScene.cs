using UnityEngine;

/// <summary>
/// The splash: the two logos fade in, a sound of a few seconds plays, then the world panel fades
/// in and MainScene loads (RevSplashAnimation).
/// </summary>
public static class SplashScene
{
	public static void Build()
	{
		GameObject splash = new GameObject("Splash");
		splash.AddComponent<UIPanel>();
		AudioSource sound = splash.AddComponent<AudioSource>();
		sound.clip = AudioClip.Create("SplashSound", 3 * 22050, 1, 22050, false, false);

		RevSplashAnimation animation = splash.AddComponent<RevSplashAnimation>();
		animation.offroad = Logo("Offroad", splash.transform);
		animation.rev = Logo("Rev", splash.transform);

		GameObject world = new GameObject("LoadingWorld");
		world.transform.parent = splash.transform;
		animation.loadingWorld = world.AddComponent<UIPanel>();
		animation.loadingWorld.alpha = 0f;
		TweenAlpha fade = world.AddComponent<TweenAlpha>();
		fade.duration = 0.4f;
		fade.enabled = false;
	}

	static Transform Logo(string name, Transform parent)
	{
		GameObject logo = new GameObject(name);
		logo.transform.parent = parent;
		logo.AddComponent<UISprite>().alpha = 0f;
		logo.AddComponent<TweenAlpha>().duration = 1.5f;
		return logo.transform;
	}
}
