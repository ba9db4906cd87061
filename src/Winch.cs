/*
 * Scene-wide winching flag: Instance searches the scene until Awake registers the component, and
 * EndWinch clears the flag.
 */
using UnityEngine;

public class Winch : MonoBehaviour
{
	static Winch instance;
	public static Winch Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<Winch>();
			}
			return instance;
		}
	}

	public bool isWinching;

	void Awake()
	{
		instance = this;
	}

	public void EndWinch()
	{
		isWinching = false;
	}
}
