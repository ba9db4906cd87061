using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player's truck as the garage sees it: TruckMainProxy's look logic, plus the part categories,
/// the price table, the powertrain levels and the options in the string forms SaveManager stores.
/// </summary>
public class TruckMainMaster : TruckMainProxy
{
	static TruckMainMaster instance;
	public static TruckMainMaster Instance
	{
		get
		{
			if( instance == null )
				instance = FindObjectOfType(typeof(TruckMainMaster)) as TruckMainMaster;

			return instance;
		}
	}

	// saved options and statistics are keyed by this name
	public string currentTruckName;
	public GameObject selectedTruck;

	// keyed by the PartsCategoryGuiElement object names
	public List<UpgradeClasses.Category> partCategories = new List<UpgradeClasses.Category>();
	public Dictionary<string, UpgradeClasses.Category> categories = new Dictionary<string, UpgradeClasses.Category>();

	public UpgradeClasses.UpgradePricesJson upgradePrices = new UpgradeClasses.UpgradePricesJson();

	public CurrentPowertrainOption currentPowertrainOption = new CurrentPowertrainOption();
	CurrentSuspensionTuning currentSuspensionTuning = new CurrentSuspensionTuning();

	/// <summary>
	/// Replaces the proxy's Awake, which is for remote trucks (wheel physics off, parts merged): the
	/// driven truck only takes its materials here and gets its look from the saved setup.
	/// </summary>
	void Awake()
	{
		instance = this;

		bodyMat = (ProceduralMaterial)bodyMatObject.renderer.material;
		partsMat = (ProceduralMaterial)partsMatObject.renderer.material;
		wheelMat = (ProceduralMaterial)wheelMatObject.renderer.material;

		foreach( UpgradeClasses.Category category in partCategories )
		{
			categories.Add(category.name, category);
		}
	}

	#region Saved options

	public string GetWheelOption(bool asString)
	{
		CurrentWheelOption option = GetWheelOption();
		return string.Format("{0},{1},{2},{3},{4}", option.widthIndex, option.heightIndex, option.wheelSizeIndex, option.wheelIndex, option.tireIndex);
	}

	public void SetWheelOption(CurrentWheelOption option)
	{
		SetWheels3(new List<int> { option.widthIndex, option.heightIndex, option.wheelSizeIndex, option.tireIndex, option.wheelIndex });
		TireWidth();
		TireHeight();
		WheelSize();
		WheelSelect();
		TireSelect();
	}

	public string GetSuspensionOption(bool asString)
	{
		CurrentSuspensionOption option = GetSuspensionOption();
		return string.Format("{0},{1},{2},{3},{4},{5}", option.frontSuspTypeIndex, option.rearSuspTypeIndex, option.frontLiftIndex, option.rearLiftIndex, option.frontWidthIndex, option.rearWidthIndex);
	}

	public void SetSuspensionOption(CurrentSuspensionOption option)
	{
		SetSuspensions2(new List<int> { option.frontWidthIndex, option.frontLiftIndex, option.frontSuspTypeIndex, option.rearWidthIndex, option.rearLiftIndex, option.rearSuspTypeIndex });
		SetSuspensionOption();
	}

	public string GetSuspensionTuning(bool asString)
	{
		return string.Format("{0},{1},{2},{3}", currentSuspensionTuning.frontSuspSpringAmount, currentSuspensionTuning.rearSuspSpringAmount, currentSuspensionTuning.frontSuspDampAmount, currentSuspensionTuning.rearSuspDampAmount);
	}

	public void SetSuspensionTuning(CurrentSuspensionTuning tuning)
	{
		currentSuspensionTuning = tuning;
	}

	public string GetPowertrainOption(bool asString)
	{
		return string.Format("{0},{1},{2}", currentPowertrainOption.power, currentPowertrainOption.traction, currentPowertrainOption.brakes);
	}

	public void SetPowertrainOption(CurrentPowertrainOption option)
	{
		currentPowertrainOption = option;
	}

	#endregion

	#region Powertrain

	// Levels run 1 to 30 and their unlock ids 0 to 29, so level n is bought as id n - 1 at that id's
	// cost. The flag (the GUI passes false) changes nothing here.

	public void Power(int amount, bool flag)
	{
		currentPowertrainOption.power += amount;
		PurchaseManager.SelectUpgrade(CartPurchaseType.Power, currentPowertrainOption.power - 1, MoneyManager.powertrainUpgradeCosts[currentPowertrainOption.power - 1]);
	}

	public void Traction(int amount, bool flag)
	{
		currentPowertrainOption.traction += amount;
		PurchaseManager.SelectUpgrade(CartPurchaseType.Traction, currentPowertrainOption.traction - 1, MoneyManager.powertrainUpgradeCosts[currentPowertrainOption.traction - 1]);
	}

	public void Brakes(int amount, bool flag)
	{
		currentPowertrainOption.brakes += amount;
		PurchaseManager.SelectUpgrade(CartPurchaseType.Brakes, currentPowertrainOption.brakes - 1, MoneyManager.powertrainUpgradeCosts[currentPowertrainOption.brakes - 1]);
	}

	#endregion
}
