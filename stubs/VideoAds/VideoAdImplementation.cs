// Stand-in for the video-ad plugin (VideoAdImplementation). Plain stand-in written from the game's
// calls: there is no ad network, so no ad is ever ready and PlayAd shows nothing.
using UnityEngine;

public static class VideoAdImplementation
{
	public enum AdPlatform { None, UnityAds, Vungle }

	public static AdPlatform IsAdReady()
	{
		return AdPlatform.None;
	}

	public static void PlayAd()
	{
		Debug.Log("Video ad stand-in: no ad network, no ad shown.");
	}
}
