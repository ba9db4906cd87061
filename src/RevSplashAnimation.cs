/*
 * Plays a splash intro. Two logo transforms fade in, a sound starts after 2.5 seconds, and while
 * audio plays the first logo tilts and grows with the summed loudness of the listener output. When
 * the sound ends, the logos fade out on a 0.5 second tween. Two seconds later the world panel
 * fades in, and half a second after that the logos are hidden and MainScene loads with the
 * listener muted.
 */
using UnityEngine;
using System.Collections;

public class RevSplashAnimation : MonoBehaviour 
{	
	float startRotation;
	float startScale;
	
	// first row
	public Transform offroad;
	public Transform rev;
	
	private UIPanel panel;
	// the panel that holds a really big world.  Hide the big world until I'm done animating	
	public UIPanel loadingWorld;

	public int detail = 500;
	public float rotationAmplitude = 0.1f;
	public float scaleAmplitude = 0.1f;
	
	private bool audioWasPlayed;
	
	void Start() 
	{
		offroad.GetComponent<TweenAlpha>().PlayForward();
		rev.GetComponent<TweenAlpha>().PlayForward();
		
		startRotation = offroad.rotation.eulerAngles.z;
		startScale = offroad.localScale.x;
		
		panel = GetComponent<UIPanel>();
		
		StartCoroutine(StartSound());
	}
	
	IEnumerator StartSound()
	{
		yield return new WaitForSeconds(2.5f);
		audio.Play();
		audioWasPlayed = true;
	}

	void Update() 
	{
		float[] samples = new float[detail];

		// Sums the absolute values of detail samples from channel 0. With the defaults, a sum of 3
		// adds 0.3 degrees of tilt and 0.3 to the starting scale.
		AudioListener.GetOutputData(samples, 0);
		
		float sample = 0.0f;
		for (int i = 0; i < samples.Length; i++)
		{
			sample += System.Math.Abs(samples[i]);
		}
		
		offroad.rotation = Quaternion.Euler (0, 0, startRotation + (sample*rotationAmplitude)); 
		offroad.localScale = new Vector3(startScale + (sample*scaleAmplitude), startScale + (sample*scaleAmplitude), 1);
		
		// audioWasPlayed is set only after the delayed Play and is cleared here, so this branch
		// runs once, after the sound ends and never before it begins.
		if(!audio.isPlaying && audioWasPlayed)
		{	
			audioWasPlayed = false;
			// go
			offroad.GetComponent<TweenAlpha>().duration = 0.5f;
			rev.GetComponent<TweenAlpha>().duration = 0.5f;
			
			offroad.GetComponent<TweenAlpha>().ResetToBeginning();
			rev.GetComponent<TweenAlpha>().ResetToBeginning();
			
			// fade in the world
			StartCoroutine(FadeInBuildingWorld());
		}
	}
	
	// if the world is still updating
	IEnumerator FadeInBuildingWorld()
	{
		yield return new WaitForSeconds(2.0f);
		loadingWorld.GetComponent<TweenAlpha>().PlayForward();
		
		yield return new WaitForSeconds(0.5f);

		LoadLevel();
	}
	
	IEnumerator  LoadLevelIE( )
	{
		yield return 0;
		
		AudioListener.volume = 0;
		
		Application.LoadLevel("MainScene");
	}
	
	public void LoadLevel()
	{
		offroad.gameObject.SetActive(false);
		rev.gameObject.SetActive(false);
	   	loadingWorld.alpha = 1;
		StartCoroutine(LoadLevelIE());
	}
}
