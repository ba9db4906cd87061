using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;


/// <summary>
/// Drives the garage part browser: one child element per category, stepping through categories and
/// through the part groups inside the current category.
/// </summary>
public class PartsCategoryGUI : MonoBehaviour 
{	

	static PartsCategoryGUI instance;
	public UIButton partLeft;
	public UIButton partRight;
	public UIButton catLeft;
	public UIButton catRight;

	#region accessors
	public static PartsCategoryGUI Instance
	{
		get
		{
			if( instance == null )
				instance = FindObjectOfType(typeof(PartsCategoryGUI)) as PartsCategoryGUI;
			
			return instance;
		}
	}
	#endregion
	
	
	// list of all categories available
	public int categoryIndex = 0;
	public List<PartsCategoryGuiElement> elements = new List<PartsCategoryGuiElement>();
	
	// list of all categories preloaded, will add used onto element; used for camera and tabs
	public List<PartsCategoryGuiElement> allElements = new List<PartsCategoryGuiElement>();
	
	public MenuCameraElement menuCameraElement;
	
	/// <summary>
	/// Collects every category element, even inactive ones, before Init runs; Init later
	/// reactivates them so the active-only lookup finds them.
	/// </summary>
	void Awake()
	{
		instance = this;
		allElements.AddRange(GetComponentsInChildren<PartsCategoryGuiElement>());

		// turn all the categories off
		foreach( PartsCategoryGuiElement element in allElements )
		{
			element.gameObject.SetActive(false);
		}

		partLeft.onClick.Add( new EventDelegate( PartLeft ));
		partRight.onClick.Add( new EventDelegate( PartRight ));
		catLeft.onClick.Add( new EventDelegate( CatLeft ));
		catRight.onClick.Add( new EventDelegate( CatRight ));
	}
	
	/// <summary>
	/// Elements whose name is a key in the truck master's categories become usable; all of them are
	/// left hidden until CategoryChanged shows one.
	/// </summary>
	public void Init()
	{
		// let all the elements know about it's truck master saved categories, set up all the tabs
		foreach( PartsCategoryGuiElement element in allElements )
		{
			element.gameObject.SetActive(true);
		}
		
		elements.Clear();
		// GetComponentsInChildren skips inactive objects, so this relies on the loop above having
		// switched every element on first.
		elements.AddRange(GetComponentsInChildren<PartsCategoryGuiElement>());
		for( int i = 0; i < elements.Count; i++ ) 
		{
			if(TruckMainMaster.Instance.categories.ContainsKey(elements[i].name))
			{
				NGUITools.SetActive(elements[i].gameObject,true);
				elements[i].category = TruckMainMaster.Instance.categories[elements[i].name];
				elements[i].inUse = true;
			}
			else
			{
				elements[i].inUse = false;
			}

			NGUITools.SetActive(elements[i].gameObject,false);
		}
		
		// default to onlay the first element which should be the body
		categoryIndex = 0;
		CategoryChanged(0);
	}
	
	void CatLeft()
	{		
		CategoryChanged(-1);
	}
	
	void CatRight()
	{		
		CategoryChanged(1);
	}
		
	/// <summary>
	/// Wraps below zero to the last group. An empty groups list gives index -1 and the indexing
	/// below throws.
	/// </summary>
	public void PartLeft()
	{
		elements[categoryIndex].index--;
	
		if( elements[categoryIndex].index < 0 )
		{
			elements[categoryIndex].index = elements[categoryIndex].category.groups.Count - 1;
		}
			
		TurnPartsOn(elements[categoryIndex].index);
		
		List<PurchaseManager.Upgrade> upgrades = new List<PurchaseManager.Upgrade>();
		foreach(GameObject go in elements[categoryIndex].category.groups[elements[categoryIndex].index].parts)
		{
			if(go != null)
			{
				// Each part name must contain digits; int.Parse throws on a name without any. For
				// example, "Bumper12" gives part number 12, which is also the price key "12".
				int number = int.Parse(Regex.Match(go.name, @"\d+").Value);
				upgrades.Add(new PurchaseManager.Upgrade(elements[categoryIndex].type, number, TruckMainMaster.Instance.upgradePrices.GetBodyPartPrice(number.ToString())));
			}
		}
		// An empty or all-null group still sends one upgrade with part number -1 and price 0, so
		// the purchase selection always gets an entry.
		if(upgrades.Count < 1)
		{
			upgrades.Add( new PurchaseManager.Upgrade(elements[categoryIndex].type, -1, 0));
		}
		PurchaseManager.SelectUpgrades(upgrades);
	}
		
