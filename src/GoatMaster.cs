using UnityEngine;

/// <summary>
/// Waits in the goat jail once every secret goat is collected. Its object hides itself in Awake,
/// after keeping the instance, so Instance is found while it is hidden.
/// </summary>
public class GoatMaster : MonoBehaviour
{
	static GoatMaster instance;
	public static GoatMaster Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<GoatMaster>();
			}
			return instance;
		}
	}

	void Awake()
	{
		instance = this;
		gameObject.SetActive(false);
	}

	public void ResetRigidbodies()
	{
		foreach (Rigidbody body in GetComponentsInChildren<Rigidbody>(true))
		{
			body.velocity = Vector3.zero;
			body.angularVelocity = Vector3.zero;
		}
	}
}
