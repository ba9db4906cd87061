// Stand-in for the vehicle physics kit the truck is built on (Drivetrain, Clutch, CarController,
// Wheel). Plain stand-in written from the game's calls: its members hold their values and it
// drives nothing.
using UnityEngine;

public class Drivetrain : MonoBehaviour
{
	public static Drivetrain Instance;

	/// <summary>0 is reverse, 1 neutral, 2 and up the forward gears.</summary>
	public int gear = 1;
	public bool automatic = true;
	public bool autoReverse = true;
	public Clutch clutch = new Clutch();

	void Awake()
	{
		Instance = this;
	}
}

[System.Serializable]
public class Clutch
{
	[SerializeField] float position = 1f;

	/// <summary>0 cuts the drive, 1 engages it.</summary>
	public void SetClutchPosition(float value)
	{
		position = Mathf.Clamp01(value);
	}

	public float GetClutchPosition()
	{
		return position;
	}
}

public class CarController : MonoBehaviour
{
	/// <summary>While true the game holds the clutch and the player cannot drive.</summary>
	public bool isClutchHeldByGame;
}

public class Wheel : MonoBehaviour
{
	public Rigidbody body;
	public float width = 0.3f;
	public float radius = 0.4f;
	public float rimRadius = 0.25f;
	public SphereCollider sphereCollider;
}
