/*
 * This is a view over PurchaseManager.shoppingCart. Awake wires the open, close, checkout and five
 * remove buttons, and each action passes through to the cart model, then updates icons, labels or
 * the grid. categoryIcons is indexed by PurchaseCategory value, which RemovePurchases,
 * TurnOnCategoryIcon and AnimateMoney all rely on. A money change is shown by moving one shared
 * label onto the changed category's icon and replaying its fade.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The garage cart: one cost label and remove button per purchase category, the total against the
/// player's money, and checkout. The labels are filled by PurchaseManager.ShoppingCart.
/// </summary>
public class ShoppingCartGUI : MonoBehaviour
{
	static ShoppingCartGUI instance;
	public static ShoppingCartGUI Instance
	{
		get
		{
			if (instance == null)
				instance = FindObjectOfType(typeof(ShoppingCartGUI)) as ShoppingCartGUI;

			return instance;
		}
	}

	public GameObject cart;
	public GameObject checkoutButtons;
	public UIGrid grid;

	public UIButton openButton;
	public UIButton closeButton;
	public UIButton checkoutButton;
	public UIButton removePaint;
	public UIButton removeParts;
	public UIButton removePowertrain;
	public UIButton removeSuspension;
	public UIButton removeTires;

	public UILabel powertrainCost;
	public UILabel paintCost;
	public UILabel partsCost;
	public UILabel tiresCost;
	public UILabel suspensionCost;
	public UILabel totalCost;
	public UILabel currentMoney;

	// in PurchaseCategory order: Paint, Parts, Powertrain, Suspension, Tires
	public List<GameObject> categoryIcons = new List<GameObject>();

	// shown by the cart button for a moment after a pick
	public UILabel cartTotal;
	public float hideDelay = 2f;

	// fades out over the icon of the category that changed
	public UILabel moneyChange;

	void Awake()
	{
		instance = this;

		openButton.onClick.Add(new EventDelegate(OpenCart));
		closeButton.onClick.Add(new EventDelegate(CloseCart));
		checkoutButton.onClick.Add(new EventDelegate(Checkout));

		// The on-screen remove buttons pass false, so the saved setup of that category is loaded
		// back onto the truck.
		EventDelegate.Add(removePaint.onClick, () => RemovePaintPurchases(false));
		EventDelegate.Add(removeParts.onClick, () => RemovePartsPurchases(false));
		EventDelegate.Add(removePowertrain.onClick, () => RemovePowertrainPurchases(false));
		EventDelegate.Add(removeSuspension.onClick, () => RemoveSuspensionPurchases(false));
		EventDelegate.Add(removeTires.onClick, () => RemoveTiresPurchases(false));
	}

	public void OpenCart()
	{
		NGUITools.SetActive(cart, true);
		// The checkout buttons show only while the cart holds at least one category.
		NGUITools.SetActive(checkoutButtons, PurchaseManager.shoppingCart.shoppingCartCategories.Count > 0);
		PurchaseManager.shoppingCart.SetMoneyLabels();
		// The grid is laid out again because category icons may have been switched on or off since
		// the cart was last shown.
		grid.Reposition();
	}

	public void CloseCart()
	{
		NGUITools.SetActive(cart, false);
	}

	void Checkout()
	{
		PurchaseManager.shoppingCart.Checkout();
	}

	/// <summary>
	/// isCancelOrPurchase keeps the truck as it is; otherwise the saved setup of that category is
	/// loaded back onto it.
	/// </summary>
	public void RemovePaintPurchases(bool isCancelOrPurchase)
	{
		RemovePurchases(PurchaseCategory.Paint, isCancelOrPurchase);
	}

	public void RemovePartsPurchases(bool isCancelOrPurchase)
	{
		RemovePurchases(PurchaseCategory.Parts, isCancelOrPurchase);
	}

	public void RemovePowertrainPurchases(bool isCancelOrPurchase)
	{
		RemovePurchases(PurchaseCategory.Powertrain, isCancelOrPurchase);
	}

	public void RemoveSuspensionPurchases(bool isCancelOrPurchase)
	{
		RemovePurchases(PurchaseCategory.Suspension, isCancelOrPurchase);
	}

	public void RemoveTiresPurchases(bool isCancelOrPurchase)
	{
		RemovePurchases(PurchaseCategory.Tires, isCancelOrPurchase);
	}

	void RemovePurchases(PurchaseCategory category, bool isCancelOrPurchase)
	{
		PurchaseManager.shoppingCart.RemoveCategoryFromCart(category, isCancelOrPurchase);
		// categoryIcons must keep the PurchaseCategory order; for example, Suspension is 3 and
		// hides the fourth icon.
		NGUITools.SetActive(categoryIcons[(int)category], false);
	}

	public void ResetGrid()
	{
		grid.Reposition();
	}

	public void HideCheckoutButtons()
	{
		NGUITools.SetActive(checkoutButtons, false);
	}

	public void TurnOnCategoryIcon(PurchaseCategory category)
	{
		NGUITools.SetActive(categoryIcons[(int)category], true);
	}

	public void TurnOffCategoryIcons()
	{
		foreach (GameObject icon in categoryIcons)
		{
			NGUITools.SetActive(icon, false);
		}
	}

	public void AnimateAddMoney(PurchaseCategory category, int amount)
	{
		// N00 shows a whole number with group separators; for example, 1500 becomes "+ 1,500"
		// under an English culture.
		AnimateMoney(category, "+ " + string.Format("{0:N00}", amount), Color.green);
	}

	public void AnimateRemoveMoney(PurchaseCategory category, int amount)
	{
		AnimateMoney(category, "- " + string.Format("{0:N00}", amount), Color.red);
	}

	void AnimateMoney(PurchaseCategory category, string text, Color color)
	{
		moneyChange.text = text;
		moneyChange.color = color;
		moneyChange.transform.position = categoryIcons[(int)category].transform.position;
		// The fade is reset before playing, so a change that arrives during an earlier fade starts
		// again from its beginning.
		TweenAlpha fade = moneyChange.GetComponent<TweenAlpha>();
		fade.ResetToBeginning();
		fade.PlayForward();
	}

	public void WaitBeforeHiding(int totalCost)
	{
		// Each call starts its own coroutine. An earlier one still waiting will hide the label
		// when its own delay ends.
		StartCoroutine(WaitBeforeHidingIE(totalCost));
	}

	IEnumerator WaitBeforeHidingIE(int totalCost)
	{
		NGUITools.SetActive(cartTotal.gameObject, true);
		cartTotal.text = "- " + string.Format("{0:N00}", totalCost);
		// WaitForSeconds runs on scaled time, so the label stays up longer while the time scale is
		// lowered.
		yield return new WaitForSeconds(hideDelay);
		NGUITools.SetActive(cartTotal.gameObject, false);
	}
}
