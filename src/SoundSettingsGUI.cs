using UnityEngine;

/// <summary>
/// The menu volume setting: loaded from the save at start and given to the menu sounds; moving the
/// slider changes and saves it.
/// </summary>
public class SoundSettingsGUI : MonoBehaviour {
	private static SoundSettingsGUI instance;

	public UISlider menuSlider;
	public float menuVolume = 1f;

	public static SoundSettingsGUI Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType<SoundSettingsGUI>();
			}
			return instance;
		}
	}

	void Awake () {
		instance = this;
		menuVolume = SaveManager.LoadVolumeMenu();
	}

	void Start () {
		MenuSounds.Instance.ChangeVolume(menuVolume);
		menuSlider.value = menuVolume;
		menuSlider.onChange.Add(new EventDelegate(MenuVolumeChanged));
	}

	public void MenuVolumeChanged () {
		menuVolume = menuSlider.value;
		SaveManager.SaveVolumeMenu(menuVolume);
		MenuSounds.Instance.ChangeVolume(menuVolume);
	}
}
