/*
 * On press down, plays a click or whoosh through MenuSounds according to soundType.
 */
using UnityEngine;

public class MenuSoundsElement : MonoBehaviour {
	public MenuSoundType soundType;

	void OnPress (bool isDown) {
		if (isDown) {
			PlaySound();
		}
	}

	void PlaySound () {
		switch (soundType) {
		case MenuSoundType.Click:
			MenuSounds.Instance.PlayClick();
			break;
		case MenuSoundType.Woosh:
			MenuSounds.Instance.PlayWoosh();
			break;
		}
	}
}
