using UnityEngine;

/// <summary>
/// A label that shows one of its texts, chosen by index.
/// </summary>
public class UIChangeLabelText : MonoBehaviour {
	public UILabel label;
	public string[] texts;

	public void ChangeText (int index) {
		label.text = texts[index];
	}
}
