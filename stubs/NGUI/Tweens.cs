// Stand-in for the NGUI kit: tweens (UITweener, TweenAlpha, TweenPosition) and UIPlayTween. Plain
// stand-in written from the game's calls: an enabled tween runs over game time in Update, then
// disables itself and runs onFinished. Not the kit.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	[SerializeField] float factor;
	[SerializeField] bool forward = true;

	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }

	internal void Play(bool playForward)
	{
		forward = playForward;
		enabled = true;
	}

	/// <summary>Puts the tween back at the start of its current direction.</summary>
	public void ResetToBeginning()
	{
		factor = forward ? 0f : 1f;
		Sample(factor);
	}

	void Update()
	{
		float step = duration > 0f ? Time.deltaTime / duration : 1f;
		factor = Mathf.Clamp01(factor + (forward ? step : -step));
		Sample(factor);
		if ((forward && factor >= 1f) || (!forward && factor <= 0f))
		{
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
	}

	protected abstract void Sample(float t);
}

public class TweenAlpha : UITweener
{
	public float from = 0f;
	public float to = 1f;

	protected override void Sample(float t)
	{
		float alpha = Mathf.Lerp(from, to, t);
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null) widget.alpha = alpha;
		else
		{
			UIPanel panel = GetComponent<UIPanel>();
			if (panel != null) panel.alpha = alpha;
		}
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Sample(float t)
	{
		transform.localPosition = Vector3.Lerp(from, to, t);
	}
}

/// <summary>Plays the tweens on its own object and runs onFinished once they have all ended.</summary>
public class UIPlayTween : MonoBehaviour
{
	public bool resetOnPlay;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	UITweener[] playing;

	public void Play(bool forward)
	{
		playing = GetComponents<UITweener>();
		foreach (UITweener tween in playing)
		{
			tween.Play(forward);
			if (resetOnPlay) tween.ResetToBeginning();
		}
	}

	void Update()
	{
		if (playing == null) return;
		foreach (UITweener tween in playing) if (tween != null && tween.enabled) return;
		playing = null;
		EventDelegate.Execute(onFinished);
	}
}
