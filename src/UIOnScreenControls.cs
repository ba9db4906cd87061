using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The on-screen controls of one menu panel, shown while the panel is open.
/// </summary>
public class UIOnScreenControls : MonoBehaviour {
	public List<GameObject> controls = new List<GameObject>();

	public void Show () {
		foreach (GameObject control in controls) {
			NGUITools.SetActive(control, true);
		}
	}

	public void HideAll () {
		foreach (GameObject control in controls) {
			NGUITools.SetActive(control, false);
		}
	}
}
