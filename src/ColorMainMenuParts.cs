using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The coloured parts of a main menu panel. hsvV is the panel's own brightness, which the main
/// colour's hue and saturation are shown at.
/// </summary>
public class ColorMainMenuParts : MonoBehaviour {
	public float hsvV = 1f;
	public List<UIWidget> parts = new List<UIWidget>();

	public void SetColors (Color color) {
		foreach (UIWidget part in parts) {
			part.color = color;
		}
	}
}
