/*
 * Caches its own sprite and child label for Minimap to recolour and renumber.
 */
using UnityEngine;

public class MinimapMarker : MonoBehaviour {
	public UISprite icon;
	public UILabel number;

	void Start () {
		icon = GetComponent<UISprite>();
		number = GetComponentInChildren<UILabel>();
	}
}
