/*
 * xUnit tests walk through the parts cart, checkout and the in-app store by tapping UI paths. They
 * then reload MainScene on the same PlayerPrefs file to check that what was bought or paid stays.
 * Money is set on MoneyManager before the scene loads. Money labels are compared against N, the
 * same number format applied to a plain int.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Game.Tests.World;

namespace Game.Tests
{
	/// <summary>J10 cart and checkout, J13 in-app store, and the money, save and store rules they rest on.</summary>
	public class ShopTests
	{
		/// <summary>
		/// Text of the UILabel at a World.Find path.
		/// </summary>
		static string Text(string path) { return Find(path).GetComponent<UILabel>().text; }

		/// <summary>
		/// {0:N00} formats with group separators and no decimals in the current culture, so 10000
		/// gives "10,000" under an English culture.
		/// </summary>
		static string N(int money) { return string.Format("{0:N00}", money); }

		const string Cart = "ShoppingCart/Cart/";
		/// <summary>
		/// Paths into the store start at InAppPurchases, which World.Find reaches through its
		/// instance even while it is closed.
		/// </summary>
		const string Store = "InAppPurchases/Panel/";

		[Fact]
		public void J10_CheckoutSpendsUnlocksAndSavesThePicksAndTheNextRunHasThemOwned()
		{
			World.Fresh();
			MoneyManager.CurrentMoney = 10000;
			MainScene();
			EngineLoop.Step();
			Tap("PartsCategory/PartRight");    // Body group 1: P02, 700
			Tap("ShoppingCart/CartButton");
			// The part row shows 700 and paint shows 0. The total is shown as a minus amount in
			// white because 10,000 covers it.
			Assert.Equal(N(700), Text(Cart + "Rows/Parts/Cost"));
			Assert.Equal(N(0), Text(Cart + "Rows/Paint/Cost"));
			Assert.Equal("- " + N(700), Text(Cart + "Total"));
			Assert.Equal(Color.white, Find(Cart + "Total").GetComponent<UILabel>().color);
			Assert.Equal(N(10000), Text(Cart + "Money"));

			// Checkout takes 10,000 − 700 = 9,300, empties the cart rows and hides its buttons. It
			// also saves the unlock as a "#2|True" entry and shows the rally body in place of the
			// stock one.
			Tap(Cart + "CheckoutButtons/Checkout");
			Assert.Equal(9300, MoneyManager.CurrentMoney);
			Assert.Equal(N(9300), Text(Cart + "Money"));
			Assert.Equal(N(0), Text(Cart + "Rows/Parts/Cost"));
			Assert.False(Find(Cart + "CheckoutButtons").activeSelf);
			Assert.Contains("#2|True", SaveManager.LoadUpgradeUnlocks("XJay"));
			Assert.True(Find("XJay/BodyParts/P02_BodyRally").activeSelf);
			Assert.False(Find("XJay/BodyParts/P01_Body").activeSelf);

			// Reloading keeps the money and the part, and picking the same part again costs 0
			// since it is owned.
			MainScene();
			EngineLoop.Step();
			Assert.Equal(9300, MoneyManager.CurrentMoney);
			Assert.True(Find("XJay/BodyParts/P02_BodyRally").activeSelf);
			Tap("PartsCategory/PartRight");
			Tap("ShoppingCart/CartButton");
			Assert.Equal(N(0), Text(Cart + "Rows/Parts/Cost"));
		}

		[Fact]
		public void J13_AnUnpaidPurchaseAddsNothingAndASponsorPaysOnceAlsoAfterARestart()
		{
			World.Fresh();
			MoneyManager.CurrentMoney = 1000;
			// The log capture starts before the scene loads, so the sponsor's OpenURL line can be
			// checked later.
			List<string> log = World.CaptureLog();
			MainScene();
			EngineLoop.Step();
			Tap("Level/HUD/MoneyButton");
			EngineLoop.Step();
			// Opening the store sets the time scale to 0 while it is open.
			Assert.Equal(0f, Time.timeScale);
			Assert.False(Find(Store + "Currency/VideoAdButton").activeSelf);    // no ad is ready
			Assert.True(Find(Store + "Sponsors/GigabitIAP").activeInHierarchy);
			// The first cloned currency and multiplier buttons carry their price, amount and
			// multiplier labels.
			Assert.Equal("$0.99", Text(Store + "Currency/CurrencyButton(Clone)1/Cost"));
			Assert.Equal("25,000", Text(Store + "Currency/CurrencyButton(Clone)1/Currency"));
			Assert.Equal("x2", Text(Store + "Multipliers/MultiplierButton(Clone)1/Multiplier"));
			Assert.Equal("+10,000", Text(Store + "Multipliers/MultiplierButton(Clone)1/Currency"));

			// No payment completes here, so money stays at 1000, the store closes and time runs
			// again.
			Tap(Store + "Currency/CurrencyButton(Clone)1");
			Assert.Equal(1000, MoneyManager.CurrentMoney);
			Assert.False(Find("InAppPurchases").activeSelf);
			Assert.Equal(1f, Time.timeScale);

			Tap("Level/HUD/MultiplierButton");
			EngineLoop.Step();
			// Restore adds no money either.
			Tap(Store + "Restore");
			Assert.Equal(1000, MoneyManager.CurrentMoney);
			Tap(Store + "Sponsors/GigabitIAP");
			Assert.Equal(1500, MoneyManager.CurrentMoney);    // 10 x sponsorClickMoney 50
			Assert.Equal(N(1500), Text("Level/HUD/Money/MoneyLabel"));
			Assert.Contains("OpenURL: https://www.facebook.com/116500511864361", log);

			// After a restart the sponsor already paid stays hidden and another one is shown, so
			// each sponsor pays once.
			MainScene();
			EngineLoop.Step();
			Assert.Equal(1500, MoneyManager.CurrentMoney);
			Tap("Level/HUD/MoneyButton");
			EngineLoop.Step();
			Assert.False(Find(Store + "Sponsors/GigabitIAP").activeSelf);
			Assert.True(Find(Store + "Sponsors/MethodIAP").activeSelf);
		}

		[Fact]
		public void CheckoutWithMoneyShortOrAnEmptyCartSpendsNothingAndRemovingPicksRestoresTheTruck()
		{
			World.Fresh();
			MoneyManager.CurrentMoney = 500;
			MainScene();
			EngineLoop.Step();
			string unlocks = SaveManager.LoadUpgradeUnlocks("XJay");
			// Calling Checkout with nothing in the cart spends nothing and opens the store
			// instead.
			PurchaseManager.shoppingCart.Checkout();
			EngineLoop.Step();
			Assert.True(Find("InAppPurchases").activeSelf);
			Tap(Store + "Back");
			Assert.False(Find("InAppPurchases").activeSelf);

			Tap("PartsCategory/PartRight");
			Tap("ShoppingCart/CartButton");
			// 700 is more than the 500 held, so the total is red. Checkout then opens the store
			// with a Back button and leaves the money, saved unlocks and cart as they were.
			Assert.Equal(Color.red, Find(Cart + "Total").GetComponent<UILabel>().color);
			Tap(Cart + "CheckoutButtons/Checkout");
			Assert.True(Find("InAppPurchases").activeSelf);
			Assert.True(Find(Store + "Back").activeInHierarchy);
			Assert.Equal(500, MoneyManager.CurrentMoney);
			Assert.Equal(unlocks, SaveManager.LoadUpgradeUnlocks("XJay"));
			Assert.Equal(N(700), Text(Cart + "Rows/Parts/Cost"));

			// Removing the row clears its cost and puts the stock body back on the truck.
			Tap(Cart + "Rows/Parts/Remove");
			Assert.Equal(N(0), Text(Cart + "Rows/Parts/Cost"));
			Assert.True(Find("XJay/BodyParts/P01_Body").activeSelf);
			Assert.False(Find("XJay/BodyParts/P02_BodyRally").activeSelf);
		}

		[Fact]
		public void SavedStringsAreStoredEncryptedAndReadBack()
		{
			World.Fresh();
			SaveManager.SaveCurrentLevel("Level3");
			// The saved value is not the plain text, yet LoadCurrentLevel returns it unchanged.
			Assert.DoesNotContain("Level3", PlayerPrefs.GetString("CurrentLevel"));
			Assert.Equal("Level3", SaveManager.LoadCurrentLevel());
		}

		[Fact]
		public void StoreNumbersItsCurrencyAndMultiplierButtonsOneByOne()
		{
			World.Fresh();
			// Only the store is built, without MainScene, and Init then creates its buttons.
			ShopScene.Build();
			EngineLoop.Step();
			InAppPurchaseGUI.Instance.Init();
			List<string> names = new List<string>();
			foreach (Transform child in Find(Store + "Currency").transform) names.Add(child.name);
			foreach (Transform child in Find(Store + "Multipliers").transform) names.Add(child.name);
			// The fixed VideoAdButton comes first. Clones are numbered from 1 under each parent,
			// so the multipliers start again at 1.
			Assert.Equal(new[] { "VideoAdButton", "CurrencyButton(Clone)1", "CurrencyButton(Clone)2", "CurrencyButton(Clone)3", "MultiplierButton(Clone)1", "MultiplierButton(Clone)2" }, names);
		}
	}
}
