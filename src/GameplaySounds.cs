/*
 * A single effects AudioSource plays every objective, race and purchase sound. Each Play method
 * hands its clip to PlaySound, either with the caller's volume or at full volume 1. Instance falls
 * back to a scene search until Awake has stored this object.
 */
using UnityEngine;

/// <summary>
/// Plays the sounds of objectives and the race on one effects source.
/// </summary>
public class GameplaySounds : MonoBehaviour
{
	static GameplaySounds instance;
	public static GameplaySounds Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<GameplaySounds>();
			}
			return instance;
		}
	}

	public AudioSource effectsSource;
	public AudioClip collectable;
	public AudioClip secret;
	public AudioClip finishGate;
	public AudioClip intermediateGate;
	public AudioClip rollIntoObjective;
	public AudioClip countdown;
	public AudioClip goButton;
	public AudioClip iap;

	void Awake()
	{
		instance = this;
		// When no source is assigned in the inspector, one is added to this object so PlaySound
		// has a source to use.
		if (effectsSource == null)
		{
			effectsSource = gameObject.AddComponent<AudioSource>();
		}
	}

	public void PlayCollectable(float volume)
	{
		PlaySound(collectable, volume);
	}

	public void PlaySecret(float volume)
	{
		PlaySound(secret, volume);
	}

	public void PlayFinishGate(float volume)
	{
		PlaySound(finishGate, volume);
	}

	public void PlayIntermediateGate(float volume)
	{
		PlaySound(intermediateGate, volume);
	}

	public void PlayRollIntoObjective(float volume)
	{
		PlaySound(rollIntoObjective, volume);
	}

	public void PlayCountdown()
	{
		PlaySound(countdown, 1f);
	}

	public void PlayGoButton()
	{
		PlaySound(goButton, 1f);
	}

	public void PlayIap()
	{
		PlaySound(iap, 1f);
	}

	/// <summary>
	/// The shared source's clip is swapped before Play, so a new sound cuts off whichever sound is
	/// still playing.
	/// </summary>
	void PlaySound(AudioClip clip, float volume)
	{
		effectsSource.clip = clip;
		effectsSource.volume = volume;
		effectsSource.Play();
	}
}
