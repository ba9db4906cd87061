using UnityEngine;

/// <summary>
/// Keeps the tutorial flags and saves them as SaveManager's six states: 0 the truck selection
/// (Trucks button), 1 the garage (Home button), 2 the throttle in a level; 3 to 5 are kept as loaded.
/// </summary>
public class TutorialGUI : MonoBehaviour {
	private static TutorialGUI instance;

	private bool[] states = new bool[6];
	private bool throttleTutorialIsNeeded;

	public static TutorialGUI Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType<TutorialGUI>();
			}
			return instance;
		}
	}

	/// <summary>
	/// Cleared on the first throttle change; saved at once, as no other call saves it.
	/// </summary>
	public bool ThrottleTutorialIsNeeded {
		get {
			return throttleTutorialIsNeeded;
		}
		set {
			throttleTutorialIsNeeded = value;
			SaveState();
		}
	}

	void Awake () {
		instance = this;
		string[] savedStates = SaveManager.LoadTutorialStates().Split(',');
		for (int i = 0; i < states.Length; i++) {
			states[i] = bool.Parse(savedStates[i]);
		}
		throttleTutorialIsNeeded = states[2];
	}

	void Start () {
		MainMenuButtons.Instance.truckTutorialIsNeeded = states[0];
		MainMenuButtons.Instance.homeTutorialIsNeeded = states[1];
		NGUITools.SetActive(MainMenuButtons.Instance.truckTutorial, states[0]);
		NGUITools.SetActive(MainMenuButtons.Instance.homeTutorial, states[1]);
	}

	public void SaveState () {
		states[0] = MainMenuButtons.Instance.truckTutorialIsNeeded;
		states[1] = MainMenuButtons.Instance.homeTutorialIsNeeded;
		states[2] = throttleTutorialIsNeeded;
		SaveManager.SaveTutorialStates(string.Join(",", System.Array.ConvertAll(states, s => s.ToString().ToLower())));
	}
}
