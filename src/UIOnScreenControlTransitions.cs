using UnityEngine;
using System.Collections;

/// <summary>
/// A popup that comes in and goes out with its tweens: Show turns it on and plays them forward, Hide
/// plays them in reverse and turns it off once the longest has played.
/// </summary>
public class UIOnScreenControlTransitions : MonoBehaviour {

	public void Show () {
		NGUITools.SetActive(gameObject, true);
		// a Hide still playing out must not turn the popup off again
		StopAllCoroutines();
		foreach (UITweener tween in GetComponentsInChildren<UITweener>()) {
			tween.PlayForward();
		}
	}

	public void Hide () {
		float duration = 0f;
		foreach (UITweener tween in GetComponentsInChildren<UITweener>()) {
			tween.PlayReverse();
			duration = Mathf.Max(duration, tween.duration);
		}
		StartCoroutine(TurnOff(duration));
	}

	IEnumerator TurnOff (float delay) {
		yield return new WaitForSeconds(delay);
		NGUITools.SetActive(gameObject, false);
	}
}
