using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The truck the local player drives: its parts and options, the paint it comes with, the vehicle
/// physics it is driven by, and the time and distance it adds to the statistics.
/// </summary>
public class TruckMainSlave : MonoBehaviour
{
	static TruckMainSlave instance;
	public static TruckMainSlave Instance
	{
		get
		{
			if( instance == null )
				instance = FindObjectOfType(typeof(TruckMainSlave)) as TruckMainSlave;

			return instance;
		}
	}

	// body parts container
	public GameObject bodyParts;

	public WheelOptions wheelOptions;
	public List<SuspensionModel> frontSuspensions = new List<SuspensionModel>();
	public List<SuspensionModel> rearSuspensions = new List<SuspensionModel>();

	// paint used until the player saves their own
	public Colors colors = new Colors();

	public Drivetrain drivetrain;
	public CarController carController;

	Vector3 lastPosition;

	[System.Serializable]
	public class Colors
	{
		public Color body = Color.white;
		public Color metal = Color.white;
		public Color tube = Color.white;
		public Color axle = Color.white;
		public Color ring = Color.white;
		public Color spoke = Color.white;
		public Color bolt = Color.white;
	}

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		lastPosition = transform.position;
	}

	void Update()
	{
		// seconds and metres
		StatisticsManager.AddToTruckTimePlayed(Time.deltaTime);
		StatisticsManager.AddToTruckDistanceTraveled(Vector3.Distance(lastPosition, transform.position));
		lastPosition = transform.position;
	}
}
