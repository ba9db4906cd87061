/*
 * Picks a shifting mode from a list of menu entries, showing only the selected entry and its
 * matching control, and sets the drivetrain to automatic only when index 0 is selected. Init loads
 * the saved index from ControlSettings at Start. IncrementShifting and DecrementShifting step the
 * index with wraparound, and SetShifting redraws the entries and updates the drivetrain.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShiftingSelectionGUI : MonoBehaviour 
{	
	public List<GameObject> menuSelections;
	public List<GameObject> controls;
	
	private int shiftingIndex;
	
	static ShiftingSelectionGUI instance;
	public static ShiftingSelectionGUI Instance
	{
		get
		{
			if( instance == null )
				instance = FindObjectOfType(typeof(ShiftingSelectionGUI)) as ShiftingSelectionGUI;
			
			return instance;
		}
	}
	
	void Awake() 
	{
		instance = this;
	}
	
	void Start() 
	{	
		Init();
	}
	
	public void Init()
	{
		// Without saved settings, a default is saved and shiftingIndex stays at 0, so the first
		// entry and automatic shifting are selected.
		ControlSettings controlSettings = SaveManager.LoadControlSettings();
		if( controlSettings != null )
		{
			shiftingIndex = controlSettings.GetShifting();
		}
		else
		{
			// first time playing error checking
			SaveManager.SaveControlSettings( new ControlSettings() );
		}
		
		for ( int i=0; i < menuSelections.Count; i++ ) 
	    {
       		if(i == shiftingIndex)
			{
				NGUITools.SetActive(menuSelections[i], true);
				
				// The index check and null test let controls be shorter than menuSelections or
				// hold empty slots.
				if( i <= controls.Count-1 && controls[i] )
				{
					NGUITools.SetActive(controls[i], true);
				}
			}
			else
			{
				NGUITools.SetActive(menuSelections[i], false);
				
				if( i <= controls.Count-1 && controls[i] )
				{
					NGUITools.SetActive(controls[i], false);
				}
			}
			
			if(shiftingIndex == 0)
			{
				TruckMainSlave.Instance.drivetrain.automatic = true;
			}
			else
			{
				TruckMainSlave.Instance.drivetrain.automatic = false;
			}
		}
	}
	
	public void IncrementShifting()
	{
		// With two entries, index 1 wraps to 0, and decrementing from 0 wraps to 1.
		shiftingIndex += 1;
		
		if( shiftingIndex > (menuSelections.Count-1) )
		{
			shiftingIndex = 0;
		}
		
		SetShifting();
	}
	
	public void DecrementShifting()
	{
		shiftingIndex -= 1;
		if(shiftingIndex < 0)
		{
			shiftingIndex = menuSelections.Count-1;
		}
		
		SetShifting();
	}
	
	public void SetShifting()
	{
		for ( int i=0; i < menuSelections.Count; i++ ) 
	    {
        	if(i == shiftingIndex)
			{
				NGUITools.SetActive(menuSelections[i], true);
				
				if( i <= controls.Count-1 && controls[i] )
				{
					NGUITools.SetActive(controls[i], true);
				}
			}
			else
			{
				NGUITools.SetActive(menuSelections[i], false);
				
				if( i <= controls.Count-1 && controls[i] )
				{
					NGUITools.SetActive(controls[i], false);
				}
			}
			
			if(shiftingIndex == 0)
			{
				TruckMainSlave.Instance.drivetrain.automatic = true;
			}
			else
			{
				TruckMainSlave.Instance.drivetrain.automatic = false;
			}
		}
		
		// The new index is passed to the freshly loaded ControlSettings through its SetShifting
		// method.
		ControlSettings settings = SaveManager.LoadControlSettings();
		settings.SetShifting(shiftingIndex);
	}
}
