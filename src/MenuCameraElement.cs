/*
 * Moves the menu camera to the view in cameraName when this element is pressed down. It refuses
 * while the cart holds items if a MainMenuItem allows blocking. Pressing the objects named
 * "Trucks" or "Home" also dismisses that tutorial and saves tutorial state first.
 */
using UnityEngine;

public class MenuCameraElement : MonoBehaviour {
	public string cameraName;

	void OnPress (bool isDown) {
		if (isDown) {
			// Both conditions must hold to block: an element without MainMenuItem, or with
			// canBeBlockedByFullCart false, switches even when the cart total is above zero.
			if (GetComponent<MainMenuItem>() != null && PurchaseManager.shoppingCart.totalCost > 0 && GetComponent<MainMenuItem>().canBeBlockedByFullCart) {
				return;
			}
			if (gameObject.name.Equals("Trucks")) {
				NGUITools.SetActive(MainMenuButtons.Instance.truckTutorial, false);
				MainMenuButtons.Instance.truckTutorialIsNeeded = false;
				TutorialGUI.Instance.SaveState();
			}
			else if (gameObject.name.Equals("Home")) {
				NGUITools.SetActive(MainMenuButtons.Instance.homeTutorial, false);
				MainMenuButtons.Instance.homeTutorialIsNeeded = false;
				TutorialGUI.Instance.SaveState();
			}
			ChangeCamera();
		}
	}

	public void ChangeCamera () {
		MenuCameras.Instance.ChangeCamera(cameraName);
	}
}
