using UnityEngine;
/// <summary>
/// Settings object that is saved to PlayerPrefs as a string. All functions in the class should stay the sa,e
/// but optional choice can be added with prefering down the single string.
/// </summary>
public class Settings
{
	public float sfxVolume;
	public float musicVolume;
	public int gfxQualityIndex;

	public UnitsOfMeasure.SystemOfUnits systemOfUnits;

	/// <summary>
	/// A new Settings object defaults to Imperial units and full volume.
	/// </summary>
	public Settings()
	{
		sfxVolume = 1f;
		musicVolume = 1f;
		gfxQualityIndex = 0;
		systemOfUnits = UnitsOfMeasure.SystemOfUnits.Imperial;

	}
	
	public Settings (float sfxVolume, float musicVolume, int gfxQualityIndex, UnitsOfMeasure.SystemOfUnits systemOfUnits)
	{
		this.sfxVolume = sfxVolume;
		this.musicVolume = musicVolume;	
		this.gfxQualityIndex = gfxQualityIndex;
		this.systemOfUnits = systemOfUnits;
	}

	/// <summary>
	/// Gets the string with the , separator.
	/// </summary>
	/// <returns>The settings output string.</returns>
	public string GetString()
	{
		// The field order and the invariant culture must match what MakeSettings expects, so
		// values read back the same on any locale.
		string output = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0},{1},{2},{3}", sfxVolume, musicVolume, gfxQualityIndex, (int)systemOfUnits);
		return output;
	}
	
	/// <summary>
	/// Makes the settings object from a string
	/// </summary>
	/// <returns>The settings current settings saved in the object.</returns>
	/// <param name="saveString">Save string.</param>
	public static Settings MakeSettings(string saveString)
	{
		// Needs exactly this order: sfx volume, music volume, graphics quality, units. Fewer than
		// four fields throws.
		string[] statesNew = saveString.Split(',');
		// The units value is cast without a range check, so an unknown number becomes an enum
		// value that has no name.
		Settings states = new Settings(float.Parse(statesNew[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(statesNew[1], System.Globalization.CultureInfo.InvariantCulture), int.Parse(statesNew[2]), (UnitsOfMeasure.SystemOfUnits)(int.Parse(statesNew[3])));
		return states;
	}

	/// <summary>
	/// Sets the sfx volume. Saves the states always after a change.
	/// </summary>
	/// <param name="sfxVolume">Sfx volume.</param>
	public void SetSfx(float sfxVolume)
	{
		this.sfxVolume = sfxVolume;
		// Each setter writes to PlayerPrefs at once, so changing several settings writes several
		// times.
		SaveManager.SaveSettings(this);
	}
	
	/// <summary>
	/// Sets the music volume. Saves the states always after a change.
	/// </summary>
	/// <param name="musicVolume">Music volume.</param>
	public void SetMusic(float musicVolume)
	{
		this.musicVolume = musicVolume;
		SaveManager.SaveSettings(this);
	}
	
	/// <summary>
	/// Sets the gfx. Saves the states always after a change.
	/// </summary>
	/// <param name="gfxQualityIndex">Gfx quality index.</param>
	public void SetGfx(int gfxQualityIndex)
	{
		this.gfxQualityIndex = gfxQualityIndex;
		SaveManager.SaveSettings(this);
	}
	
	/// <summary>
	/// Sets the system of units. Saves the states always after a change.
	/// </summary>
	/// <param name="systemOfUnits">System of units.</param>
	public void SetUnits(int systemOfUnits)
	{
		this.systemOfUnits = (UnitsOfMeasure.SystemOfUnits)systemOfUnits;
		SaveManager.SaveSettings(this);
	}

	/// <summary>
	/// Gets the sfx volume.
	/// </summary>
	public float GetSfx()
	{
		return this.sfxVolume;
	}

	/// <summary>
	/// Gets the music volume.
	/// </summary>
	public float GetMusic()
	{
		return this.musicVolume;
	}

	/// <summary>
	/// Gets the GFX.
	/// </summary>
	public int GetGfx()
	{
		return this.gfxQualityIndex;
	}

	public UnitsOfMeasure.SystemOfUnits GetUnits()
	{
		return systemOfUnits;
	}
}
