/// <summary>
/// Settings object that is saved to PlayerPrefs as a string. All functions in the class should stay the sa,e
/// but optional choice can be added with prefering down the single string.
/// </summary>
public class ControlSettings
{
	public int steeringIndex;
	public int throttleIndex;
	public int reverseIndex;
	public int ebrakeIndex;
	public int shiftingIndex;
	
	public ControlSettings()
	{ steeringIndex = 0;
		throttleIndex = 0;
		reverseIndex = 0;
		ebrakeIndex = 0;
		shiftingIndex = 0;
	}
	
	public ControlSettings (int steeringIndex, int throttleIndex, int reverseIndex, int ebrakeIndex, int shiftingIndex)
	{ this.steeringIndex = steeringIndex;
		this.throttleIndex = throttleIndex;
		this.reverseIndex = reverseIndex;
		this.ebrakeIndex = ebrakeIndex;
		this.shiftingIndex = shiftingIndex;
	}

	/// <summary>
	/// Gets the string with the | separator.
	/// </summary>
	/// <returns>The settings output string.</returns>
	public string GetString()
	{
		// Five fields separated by '|'. MakeSettings uses the field count to tell this format from
		// the older 10-field one.
		string output = string.Format("{0}|{1}|{2}|{3}|{4}", steeringIndex,
		                              throttleIndex,
		                              reverseIndex,
		                              ebrakeIndex,
		                              shiftingIndex);
		return output;
	}
	
		/// <summary>
		/// Makes the settings object from a string
		/// </summary>
		/// <returns>The current settings saved in the object.</returns>
		/// <param name="saveString">Save string.</param>
		public static ControlSettings MakeSettings(string saveString)
		{
			string[] states = saveString.Split('|');
			ControlSettings settings = new ControlSettings();

			// Adding old buttons to the new format. The count of 10 is for old amount of steerings and etc.
			if(states.Length == 10)
			{
				settings = new ControlSettings(int.Parse(states[0]), 
			        	                       int.Parse(states[1]),
			            	                   int.Parse(states[2]),
			                	               int.Parse(states[3]), 0);

				// Saving the file with new format.
				SaveManager.SaveControlSettings(settings);
			}

			else if(states.Length == 5)
			{
				settings = new ControlSettings(int.Parse(states[0]), 
					                               int.Parse(states[1]),
						                           int.Parse(states[2]),
						                           int.Parse(states[3]),
						                           int.Parse(states[4]));
			}
			// Any other field count returns all-zero defaults without changing the stored string.
			return settings;
		}

	/// <summary>
	/// Sets the steering. Saves PlayerPrefs always.
	/// </summary>
	/// <param name="steeringIndex">Setering index.</param>
	public void SetSteering(int steeringIndex)
	{
		this.steeringIndex = steeringIndex;
		SaveManager.SaveControlSettings(this);
	}
	
	/// <summary>
	/// Sets the throttle. Saves PlayerPrefs always.
	/// </summary>
	/// <param name="throttleIndex">Throttle index.</param>
	public void SetThrottle(int throttleIndex)
	{
		this.throttleIndex = throttleIndex;
		SaveManager.SaveControlSettings(this);
	}
	
	/// <summary>
	/// Sets the reverse. Saves PlayerPrefs always.
	/// </summary>
	/// <param name="reverseIndex">Reverse index.</param>
	public void SetReverse(int reverseIndex)
	{
		this.reverseIndex = reverseIndex;
		SaveManager.SaveControlSettings(this);
	}
	
	/// <summary>
	/// Sets the ebrake. Saves PlayerPrefs always.
	/// </summary>
	/// <param name="ebrakeIndex">Ebrake index.</param>
	public void SetEbrake(int ebrakeIndex)
	{
		this.ebrakeIndex = ebrakeIndex;
		SaveManager.SaveControlSettings(this);
	}

	/// <summary>
	/// Sets the shifting. Saves PlayerPrefs always.
	/// </summary>
	/// <param name="shiftingIndex">Shifting index.</param>
	public void SetShifting(int shiftingIndex)
	{
		this.shiftingIndex = shiftingIndex;
		SaveManager.SaveControlSettings(this);
	}
	
	/// <summary>
	/// Gets the steering.
	/// </summary>
	public int GetSteering()
	{
		return this.steeringIndex;
	}
	
	/// <summary>
	/// Gets the throttle.
	/// </summary>
	public int GetThrottle()
	{
		return this.throttleIndex;
	}

	/// <summary>
	/// Gets the reverse.
	/// </summary>
	public int GetReverse()
	{
		return this.reverseIndex;
	}
	
	/// <summary>
	/// Gets the ebrake.
	/// </summary>
	public int GetEbrake()
	{
		return this.ebrakeIndex;
	}
	
	/// <summary>
	/// Gets the shifting.
	/// </summary>
	public int GetShifting()
	{
		return this.shiftingIndex;
	}
}
