using UnityEngine;

/// <summary>
/// The on-screen arrow that plays its animation on each right gate.
/// </summary>
public class ObjectiveArrow : MonoBehaviour
{
	static ObjectiveArrow instance;
	public static ObjectiveArrow Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<ObjectiveArrow>();
			}
			return instance;
		}
	}

	void Awake()
	{
		instance = this;
	}

	public void FireAnimation()
	{
		GetComponent<UIPlayTween>().Play(true);
	}
}
