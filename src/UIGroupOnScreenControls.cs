using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A menu panel whose on-screen controls come in groups, of which one shows at a time.
/// </summary>
public class UIGroupOnScreenControls : MonoBehaviour {
	public List<UIOnScreenControls> groups = new List<UIOnScreenControls>();

	public void Show (int index) {
		for (int i = 0; i < groups.Count; i++) {
			if (i == index) {
				groups[i].Show();
			}
			else {
				groups[i].HideAll();
			}
		}
	}

	public void HideAll () {
		foreach (UIOnScreenControls group in groups) {
			group.HideAll();
		}
	}
}
