/*
 * Plays menu sounds on separate AudioSources for clicks, whooshes and one-off effects. It also
 * scales their volumes from a single global amount. Awake creates any source not assigned in the
 * inspector. Clicks and whooshes pick a random clip from their lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuSounds : MonoBehaviour {
	private static MenuSounds instance;
	private AudioSource clickSources;
	private AudioSource wooshSources;
	public float clickVolume = 1f;
	public List<AudioClip> clicks = new List<AudioClip>();
	
	[Space (10)]
	public float wooshVolume = 1f;
	public List<AudioClip> wooshes = new List<AudioClip>();

	[Space (10)]
	public AudioSource effectsSource;
	[Space (10)]
	public AudioClip iap;
	public float iapVolume;

	[Space (10)]
	public AudioSource menuMusic;
	public float menuMusicVolume = 1f;

	public static MenuSounds Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType<MenuSounds>();
			}
			return instance;
		}
	}

	/// <summary>
	/// Sets each channel to its base volume times amount; for example clickVolume 0.8 and amount
	/// 0.5 give 0.4. The sources are created here too in case this runs before Awake.
	/// </summary>
	public void ChangeVolume (float amount) {
		if (clickSources == null) {
			clickSources = gameObject.AddComponent <AudioSource>();
		}
		if (wooshSources == null) {
			wooshSources = gameObject.AddComponent <AudioSource>();
		}
		if (effectsSource == null) {
			effectsSource = gameObject.AddComponent <AudioSource>();
		}

		menuMusic.volume = menuMusicVolume * amount;
		clickSources.volume = clickVolume * amount;
		wooshSources.volume = wooshVolume * amount;
	}

	/// <summary>
	/// Claims the static instance and adds an AudioSource to this GameObject for each channel left
	/// unassigned.
	/// </summary>
	void Awake () {
		instance = this;
		if (clickSources == null) {
			clickSources = gameObject.AddComponent <AudioSource>();
		}
		if (wooshSources == null) {
			wooshSources = gameObject.AddComponent <AudioSource>();
		}
		if (effectsSource == null) {
			effectsSource = gameObject.AddComponent <AudioSource>();
		}
	}

	public void PlayIap () {
		PlaySound(iap, iapVolume);
	}

	void PlaySound (AudioClip clip, float volume, float pitch = 1f) {
		effectsSource.clip = clip;
		effectsSource.pitch = pitch;
		// Effects volume is computed per play from SoundSettingsGUI's menuVolume rather than set
		// by ChangeVolume.
		effectsSource.volume = volume * SoundSettingsGUI.Instance.menuVolume;
		effectsSource.Play();
	}

	public void PlayClick () {
		// The integer Random.Range excludes its upper bound, so any index is valid; the list must
		// not be empty.
		int randomIndex = Random.Range(0, clicks.Count);
		clickSources.clip = clicks[randomIndex];
		clickSources.Play();
	}

	public void PlayWoosh () {
		int randomIndex = Random.Range(0, wooshes.Count);
		wooshSources.clip = wooshes[randomIndex];
		wooshSources.Play();
	}
}