	public void PartRight()
	{
		elements[categoryIndex].index++;
			
		// Wraps past the last group back to 0, mirroring PartLeft.
		if( elements[categoryIndex].index > (elements[categoryIndex].category.groups.Count - 1) )
		{
			elements[categoryIndex].index = 0;
		}

		TurnPartsOn(elements[categoryIndex].index);
	
		List<PurchaseManager.Upgrade> upgrades = new List<PurchaseManager.Upgrade>();
		foreach(GameObject go in elements[categoryIndex].category.groups[elements[categoryIndex].index].parts)
		{
			if(go != null)
			{
				int number = int.Parse(Regex.Match(go.name, @"\d+").Value);
				upgrades.Add(new PurchaseManager.Upgrade(elements[categoryIndex].type, number, TruckMainMaster.Instance.upgradePrices.GetBodyPartPrice(number.ToString())));
			}
		}
		if(upgrades.Count < 1)
		{
			upgrades.Add( new PurchaseManager.Upgrade(elements[categoryIndex].type, -1, 0));
		}

		PurchaseManager.SelectUpgrades(upgrades);
	}
			
	/// <summary>
	/// Switches every group off first and then the chosen one on, so a part object shared by
	/// several groups ends up active.
	/// </summary>
	public void TurnPartsOn( int index )
	{
		// turn all non-index parts off
		int count = elements[categoryIndex].category.groups.Count;
		for( int i = 0; i < count; i++ )
		{
			if( i != index )
			{
				foreach( GameObject go in elements[categoryIndex].category.groups[i].parts )
				{
					if( go != null )
					{
						go.SetActive(false);
					}
				}
			}
		}
		
		// turn index part on
		count = elements[categoryIndex].category.groups.Count;
		for( int i = 0; i < count; i++ )
		{
			if( i == index )
			{
				foreach( GameObject go in elements[categoryIndex].category.groups[i].parts )
				{
					if( go != null )
					{
						go.SetActive(true);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Both the step and the wrap run inside the loop, so unused categories are skipped; direction 0
	/// keeps the current category, or steps forward when it is unused. If no element is in use, the
	/// loop never exits.
	/// </summary>
	public void CategoryChanged( int direction )
	{				
		// turn off old category
		NGUITools.SetActive(elements[categoryIndex].gameObject,false);
		
		// go to next category
		int step = (direction == 0 && !elements[categoryIndex].inUse) ? 1 : direction;
		do 
		{
			// A step past either end jumps straight to the far end rather than by the remainder;
			// this is the same thing for steps of ±1.
			if( categoryIndex + step > elements.Count - 1 )
			{
				categoryIndex = 0;
			}
			else if( categoryIndex + step < 0 )
			{
				categoryIndex = elements.Count-1;
			}
			else
			{
				categoryIndex += step;
			}
		}while(!elements[categoryIndex].inUse);
		
		// change camera
		if( direction != 0 )
		{
			MenuCameras.Instance.ChangeCamera(elements[categoryIndex].menuCameraName);
		}
		
		// The stored camera name is kept in step with the category even when the camera itself was
		// not switched.
		menuCameraElement.cameraName = elements[categoryIndex].menuCameraName;
	
		// turn on new category
		NGUITools.SetActive(elements[categoryIndex].gameObject,true);
	}	
}
