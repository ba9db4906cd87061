// The shop's part of the main scene: the garage cart (ShoppingCartGUI: a cart button, the cart
// panel with a cost row and remove button per category, total, money, close and checkout) and the
// in-app store panel (InAppPurchaseGUI with its currency, multiplier and video button prefabs and
// the sponsor buttons). Names of tappable objects are what tests look up.
using System;
using UnityEngine;
using static SceneParts;

public static class ShopScene
{
	public static readonly string[] sponsors = { "GigabitIAP", "MethodIAP", "KCIAP", "TeraflexIAP", "AxialIAP", "BartactIAP", "Factor55IAP", "IconIAP" };

	public static void Build()
	{
		BuildCart();
		BuildStore();
	}

	static void BuildCart()
	{
		GameObject root = new GameObject("ShoppingCart");
		root.SetActive(false);
		ShoppingCartGUI gui = root.AddComponent<ShoppingCartGUI>();
		gui.openButton = Button(root, "CartButton");
		gui.cartTotal = Label(root, "CartTotal");
		gui.cartTotal.gameObject.SetActive(false);
		gui.moneyChange = Label(root, "MoneyChange");
		TweenAlpha fade = gui.moneyChange.gameObject.AddComponent<TweenAlpha>();
		fade.from = 1f;
		fade.to = 0f;
		fade.enabled = false;

		gui.cart = Child(root, "Cart");
		gui.grid = Child(gui.cart, "Rows").AddComponent<UIGrid>();
		UILabel[] costs = new UILabel[5];
		UIButton[] removes = new UIButton[5];
		string[] categories = Enum.GetNames(typeof(PurchaseCategory));
		for (int i = 0; i < categories.Length; i++)
		{
			GameObject row = Child(gui.grid.gameObject, categories[i]);
			costs[i] = Label(row, "Cost");
			removes[i] = Button(row, "Remove");
			GameObject icon = Child(root, categories[i] + "Icon");
			icon.SetActive(false);
			gui.categoryIcons.Add(icon);
		}
		gui.paintCost = costs[0];
		gui.partsCost = costs[1];
		gui.powertrainCost = costs[2];
		gui.suspensionCost = costs[3];
		gui.tiresCost = costs[4];
		gui.removePaint = removes[0];
		gui.removeParts = removes[1];
		gui.removePowertrain = removes[2];
		gui.removeSuspension = removes[3];
		gui.removeTires = removes[4];
		gui.totalCost = Label(gui.cart, "Total");
		gui.currentMoney = Label(gui.cart, "Money");
		gui.closeButton = Button(gui.cart, "Close");
		gui.checkoutButtons = Child(gui.cart, "CheckoutButtons");
		gui.checkoutButton = Button(gui.checkoutButtons, "Checkout");
		gui.cart.SetActive(false);
		root.SetActive(true);
	}

	static void BuildStore()
	{
		GameObject root = new GameObject("InAppPurchases");
		root.SetActive(false);
		InAppPurchaseGUI gui = root.AddComponent<InAppPurchaseGUI>();
		gui.IapPanel = Child(root, "Panel");
		gui.pleaseWaitMessage = Child(root, "PleaseWait");
		gui.noInternetMessage = Child(root, "NoInternet");
		gui.errorMessage = Label(root, "Error").gameObject;
		gui.yay = Label(root, "Yay");
		gui.restorePurchases = Button(gui.IapPanel, "Restore");
		gui.backButton = Button(gui.IapPanel, "Back");
		gui.currencyGrid = Child(gui.IapPanel, "Currency").AddComponent<UIGrid>();
		gui.multiplierGrid = Child(gui.IapPanel, "Multipliers").AddComponent<UIGrid>();
		gui.socialGrid = Child(gui.IapPanel, "Sponsors").AddComponent<UIGrid>();
		gui.currencyPrefab = StorePrefab("CurrencyButton", IAPButton.IAPType.Currency);
		gui.multiplierPrefab = StorePrefab("MultiplierButton", IAPButton.IAPType.Multiplier);
		// the video button is part of the store's scene, so it is hidden from the first opening on while no ad is ready
		gui.videoButton = StoreButton(Child(gui.currencyGrid.gameObject, "VideoAdButton"), IAPButton.IAPType.VideoAd).gameObject;
		gui.currencyButtons.Add(gui.videoButton.GetComponent<IAPButton>());
		foreach (string sponsor in sponsors)
		{
			gui.socialButtons.Add(StoreButton(Child(gui.socialGrid.gameObject, sponsor), IAPButton.IAPType.SocialLink));
		}
		root.SetActive(true);
	}

	static GameObject StorePrefab(string name, IAPButton.IAPType type)
	{
		return EngineLoop.RegisterPrefab(name, () => StoreButton(new GameObject(name), type).gameObject);
	}

	static IAPButton StoreButton(GameObject go, IAPButton.IAPType type)
	{
		IAPButton button = go.AddComponent<IAPButton>();
		button.iapType = type;
		button.cost = Label(go, "Cost");
		button.currency = Label(go, "Currency");
		button.multiplier = Label(go, "Multiplier");
		go.AddComponent<UIButton>().onClick.Add(new EventDelegate(button.Clicked));
		return button;
	}
}
