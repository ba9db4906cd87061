/*
 * Shows a loading bar made of 30 tick sprites, taken from the bar's child objects, plus two
 * labels. Increment lights the ticks in proportion to a 0 to 1 progress value.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadingWorld : MonoBehaviour {

	public UILabel bw;
	public UILabel pw;
	public UISprite circle;
	public float fillAmount;
	public GameObject bar;
	
	public float fillSpeed = 0.1f;
	public bool shouldSpin = true;
	List<GameObject> ticks = new List<GameObject>();
	
	void Start()
	{
		foreach(Transform g in bar.transform)
		{
			ticks.Add(g.gameObject);
		}
	}
	
	public void Increment(float value)
	{
		// A progress of 0.5 becomes 15 and lights ticks 0 to 14; the bar needs at least 30
		// children.
		value *= 30;
		for (int i = 0; i < 30; i++)
		{
			if (i < value)
			{
				ticks[i].GetComponent<UISprite>().enabled = true;
			}
			else
			{
				ticks[i].GetComponent<UISprite>().enabled = false;
			}
		}
	}
	
	public void Show ()
	{
		bw.enabled = true;
		pw.enabled = true;
		
		bar.SetActive(true);
	}
	
	/// <summary>
	/// Same as Show, but after half a second.
	/// </summary>
	IEnumerator ShowIE()
	{
		yield return new WaitForSeconds(0.5f);
		bw.enabled = true;
		pw.enabled = true;
		
		bar.SetActive(true);
	}
	
	public void Reset ()
	{
		for (int i = 0; i < 30; i++)
		{
			ticks[i].GetComponent<UISprite>().enabled = false;
		}
		bar.SetActive(false);
		bw.enabled = false;
		pw.enabled = false;
	}
}
