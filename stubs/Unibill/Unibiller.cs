// Stand-in for the Unibill billing kit: Unibiller, PurchasableItem, UnibillState and
// UnibillImplementation. Plain stand-in written from the game's calls: it sells nothing. The items
// come from the game's data file Resources/Unibill/items (lines "id;localized price;description").
// A purchase never completes and restoring restores nothing.
using System.Collections.Generic;
using UnityEngine;

public enum UnibillState { UNINITIALISED }

public class UnibillImplementation
{
	static UnibillImplementation instance;
	public static UnibillImplementation Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new UnibillImplementation();
			}
			return instance;
		}
	}

	public UnibillState billerState = UnibillState.UNINITIALISED;
}

public class PurchasableItem
{
	public string Id;
	public string localizedPriceString;
	public string description;
	public bool AvailableToPurchase = true;
}

public static class Unibiller
{
	static PurchasableItem[] items;

	/// <summary>The items of the data file, in file order.</summary>
	public static PurchasableItem[] AllPurchasableItems
	{
		get
		{
			if (items == null)
			{
				List<PurchasableItem> read = new List<PurchasableItem>();
				TextAsset file = Resources.Load("Unibill/items") as TextAsset;
				foreach (string line in file == null ? new string[0] : file.text.Split('\n'))
				{
					string[] fields = line.Trim().Split(new char[] { ';' }, 3);
					if (fields.Length == 3)
					{
						read.Add(new PurchasableItem { Id = fields[0], localizedPriceString = fields[1], description = fields[2] });
					}
				}
				items = read.ToArray();
			}
			return items;
		}
	}

	/// <summary>Every item is consumable (currency packs and multipliers).</summary>
	public static PurchasableItem[] AllConsumablePurchasableItems { get { return AllPurchasableItems; } }

	public static void initiatePurchase(PurchasableItem item, string developerPayload)
	{
		Debug.Log("Billing stand-in: no purchase made for " + (item == null ? "nothing" : item.Id) + "; nothing was paid.");
	}

	public static void restoreTransactions()
	{
		Debug.Log("Billing stand-in: nothing to restore.");
	}
}
