using UnityEngine;

public class PartsCategoryGuiElement : MonoBehaviour
{
	/// <summary>
	/// Assigned from the truck master in Init, and only for elements whose name matches a category.
	/// </summary>
	public UpgradeClasses.Category category;		// all of the purchaseable upgrades
	/// <summary>
	/// Not serialized, so each session starts on group 0.
	/// </summary>
	[System.NonSerialized]
	public int index = 0;							// index to current upgrade in category
	
	/// <summary>
	/// CategoryChanged only stops on elements where this is true.
	/// </summary>
	public bool inUse = false; 						// if current truck has purchased this upgrade
	
	public string menuCameraName;
	
	public CartPurchaseType type;
	
	void Start () 
	{
		
	}
}
