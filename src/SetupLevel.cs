using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// References of the loaded level. isLevelLoaded is set once its colliders and objectives are
/// ready; the minimap and the level completion panel are filled then.
/// </summary>
public class SetupLevel : MonoBehaviour
{
	static SetupLevel instance;
	public static SetupLevel Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<SetupLevel>();
			}
			return instance;
		}
	}

	public bool isLevelLoaded;
	public PhysicMaterial dirt;
	public Transform goatJail;
	public Material redGate, greenGate, orangeGate, blueGate, whiteGate;
	public List<GameObject> homeObjects = new List<GameObject>();

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		Minimap.Instance.Init();
		LevelSelectCompletion.Instance.Init(LevelManager.Instance.currentLevel);
	}
}
