/*
 * Picks a reverse mode from a list of menu entries, showing only the selected entry and its
 * matching control, if there is one. It turns the drivetrain's autoReverse on only for index 0.
 * Init reads the saved index from ControlSettings; the increment and decrement methods step the
 * index with wraparound and then redraw through SetReverse.
 */
using UnityEngine;
using System.Collections.Generic;

public class ReverseSelectionGUI : MonoBehaviour 
{	
	public List<GameObject> menuSelections;
	public List<GameObject> controls;
	
	private int reverseIndex;
	
	static ReverseSelectionGUI instance;
	public static ReverseSelectionGUI Instance
	{
		get
		{
			if( instance == null )
				instance = FindObjectOfType(typeof(ReverseSelectionGUI)) as ReverseSelectionGUI;
			
			return instance;
		}
	}
	
	void Awake() 
	{
		instance = null;
		
	}
	
	void Start() 
	{	
		Init();
	}
	
	public void Init()
	{
		ControlSettings controlSettings = SaveManager.LoadControlSettings();
		// When no settings are saved yet, a default is saved and reverseIndex keeps its prior
		// value, 0 on the first run, which selects the first entry and turns autoReverse on.
		if( controlSettings != null )
		{
			reverseIndex = controlSettings.GetReverse();
		}
		else
		{
			// first time playing error checking
			SaveManager.SaveControlSettings( new ControlSettings() );
		}
		
		for ( int i=0; i < menuSelections.Count; i++ ) 
	    {
       		if(i == reverseIndex)
			{
				NGUITools.SetActive(menuSelections[i], true);
				
				// controls may be shorter than menuSelections or hold empty slots; those indices
				// simply have no control to toggle.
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
			
			if(reverseIndex == 0)
			{
				TruckMainSlave.Instance.drivetrain.autoReverse = true;
			}
			else
			{
				TruckMainSlave.Instance.drivetrain.autoReverse = false;
			}
		}
	}
	
	public void IncrementReverse()
	{
		// With three entries, index 2 steps to 0, and DecrementReverse from 0 goes to 2.
		reverseIndex += 1;
		
		if( reverseIndex > (menuSelections.Count-1) )
		{
			reverseIndex = 0;
		}
		
		SetReverse();
	}
	
	public void DecrementReverse()
	{
		reverseIndex -= 1;
		if(reverseIndex < 0)
		{
			reverseIndex = menuSelections.Count-1;
		}
		
		SetReverse();
	}
	
	public void SetReverse()
	{
		for ( int i=0; i < menuSelections.Count; i++ ) 
	    {
        	if(i == reverseIndex)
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
			
			if(reverseIndex == 0)
			{
				TruckMainSlave.Instance.drivetrain.autoReverse = true;
			}
			else
			{
				TruckMainSlave.Instance.drivetrain.autoReverse = false;
			}
		}
		
		ControlSettings settings = SaveManager.LoadControlSettings();
		settings.SetReverse(reverseIndex);
	}
}
