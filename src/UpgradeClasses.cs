using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The truck's upgrade data: part categories and the price table.
/// </summary>
public class UpgradeClasses
{
	/// <summary>
	/// A part category, named like its PartsCategoryGuiElement; one group's parts are shown together.
	/// </summary>
	[System.Serializable]
	public class Category
	{
		public string name;
		public List<Group> groups = new List<Group>();
	}

	[System.Serializable]
	public class Group
	{
		public List<GameObject> parts = new List<GameObject>();
	}

	[System.Serializable]
	public class UpgradePricesJson
	{
		public int RimSize;
		public int RimStyle;
		public int IFS;
		public int TiresHeight;
		public int TireStyle;
		public int TireWidth;
		public int SuspensionHeight;
		public int SuspensionWidth;
		public List<BodyPartPrice> BodyParts = new List<BodyPartPrice>();

		/// <summary>
		/// A part missing from the table costs nothing.
		/// </summary>
		public int GetBodyPartPrice(string partNumber)
		{
			foreach (BodyPartPrice part in BodyParts)
			{
				if (part.PartNumber == partNumber)
				{
					return part.Price;
				}
			}
			return 0;
		}
	}

	[System.Serializable]
	public class BodyPartPrice
	{
		public string PartNumber;
		public int Price;
	}
}
