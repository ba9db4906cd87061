// Stand-in for the screen transition kit (Prime31.TransitionKit): the fade transition's settings.
// Plain stand-in written from the game's calls: it keeps the values and draws nothing.
using UnityEngine;

namespace Prime31.TransitionKit
{
	public class GigabitFadeTransition
	{
		public float duration = 0.5f;
		public Color fadeToColor = Color.black;
		public bool isStillLoading;
		public bool startFaded;
	}
}
