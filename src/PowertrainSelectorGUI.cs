/*
 * Lets the player raise or lower three powertrain values (power, traction and brakes), each shown
 * as an "n/30" label and a bar of tick objects. Each click calls the matching TruckMainMaster
 * method with a step of one, then redraws from the value the master now holds, so the master keeps
 * the numbers. Start wires the buttons, collects each bar's children as ticks and draws the first
 * state; SetLabels redraws all three bars on enable.
 */
using UnityEngine;
using System.Collections.Generic;

public class PowertrainSelectorGUI : MonoBehaviour 
{
	/// <summary>
	/// Down buttons are optional and are wired only when assigned; the up buttons, labels and bars
	/// must all be set, or Start throws.
	/// </summary>
	public UIButton powerDown;
	public UIButton powerUp;
	public UILabel powerLabel;
	
	public UIButton tractionDown;
	public UIButton tractionUp;
	public UILabel tractionLabel;
	
	public UIButton brakesDown;
	public UIButton brakesUp;
	public UILabel brakesLabel;
	
	public GameObject powerBar;
	public GameObject tractionBar;
	public GameObject brakesBar;
	
	private TruckMainMaster truckMaster;
	
	/// <summary>
	/// Holds each bar's tick objects in child order. SetTicks indexes the first 30, so each bar
	/// needs at least 30 children.
	/// </summary>
	List<GameObject> powerTicks = new List<GameObject>();
	List<GameObject> tractionTicks = new List<GameObject>();
	List<GameObject> brakesTicks = new List<GameObject>();
	
	static PowertrainSelectorGUI instance;
	public static PowertrainSelectorGUI Instance
	{
		get
		{
			if( instance == null )
				instance = FindObjectOfType(typeof(PowertrainSelectorGUI)) as PowertrainSelectorGUI;
			
			return instance;
		}
	}

	void Start () 
	{
		instance = this;
		
		if(powerDown) 
		{
			powerDown.onClick.Add( new EventDelegate( PowerDown ) );
		}
		
		powerUp.onClick.Add( new EventDelegate( PowerUp ) );
		
		if(tractionDown)
		{
			tractionDown.onClick.Add( new EventDelegate( TractionDown ) );
		}
		
		tractionUp.onClick.Add( new EventDelegate( TractionUp ) );
		
		if(brakesDown)
		{
			brakesDown.onClick.Add( new EventDelegate( BrakesDown ) );
		}
		
		brakesUp.onClick.Add( new EventDelegate( BrakesUp ) );
		
		// move set values into master
		truckMaster = TruckMainMaster.Instance;

		foreach ( Transform child in powerBar.transform )
		{
			powerTicks.Add(child.gameObject);	
		}

		foreach ( Transform child in tractionBar.transform )
		{
			tractionTicks.Add(child.gameObject);	
		}
		
		foreach ( Transform child in brakesBar.transform )
		{
			brakesTicks.Add(child.gameObject);	
		}
		
		SetTicks(powerTicks,  truckMaster.currentPowertrainOption.power);
		SetTicks(tractionTicks,  truckMaster.currentPowertrainOption.traction);
		SetTicks(brakesTicks,  truckMaster.currentPowertrainOption.brakes);
		
		SetLabels();
	}
	
	void OnEnable()
	{		
		SetLabels();
	}
	
	/// <summary>
	/// Shows the first value ticks and hides the rest, out of a fixed 30. For example, value 12
	/// shows ticks 0 to 11 and hides 12 to 29. A value of 0 or below hides every tick.
	/// </summary>
	void SetTicks(List<GameObject> ticks, int value)
	{			
		for( int i = 0; i < 30; ++i )
		{
			if( i < value )
			{
				ticks[i].SetActive(true);
			}
			else
			{
				ticks[i].SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Also runs from OnEnable, which comes before Start; until Start has set truckMaster and the
	/// ticks it does nothing, and Start sets the labels itself.
	/// </summary>
	public void SetLabels()
	{		
		// Both masters must exist before anything is drawn, though the slave is only checked here
		// and not used.
		if(truckMaster != null && TruckMainSlave.Instance != null)
		{
      powerLabel.text = string.Format("{0}/{1}", truckMaster.currentPowertrainOption.power, 30);
      tractionLabel.text = string.Format("{0}/{1}", truckMaster.currentPowertrainOption.traction, 30);
			brakesLabel.text = string.Format("{0}/{1}", truckMaster.currentPowertrainOption.brakes, 30);
			
			SetTicks(powerTicks,  truckMaster.currentPowertrainOption.power);
			SetTicks(tractionTicks,  truckMaster.currentPowertrainOption.traction);
			SetTicks(brakesTicks,  truckMaster.currentPowertrainOption.brakes);
		}
	}
		
	public void PowerDown()
	{
		// Each value is kept between 1 and 30 by checking the master's current value before
		// stepping, so these buttons never ask the master to leave that range.
		if(truckMaster.currentPowertrainOption.power > 1 )
		{
			// The label and ticks are read back from the master after the call rather than
			// computed here.
			truckMaster.Power(-1, false);
			powerLabel.text = string.Format("{0}/{1}", truckMaster.currentPowertrainOption.power, 30 );
			SetTicks(powerTicks,  truckMaster.currentPowertrainOption.power);
		}
	}
		
	public void PowerUp()
	{
		if(truckMaster.currentPowertrainOption.power < 30)
		{
			truckMaster.Power(+1, false);
			powerLabel.text = string.Format("{0}/{1}", truckMaster.currentPowertrainOption.power, 30 );
			SetTicks(powerTicks,  truckMaster.currentPowertrainOption.power);
		}
	}
	
	public void TractionDown()
	{
		if(truckMaster.currentPowertrainOption.traction > 1)
		{
			truckMaster.Traction(-1, false);
			tractionLabel.text = string.Format("{0}/{1}", truckMaster.currentPowertrainOption.traction, 30 );
			SetTicks(tractionTicks,  truckMaster.currentPowertrainOption.traction);
		}
	}
	
	public void TractionUp()
	{
		if(truckMaster.currentPowertrainOption.traction < 30)
		{
			truckMaster.Traction(+1, false);
			tractionLabel.text = string.Format("{0}/{1}", truckMaster.currentPowertrainOption.traction, 30 );
			SetTicks(tractionTicks,  truckMaster.currentPowertrainOption.traction);
		}
	}

	public void BrakesDown()
	{
		if(truckMaster.currentPowertrainOption.brakes > 1)
		{
			truckMaster.Brakes(-1, false);
			brakesLabel.text = string.Format("{0}/{1}", truckMaster.currentPowertrainOption.brakes, 30 );
			SetTicks(brakesTicks,  truckMaster.currentPowertrainOption.brakes);
		}
	}
	
	public void BrakesUp()
	{
		if(truckMaster.currentPowertrainOption.brakes < 30)
		{
			truckMaster.Brakes(+1, false);
			brakesLabel.text = string.Format("{0}/{1}", truckMaster.currentPowertrainOption.brakes, 30 );
			SetTicks(brakesTicks,  truckMaster.currentPowertrainOption.brakes);
		}
	}
}
