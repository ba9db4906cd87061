using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Registry of the truck's exhaust parts; each ExhaustElement adds itself.
/// </summary>
public class ExhaustManager : MonoBehaviour
{
	static ExhaustManager instance;
	public static ExhaustManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<ExhaustManager>();
			}
			return instance;
		}
	}
	
	public List<ExhaustElement> exhaustParts = new List<ExhaustElement>();
}
