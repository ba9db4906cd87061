/*
 * Works MainScene's garage with the XJay truck and checks how picks of parts, powertrain levels,
 * paint and multiplayer attributes reach the truck, the shopping cart and the saves. Garage loads
 * the scene and runs 0.2 s, wiping saved state unless fresh is false, which acts as a second run
 * of the game. GUI presses go through World's Click and Tap. Shown, ActiveParts and Merged read
 * back the category elements, body parts and merged parts in use.
 * MoneyManager.powertrainUpgradeCosts[n] is the price of the step to level n+1, so costs[1] buys
 * level 2.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using Managers;
using Xunit;
using static Game.Tests.World;

namespace Game.Tests
{
	/// <summary>J8 parts, J9 powertrain, J11 paint, J12 truck look from attributes, in MainScene's garage with the "XJay" truck.</summary>
	public class GarageTests
	{
		/// <summary>
		/// Metres per inch, used to state the expected Wheel width and radii in inches.
		/// </summary>
		const float Inch = 0.0253f;

		/// <summary>MainScene as the game starts it; fresh=false keeps the PlayerPrefs file (a second run).</summary>
		static TruckMainMaster Garage(bool fresh = true)
		{
			if (fresh) World.Fresh();
			MainScene();
			EngineLoop.Run(0.2f);
			return TruckMainMaster.Instance;
		}

		/// <summary>
		/// Names of the category elements whose GameObject is active.
		/// </summary>
		static string[] Shown(PartsCategoryGUI gui) { return gui.allElements.Where(e => e.gameObject.activeSelf).Select(e => e.name).ToArray(); }

		static string[] ActiveParts(TruckMainMaster truck)
		{
			List<string> names = new List<string>();
			foreach (Transform part in truck.bodyParts.transform) if (part.gameObject.activeSelf) names.Add(part.name);
			return names.ToArray();
		}

		/// <summary>
		/// Names of the parts CombineMeshes has taken in; after combining, the part GameObjects
		/// themselves are off.
		/// </summary>
		static string[] Merged(TruckMainMaster truck) { return truck.bodyParts.GetComponent<CombineMeshes>().allBodyParts.Select(p => p.go.name).ToArray(); }

		/// <summary>
		/// GetComponentsInChildren without true skips inactive sprites, so this counts only lit
		/// segments.
		/// </summary>
		static int Lit(GameObject bar) { return bar.GetComponentsInChildren<UISprite>().Length; }

		[Fact]
		public void PartsBrowserStepsCategoriesAndGroupsAndPutsPicksInTheCart()
		{
			TruckMainMaster truck = Garage();
			PartsCategoryGUI gui = PartsCategoryGUI.Instance;
			Assert.Equal(new[] { "Body" }, Shown(gui));

			Click(gui.catRight);
			Assert.Equal(new[] { "FrontBumper" }, Shown(gui));
			EngineLoop.Run(1.2f);
			// After 1.2 s the menu camera target must be within 6 cm of the front bumper view.
			Assert.True(Vector3.Distance(MenuCameras.Instance.target.localPosition, new Vector3(0f, 0.7f, 2.2f)) < 0.06f);

			// One step right puts the steel bumper and winch on for 750; a second step leaves no
			// bumper on, costing 0.
			Click(gui.partRight);
			Assert.Equal(new[] { "P01_Body", "P11_BumperSteel", "P12_Winch", "P20_Hood", "P30_Exhaust" }, ActiveParts(truck));
			Assert.Equal("750", ShoppingCartGUI.Instance.partsCost.text);
			Click(gui.partRight);
			Assert.Equal(new[] { "P01_Body", "P20_Hood", "P30_Exhaust" }, ActiveParts(truck));
			Assert.Equal("0", ShoppingCartGUI.Instance.partsCost.text);

			// From FrontBumper, two steps left go to Body and then wrap round to Hood.
			Click(gui.catLeft);
			Assert.Equal(new[] { "Body" }, Shown(gui));
			Click(gui.catLeft);
			Assert.Equal(new[] { "Hood" }, Shown(gui));
			// The scoop hood is unlocked first, so choosing it adds a cart row but no cost.
			PurchaseManager.Unlock(CartPurchaseType.PartsHood, 21);
			Click(gui.partLeft);
			Assert.Equal(new[] { "P01_Body", "P21_HoodScoop", "P30_Exhaust" }, ActiveParts(truck));
			Assert.Equal(0, PurchaseManager.shoppingCart.partsCost);
			Assert.Equal(1, PurchaseManager.shoppingCart.shoppingCartCategories.Find(c => c.partType == CartPurchaseType.PartsHood).shoppingCartItems.Count);
		}

		[Fact]
		public void PowertrainButtonsStepLevelsAndLevelThirtyCanBeBought()
		{
			Garage();
			PowertrainSelectorGUI gui = Object.FindObjectOfType<PowertrainSelectorGUI>();
			int[] costs = MoneyManager.powertrainUpgradeCosts;
			Assert.Equal("1/30", gui.powerLabel.text);
			Click(gui.powerUp);
			Assert.Equal(costs[1].ToString(), ShoppingCartGUI.Instance.powertrainCost.text);
			Tap("ShoppingCart/CartButton");
			Tap("ShoppingCart/Cart/Rows/Powertrain/Remove");    // only power was stepped
			Assert.Equal("0", ShoppingCartGUI.Instance.powertrainCost.text);
			Assert.Equal(0, PurchaseManager.shoppingCart.powertrainCost);
			// Back to level 1, then 30 presses; the label stops at 30/30 and the cart holds every
			// step from costs[1] to costs[29].
			Click(gui.powerDown);
			for (int i = 0; i < 30; i++) Click(gui.powerUp);
			Assert.Equal("30/30", gui.powerLabel.text);
			Assert.Equal(30, Lit(gui.powerBar));
			int levels2To30 = costs.Skip(1).Sum();
			Assert.True(costs[29] > 0);
			Assert.Equal(levels2To30, PurchaseManager.shoppingCart.powertrainCost);

			Click(gui.brakesUp);
			Assert.Equal("2/30", gui.brakesLabel.text);
			Assert.Equal(2, Lit(gui.brakesBar));
			Click(gui.powerDown);
			Assert.Equal("29/30", gui.powerLabel.text);
			// Brakes at level 2 add costs[1]; power back at 29 drops costs[29].
			Assert.Equal(levels2To30 + costs[1] - costs[29], PurchaseManager.shoppingCart.powertrainCost);
			Click(gui.powerUp);

			MoneyManager.CurrentMoney = 1000000;
			PurchaseManager.shoppingCart.Checkout();
			// Checkout pays for power 30, after it was stepped back up, plus brakes 2.
			Assert.Equal(1000000 - levels2To30 - costs[1], MoneyManager.CurrentMoney);
			// Ownership is kept by zero-based index, so level 30 is index 29.
			Assert.True(PurchaseManager.CheckIfOwned(CartPurchaseType.Power, 29));
			Assert.Equal(30, TruckMainMaster.Instance.currentPowertrainOption.power);
			// Stepping down and up again over an owned level adds nothing.
			Click(gui.powerDown);
			Click(gui.powerUp);
			Assert.Equal(0, PurchaseManager.shoppingCart.powertrainCost);
		}

		[Fact]
		public void PowertrainSteppedDownSeveralLevelsKeepsOnlyTheLevelsUpToTheNewOne()
		{
			TruckMainMaster truck = Garage();
			PowertrainSelectorGUI gui = Object.FindObjectOfType<PowertrainSelectorGUI>();
			int[] costs = MoneyManager.powertrainUpgradeCosts;
			// Four presses take brakes to level 5, holding costs[1] to costs[4]; Brakes(-3, false)
			// drops to level 2 and must leave only costs[1].
			for (int i = 0; i < 4; i++) Click(gui.brakesUp);
			truck.Brakes(-3, false);
			Assert.Equal(costs[1], PurchaseManager.shoppingCart.powertrainCost);
			Click(gui.brakesUp);
			Assert.Equal(costs[1] + costs[2], PurchaseManager.shoppingCart.powertrainCost);
		}

		[Fact]
		public void PowertrainSelectorFirstEnabledWithTheTruckLoadedShowsItsLevels()
		{
			Garage();
			List<string> log = CaptureLog();
			// A second selector copy enabled after the truck is loaded must log nothing and show
			// the truck's brakes level.
			PowertrainSelectorGUI gui = Object.Instantiate(Object.FindObjectOfType<PowertrainSelectorGUI>());
			EngineLoop.Step();
			Assert.Empty(log);
			Assert.Equal("1/30", gui.brakesLabel.text);
		}

		[Fact]
		public void PaintReachesTheMaterialsAndLoadsBackOnTheNextRun()
		{
			TruckMainMaster truck = Garage();
			Assert.Equal("XJay", TruckMainSlave.Instance.name);
			Assert.Equal("XJay", truck.currentTruckName);
			Assert.Equal("XJay", truck.selectedTruck.name);
			Assert.Equal(TruckMainSlave.Instance.colors.body, truck.bodyMat.GetProceduralColor("Color_1"));

			// Each colour type goes to its own material: Color_1 to the body, Tubes to the parts
			// and Bolt_Color to the wheels.
			SubstanceManager.ChangeColor(ColorType.Color_1, Color.blue);
			SubstanceManager.ChangeColor(ColorType.Tubes, Color.black);
			SubstanceManager.ChangeColor(ColorType.Bolt_Color, Color.green);
			Assert.Equal(Color.blue, truck.bodyMat.GetProceduralColor("Color_1"));
			Assert.Equal(Color.black, truck.partsMat.GetProceduralColor("Tubes"));
			Assert.Equal(Color.green, truck.wheelMat.GetProceduralColor("Bolt_Color"));
			SaveManager.SaveColors();

			// Reloading without wiping must read the saved colours back; Metals, never changed,
			// stays white.
			truck = Garage(false);
			Assert.Equal(Color.blue, truck.bodyMat.GetProceduralColor("Color_1"));
			Assert.Equal(Color.black, truck.partsMat.GetProceduralColor("Tubes"));
			Assert.Equal(Color.green, truck.wheelMat.GetProceduralColor("Bolt_Color"));
			Assert.Equal(Color.white, truck.partsMat.GetProceduralColor("Metals"));
		}

		[Fact]
		public void TruckLookIsSentAsAttributesAndAppliedFromThem()
		{
			TruckMainMaster truck = Garage();
			truck.truckId = 7;
			truck.SetSuspensionOption(new CurrentSuspensionOption { frontSuspTypeIndex = 1, frontWidthIndex = 2, frontLiftIndex = 1, rearSuspTypeIndex = 1, rearWidthIndex = 1, rearLiftIndex = 3 });
			truck.SetWheelOption(new CurrentWheelOption { widthIndex = 2, heightIndex = 0, wheelSizeIndex = 2, wheelIndex = 1, tireIndex = 1 });
			SubstanceManager.ChangeColor(ColorType.Spoke_Color, new Color32(10, 20, 30, 255));
			truck.bodyParts.transform.Find("P20_Hood").gameObject.SetActive(false);
			truck.bodyParts.transform.Find("P21_HoodScoop").gameObject.SetActive(true);
			SaveManager.SaveSuspensions();
			SaveManager.SaveWheels();
			SaveManager.SaveColors();
			SaveManager.SaveParts();
			TruckSelectionGUI.Instance.LoadTruck(true, 1001);

			MultiplayerTruckAttributes sent = PhotonNetwork.player.GetTruckAttributes();
			byte[] bytes = sent.GetByteArray();
			short[] shorts = sent.GetShortArray();
			// 33 bytes: byte 0 carries truckId 7, and bytes 27 to 29 carry the spoke colour 10,
			// 20, 30.
			Assert.Equal(33, bytes.Length);
			Assert.Equal(new byte[] { 7, 2, 1, 1, 1, 3, 1, 2, 0, 2, 1, 1 }, bytes.Take(12));
			Assert.Equal(new byte[] { 10, 20, 30 }, bytes.Skip(27).Take(3));
			// The shorts are truckId 7 and then the numbers of the active parts: 1, 10, 21 and 30
			// from P01_Body, P10_Bumper, P21_HoodScoop and P30_Exhaust.
			Assert.Equal(new short[] { 7, 1, 10, 21, 30 }, shorts);

			// Everything is set back first, so ApplyAttributes must restore it all from the packet
			// alone.
			truck.truckId = 0;
			truck.SetSuspensionOption(new CurrentSuspensionOption());
			truck.SetWheelOption(new CurrentWheelOption());
			SubstanceManager.ChangeColor(ColorType.Spoke_Color, Color.white);
			truck.bodyParts.transform.Find("P21_HoodScoop").gameObject.SetActive(false);
			EngineLoop.Step();
			truck.ApplyAttributes(bytes, shorts);
			EngineLoop.Run(0.1f);
			Assert.Equal(7, truck.truckId);
			Assert.Equal("1,1,1,3,2,1", truck.GetSuspensionOption(true));
			Assert.True(truck.frontSuspensions[1].model.activeSelf && !truck.frontSuspensions[0].model.activeSelf);
			Assert.True(truck.rearSuspensions[1].gameObject.activeSelf && !truck.rearSuspensions[0].gameObject.activeSelf);
			Wheel wheel = truck.wheels[3].wheel;
			// A tyre 14 inches wide, 31 across and on a 17-inch rim, the last two halved to radii.
			Assert.Equal(14f * Inch, wheel.width, 5);
			Assert.Equal(31f * Inch / 2f, wheel.radius, 5);
			Assert.Equal(17f * Inch / 2f, wheel.rimRadius, 5);
			Assert.Equal(1, truck.wheelMat.GetProceduralEnum("Wheels"));
			Assert.Equal(1, truck.wheelMat.GetProceduralEnum("Tires"));
			Assert.Equal((Color)new Color32(10, 20, 30, 255), truck.wheelMat.GetProceduralColor("Spoke_Color"));
			// Applied parts end up merged with no part GameObject left on, and the single merged
			// mesh has 12 vertices.
			Assert.Equal(new[] { "P01_Body", "P10_Bumper", "P21_HoodScoop", "P30_Exhaust" }, Merged(truck));
			Assert.Empty(ActiveParts(truck));
			Assert.Equal(12, truck.bodyParts.GetComponent<CombineMeshes>().combinedParts.Single().GetComponent<MeshFilter>().sharedMesh.vertices.Length);
		}

		[Fact]
		public void PacketsOutOfRangeChangeNothing()
		{
			TruckMainMaster truck = Garage();
			// A default packet with truckId 7 in byte 0 and 10 in byte 15; each bad copy puts 5
			// into one option byte, and a 32-byte packet and null shorts are tried as well.
			byte[] valid = new MultiplayerTruckAttributes().GetByteArray();
			valid[0] = 7;
			valid[15] = 10;
			foreach (int index in new[] { 1, 2, 3, 5, 6, 7, 8, 9 })
			{
				byte[] bad = (byte[])valid.Clone();
				bad[index] = 5;
				truck.ApplyAttributes(bad, new short[] { 7, 1 });
			}
			truck.ApplyAttributes(valid.Take(32).ToArray(), new short[] { 7, 1 });
			truck.ApplyAttributes(valid, null);
			// None of these packets may change anything: truckId stays 0, Metals stays white and
			// the default parts stay on.
			Assert.Equal(0, truck.truckId);
			Assert.Equal(Color.white, truck.partsMat.GetProceduralColor("Metals"));
			Assert.Equal(new[] { "P01_Body", "P10_Bumper", "P20_Hood", "P30_Exhaust" }, ActiveParts(truck));
		}

		[Fact]
		public void UnlocksComeBackFromTheirSaveString()
		{
			Garage();
			// A fresh save owns tyre width index 1 but not index 0.
			Assert.True(PurchaseManager.CheckIfOwned(CartPurchaseType.TireWidth, 1));
			Assert.False(PurchaseManager.CheckIfOwned(CartPurchaseType.TireWidth, 0));
			PurchaseManager.Unlock(CartPurchaseType.Power, 29);
			PurchaseManager.Unlock(CartPurchaseType.PartsHood, 21);
			// Rear height takes a third index, here suspension 1 at height 3.
			PurchaseManager.Unlock(CartPurchaseType.SuspensionRearHeight, 1, 3);
			string saved = PurchaseManager.upgradeUnlocks.GetSaveString();
			SaveManager.SaveUpgradeUnlocks("XJay", saved);
			// Clearing the unlocks and calling Init must rebuild them from the saved string.
			PurchaseManager.upgradeUnlocks = null;
			PurchaseManager.Init();

			Assert.Equal(saved, PurchaseManager.upgradeUnlocks.GetSaveString());
			Assert.True(PurchaseManager.CheckIfOwned(CartPurchaseType.Power, 29));
			Assert.False(PurchaseManager.CheckIfOwned(CartPurchaseType.Power, 28));
			Assert.True(PurchaseManager.CheckIfOwned(CartPurchaseType.PartsHood, 21));
			Assert.False(PurchaseManager.CheckIfOwned(CartPurchaseType.PartsBody, 2));
			Assert.True(PurchaseManager.CheckIfOwned(CartPurchaseType.SuspensionRearHeight, 1, 3));
			// Height 0 of suspension 1 counts as owned too, but height 2 does not.
			Assert.True(PurchaseManager.CheckIfOwned(CartPurchaseType.SuspensionRearHeight, 1, 0));
			Assert.False(PurchaseManager.CheckIfOwned(CartPurchaseType.SuspensionRearHeight, 1, 2));
			Assert.True(PurchaseManager.CheckIfOwned(CartPurchaseType.TireWidth, 1));
		}

		[Fact]
		public void SavedAndSentPartNumbersMatchWholeNumbers()
		{
			TruckMainMaster truck = Garage();
			// With only body and hood on, saving, turning every part on and loading must bring
			// back just those two.
			foreach (Transform part in truck.bodyParts.transform) part.gameObject.SetActive(part.name == "P01_Body" || part.name == "P20_Hood");
			SaveManager.SaveParts();
			foreach (Transform part in truck.bodyParts.transform) part.gameObject.SetActive(true);
			SaveManager.LoadParts();
			Assert.Equal(new[] { "P01_Body", "P20_Hood" }, ActiveParts(truck));

			// Saving with no part on must load back as none.
			foreach (Transform part in truck.bodyParts.transform) part.gameObject.SetActive(false);
			SaveManager.SaveParts();
			foreach (Transform part in truck.bodyParts.transform) part.gameObject.SetActive(true);
			SaveManager.LoadParts();
			Assert.Empty(ActiveParts(truck));

			// Shorts {0, 1, 20} are truckId 0 and part numbers 1 and 20, which must select
			// P01_Body and P20_Hood.
			truck.ApplyAttributes(new MultiplayerTruckAttributes().GetByteArray(), new short[] { 0, 1, 20 });
			Assert.Equal(new[] { "P01_Body", "P20_Hood" }, Merged(truck));
		}

		[Fact]
		public void WheelWithOnlyARimBoneStillTakesItsSize()
		{
			TruckMainMaster truck = Garage();
			// With tireBone gone, the size must still reach wheelBone: a width of 14 inches, a y
			// scale of 16/12 and an x scale of 2.
			truck.wheels[0].tireBone = null;
			truck.SetWheelOption(new CurrentWheelOption { widthIndex = 2, heightIndex = 2, wheelSizeIndex = 1 });
			Assert.Equal(14f * Inch, truck.wheels[0].wheel.width, 5);
			Assert.Equal(16f / 12f, truck.wheels[0].wheelBone.localScale.y, 5);
			Assert.Equal(2f, truck.wheels[0].wheelBone.localScale.x, 5);
		}

		[Fact]
		public void PartsBrowserInitStopsOnACategoryInUse()
		{
			TruckMainMaster truck = Garage();
			PartsCategoryGUI gui = PartsCategoryGUI.Instance;
			gui.categoryIndex = 2;
			// LoadTruck runs on a task with a 5 s wait, so an endless loop fails the assertion
			// instead of hanging the run; category 2 is one this truck does not use.
			Assert.True(Task.Run(() => TruckSelectionGUI.Instance.LoadTruck(false)).Wait(5000), "Init with an unused category current never ends");
			Assert.Equal(new[] { "Body" }, Shown(gui));

			// With Body removed the first category is unused too, and Init must stop on
			// FrontBumper.
			truck.categories.Remove("Body");
			Assert.True(Task.Run(() => gui.Init()).Wait(5000), "Init with the first category unused never ends");
			Assert.Equal(new[] { "FrontBumper" }, Shown(gui));
		}
	}
}
