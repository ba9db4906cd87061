using UnityEngine;

/// <summary>
/// The player's balance, kept in PlayerPrefs so it lasts between runs, and the powertrain prices
/// worked out from the update patch.
/// </summary>
public static class MoneyManager
{
	/// <summary>
	/// Cost of each powertrain level by unlock id: id 0 is level 1, id 29 is level 30.
	/// </summary>
	public static int[] powertrainUpgradeCosts = new int[30];

	public static float MoneyMultiplier = 1f;

	public static int CurrentMoney
	{
		get { return PlayerPrefs.GetInt("CurrentMoney", 0); }
		set { PlayerPrefs.SetInt("CurrentMoney", value); }
	}

	public static void SpendMoney(int amount)
	{
		CurrentMoney -= amount;
	}

	/// <summary>
	/// Money given outright (sponsor rewards): the multiplier does not apply and the HUD shows it at once.
	/// </summary>
	public static void AddMoney(int amount)
	{
		CurrentMoney += amount;
		if (OnScreenMessageManager.Instance != null)
		{
			OnScreenMessageManager.Instance.UpdateMoney(false);
		}
	}

	/// <summary>
	/// Money won in play, multiplied and rounded up as the HUD shows it, e.g. 10 at 1.25 gives 13.
	/// The HUD label catches up once the pickup animation is over.
	/// </summary>
	public static void EarnMoney(int amount)
	{
		int earned = Mathf.CeilToInt(amount * MoneyMultiplier);
		CurrentMoney += earned;
		StatisticsManager.AddToTruckMoneyEarned(earned);
		OnScreenMessageManager.Instance.UpdateMoney();
	}

	/// <summary>
	/// Level prices start at startingMoney and every steps levels grow to price * multiplier + addition.
	/// </summary>
	public static void CalculatePowertrainUpgradeCosts()
	{
		PowertrainUpgradePricing pricing = UpdateManager.Instance.rlPatch.powertrainPricings;
		float price = pricing.startingMoney;
		for (int i = 0; i < powertrainUpgradeCosts.Length; i++)
		{
			if (i > 0 && i % pricing.steps == 0)
			{
				price = price * pricing.multiplier + pricing.addition;
			}
			powertrainUpgradeCosts[i] = Mathf.CeilToInt(price);
		}
	}
}
