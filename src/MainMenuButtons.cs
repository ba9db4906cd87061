using UnityEngine;

/// <summary>
/// The main menu's state: whether it is showing, and the tutorial overlays of the Trucks and Home
/// buttons with whether each is still needed (set from the saved states by TutorialGUI).
/// </summary>
public class MainMenuButtons : MonoBehaviour {
	private static MainMenuButtons instance;

	public GameObject truckTutorial;
	public GameObject homeTutorial;
	public bool truckTutorialIsNeeded = true;
	public bool homeTutorialIsNeeded = true;
	public bool isInMainMenu = true;

	public static MainMenuButtons Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType<MainMenuButtons>();
			}
			return instance;
		}
	}

	void Awake () {
		instance = this;
	}
}
