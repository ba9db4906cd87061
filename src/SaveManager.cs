/*
 * Stores game state in Unity PlayerPrefs under fixed key names or names built from a level or
 * truck name. Some values are written plain, while others are run through SimplerAES.Encrypt
 * before storage and through Decrypt when read back. Most load methods return a default when their
 * key is absent. The truck loaders instead push what they read, or a default, into
 * TruckMainMaster, SubstanceManager or StatisticsManager. NeedsResetOfSettings sets a static flag
 * that the graphics-setting loaders check, so it must run before them for a reset to take effect.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Linq;

/// <summary>
/// \ingroup Save
/// Manages saving data to persistent storage and loading it back this is a static class.
/// </summary>
public static class SaveManager
{
	/// <summary>
	/// Returns an empty list when no key exists. Otherwise it deserializes the JSON written by
	/// SaveMultiplayerRoomEntries into a MultiplayerRoomEntries wrapper and copies its roomEntries
	/// array into a new list, so callers can change the list without touching the parsed object.
	/// </summary>
	public static System.Collections.Generic.List<MultiplayerRoomEntry> LoadMultiplayerRoomEntries()
	{
		System.Collections.Generic.List<MultiplayerRoomEntry> roomEntries = new System.Collections.Generic.List<MultiplayerRoomEntry>();

		if (PlayerPrefs.HasKey("MultiplayerRoomEntries"))
		{
			string readString = PlayerPrefs.GetString("MultiplayerRoomEntries");

			MultiplayerRoomEntries roomEntriesFromSavedString = Newtonsoft.Json.JsonConvert.DeserializeObject<MultiplayerRoomEntries>(readString);
			for (int i = 0; i < roomEntriesFromSavedString.roomEntries.Length; i++)
			{
				roomEntries.Add(roomEntriesFromSavedString.roomEntries[i]);
			}
		}

		return roomEntries;
	}

	/// <summary>
	/// Takes the entry field of each MultiplayerRoomEntryObject and stores all entries as indented
	/// JSON in the MultiplayerRoomEntries wrapper shape that LoadMultiplayerRoomEntries reads back.
	/// Each call replaces the whole stored list, and an empty input list stores an empty array.
	/// </summary>
	public static void SaveMultiplayerRoomEntries(System.Collections.Generic.List<MultiplayerRoomEntryObject> roomEntriesList)
	{
		System.Collections.Generic.List<MultiplayerRoomEntry> roomEntries = new System.Collections.Generic.List<MultiplayerRoomEntry>();

		foreach (var item in roomEntriesList)
		{
			roomEntries.Add(item.entry);
		}

		MultiplayerRoomEntries savedRoomEntries = new MultiplayerRoomEntries {
			roomEntries = roomEntries.ToArray()
		};
		var stringToSave = Newtonsoft.Json.JsonConvert.SerializeObject(savedRoomEntries, Newtonsoft.Json.Formatting.Indented);

		PlayerPrefs.SetString("MultiplayerRoomEntries", stringToSave);
	}

	/// <summary>
	/// An empty string means no id has been saved yet.
	/// </summary>
	public static string LoadMultiplayerPlayerId()
	{
		if (PlayerPrefs.HasKey("MultiplayerPlayerId"))
		{
			return PlayerPrefs.GetString("MultiplayerPlayerId");
		}

		return string.Empty;
	}

	public static void SaveMultiplayerPlayerId(string playerId)
	{
		PlayerPrefs.SetString("MultiplayerPlayerId", playerId);
	}

	/// <summary>
	/// Returns 1 until SaveShouldGetMultiplierMessage has run and 0 after that. No method here sets
	/// the value back to 1.
	/// </summary>
	public static int LoadShouldGetMultiplierMessage()
	{
		return PlayerPrefs.GetInt("ShouldGetMultiplierMessage", 1);
	}

	public static void SaveShouldGetMultiplierMessage()
	{
		PlayerPrefs.SetInt("ShouldGetMultiplierMessage", 0);
	}

	public static void SaveMultiplierBonus()
	{
		PlayerPrefs.SetInt("MultiplierBonus", 1);
	}

	/// <summary>
	/// Returns true only when the key is absent. That branch then writes the key, so every later
	/// call returns false. Only the key's presence is checked, never its stored value.
	/// </summary>
	public static bool LoadShouldGetAMultiplierBonus()
	{
		if (PlayerPrefs.HasKey("MultiplierBonus"))
		{
			return false;
		}
		else
		{
			SaveMultiplierBonus();

			return true;
		}
	}

	/// <summary>
	/// The key is the current level name plus "LastLocation". With no saved level it becomes
	/// "Level1LastLocation". Each level keeps its own location, so SaveCurrentLevel must already
	/// point at the intended level.
	/// </summary>
	public static void SaveTruckLocation(string locationString)
	{
		PlayerPrefs.SetString(SaveManager.LoadCurrentLevel() + "LastLocation", locationString);
	}

	/// <summary>
	/// PlayerPrefs.GetString gives an empty string when this level has no saved location.
	/// </summary>
	public static string LoadTruckLocation()
	{
		return PlayerPrefs.GetString(SaveManager.LoadCurrentLevel() + "LastLocation");
	}

	public static void SaveVolumeEnvironment(float amount)
	{
		PlayerPrefs.SetFloat ("VolumeEnvironment", amount);
	}

	/// <summary>
	/// The three volume loaders return full volume, 1, when their key is missing.
	/// </summary>
	public static float LoadVolumeEnvironment()
	{
		if (PlayerPrefs.HasKey("VolumeEnvironment"))
		{
			return PlayerPrefs.GetFloat("VolumeEnvironment");
		}
		else
		{
			return 1f;
		}
	}

	public static void SaveVolumeMenu(float amount)
	{
		PlayerPrefs.SetFloat ("VolumeMenu", amount);
	}

	public static float LoadVolumeMenu()
	{
		if (PlayerPrefs.HasKey("VolumeMenu"))
		{
			return PlayerPrefs.GetFloat("VolumeMenu");
		}
		else
		{
			return 1f;
		}
	}

	public static void SaveVolumeTruck(float amount)
	{
		PlayerPrefs.SetFloat ("VolumeTruck", amount);
	}

	public static float LoadVolumeTruck()
	{
		if (PlayerPrefs.HasKey("VolumeTruck"))
		{
			return PlayerPrefs.GetFloat("VolumeTruck");
		}
		else
		{
			return 1f;
		}
	}
	#region Settings

	/// <summary>
	/// Set only by NeedsResetOfSettings. While it is true, the graphics loaders ignore stored
	/// values and return their defaults. The flag lives in memory only, so values saved later in
	/// the same session still load as defaults until the next session runs NeedsResetOfSettings
	/// again.
	/// </summary>
	static bool needsResetOfSettings = false;

	/// <summary>
	/// Compares the stored settings version with latestDefaultNumber. For example, with no key or a
	/// stored 0 against a latest of 1, it writes 1 and sets the flag true. A stored value of 1 or
	/// more sets the flag false. The new number is written at once, so the reset applies for one
	/// session only. Raising latestDefaultNumber makes every install reset once more.
	/// </summary>
	public static void NeedsResetOfSettings()
	{
		int latestDefaultNumber = 1;

		if (PlayerPrefs.HasKey("NeedsResetOfSettings"))
		{
			int defaultNumber = PlayerPrefs.GetInt("NeedsResetOfSettings");

			if (defaultNumber >= latestDefaultNumber)
			{
				needsResetOfSettings = false;
			}
			else
			{
				PlayerPrefs.SetInt ("NeedsResetOfSettings", latestDefaultNumber);
				needsResetOfSettings = true;
			}
		}
		else
		{
			PlayerPrefs.SetInt ("NeedsResetOfSettings", latestDefaultNumber);
			needsResetOfSettings = true;
		}
	}

	public static void SaveFPS(int index)
	{
		PlayerPrefs.SetInt ("SettingsFPS", index);
	}

	public static int LoadFPS()
	{
		// Falls back to 30 both when nothing is saved and when a reset is pending.
		if (PlayerPrefs.HasKey("SettingsFPS") && !needsResetOfSettings)
		{
			return PlayerPrefs.GetInt("SettingsFPS");
		}
		else
		{
			return 30;
		}
	}

	public static void SaveTextureDetail(int index)
	{
		PlayerPrefs.SetInt ("SettingsTextureDetail", index);
	}

	public static int LoadTextureDetail()
	{
		// The texture default is 2. Resolution, shadow and terrain below default to 1.
		if (PlayerPrefs.HasKey("SettingsTextureDetail") && !needsResetOfSettings)
		{
			return PlayerPrefs.GetInt("SettingsTextureDetail");
		}
		else
		{
			return 2;
		}
	}

	public static void SaveResolutionDetail(int index)
	{
		PlayerPrefs.SetInt ("SettingsResolutionDetail", index);
	}

	public static int LoadResolutionDetail()
	{
		// Each graphics loader uses the same two conditions: it needs a stored key and no pending
		// reset.
		if (PlayerPrefs.HasKey("SettingsResolutionDetail") && !needsResetOfSettings)
		{
			return PlayerPrefs.GetInt("SettingsResolutionDetail");
		}
		else
		{
			return 1;
		}
	}

	public static void SaveShadowDetail(int index)
	{
		PlayerPrefs.SetInt ("SettingsShadowDetail", index);
	}

	public static int LoadShadowDetail()
	{
		if (PlayerPrefs.HasKey("SettingsShadowDetail") && !needsResetOfSettings)
		{
			return PlayerPrefs.GetInt("SettingsShadowDetail");
		}
		else
		{
			return 1;
		}
	}

	public static void SaveTerrainDetail(int index)
	{
		PlayerPrefs.SetInt ("SettingsTerrainDetail", index);
	}

	public static int LoadTerrainDetail()
	{
		if (PlayerPrefs.HasKey("SettingsTerrainDetail") && !needsResetOfSettings)
		{
			return PlayerPrefs.GetInt("SettingsTerrainDetail");
		}
		else
		{
			return 1;
		}
	}
	#endregion
	#region Real-time events
	/// <summary>
	/// Sets the latest poll number, should be called after the player has votes for a poll
	/// </summary>
	public static void SavePollVotingState(int currentPollNumber)
	{
		PlayerPrefs.SetInt ("PollVotingState", currentPollNumber);
	}

	/// <summary>
	/// Returns true when the stored poll number is at least currentPollNumber. For example, a
	/// stored 3 gives true for poll 3 and false for poll 4. With no key it returns false. Only the
	/// last voted number is kept, so a vote on a later poll also marks earlier polls as voted.
	/// </summary>
	public static bool GetPollVotingState(int currentPollNumber)
	{
		if (PlayerPrefs.HasKey("PollVotingState"))
		{
			int state = PlayerPrefs.GetInt("PollVotingState");

			if (state < currentPollNumber)
			{
				return false;
			}
			else
			{
				return true;
			}
		}
		else
		{
			return false;
		}
	}
	#endregion
	#region Tutorial
	/// <summary>
	/// Stores the comma-separated tutorial flags in encrypted form.
	/// </summary>
	public static void SaveTutorialStates(string saveString)
	{
		SimplerAES aes = new SimplerAES();
		PlayerPrefs.SetString ("TutorialStates", aes.Encrypt(saveString));
	}

	/// <summary>
	/// Loads the tutorial states. it is a 6 bool string that is in the order:
	/// _masterData.showVehicleSelectScreenTutorial = bool.Parse(tutorialBools[0]);
	///		_masterData.showVehicleGarageTutorial = bool.Parse(tutorialBools[1]);
	///		_masterData.showLevel0Tutorial = bool.Parse(tutorialBools[2]);
	///		_masterData.showLevel1Tutorial = bool.Parse(tutorialBools[3]);
	///		_masterData.showLevel2Tutorial = bool.Parse(tutorialBools[4]);
	///		_masterData.showLevel3Tutorial = bool.Parse(tutorialBools[5]);
	/// </summary>
	/// <returns>The tutorial states.</returns>
	public static string LoadTutorialStates()
	{
		if (PlayerPrefs.HasKey("TutorialStates"))
		{
			SimplerAES aes = new SimplerAES();
			return aes.Decrypt(PlayerPrefs.GetString("TutorialStates"));
		}
		else
		{
			// With no save, all six flags are "true", so every tutorial is shown.
			return "true,true,true,true,true,true";
		}
	}
	#endregion
	#region In-app purchase
	/// <summary>
	/// The stored string is the encryption of value followed by name, for example "1X" for name "X"
	/// with the default value.
	/// </summary>
	public static void SaveSocialIAP(string name, string value = "1")
	{
		SimplerAES aes = new SimplerAES();

		PlayerPrefs.SetString (name, aes.Encrypt(value + name));
	}

	/// <summary>
	/// Only the key's presence is checked, so any stored value counts as owned and the encrypted
	/// content is never read.
	/// </summary>
	public static bool LoadSocialIAP(string name)
	{
		if (PlayerPrefs.HasKey(name))
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	public static void SaveCurrentLevel(string levelName)
	{
		SimplerAES aes = new SimplerAES();

		PlayerPrefs.SetString ("CurrentLevel", aes.Encrypt(levelName));
	}

	/// <summary>
	/// Defaults to "Level1". This value also prefixes the truck-location key.
	/// </summary>
	public static string LoadCurrentLevel()
	{
		if (PlayerPrefs.HasKey("CurrentLevel"))
		{
			SimplerAES aes = new SimplerAES();
			return aes.Decrypt(PlayerPrefs.GetString("CurrentLevel"));
		}
		else
		{
			return "Level1";
		}
	}
	#endregion
	#region Levels
	/// <summary>
	/// Reads the unlock string from LevelManager.Instance, so that singleton must exist before this
	/// call.
	/// </summary>
	public static void SaveLevelUnlocks()
	{
		SimplerAES aes = new SimplerAES();

		PlayerPrefs.SetString("LevelUnlocks", aes.Encrypt(LevelManager.Instance.GetLevelUnlocksSaveString()));
	}

	public static string LoadLevelUnlocks()
	{
		// An empty string means no unlocks have been saved.
		if (PlayerPrefs.HasKey("LevelUnlocks"))
		{
			SimplerAES aes = new SimplerAES();

			return aes.Decrypt(PlayerPrefs.GetString("LevelUnlocks"));
		}
		else
		{
			return string.Empty;
		}
	}
	#endregion
	#region Cameras
	public static void SaveActiveCameras(string activeCameraString)
	{
		SimplerAES aes = new SimplerAES();

		PlayerPrefs.SetString("ActiveCameras", aes.Encrypt(activeCameraString));
	}

	/// <summary>
	/// An empty string means no camera state has been saved.
	/// </summary>
	public static string LoadActiveCameras()
	{
		if (PlayerPrefs.HasKey("ActiveCameras"))
		{
			SimplerAES aes = new SimplerAES();

			return aes.Decrypt(PlayerPrefs.GetString("ActiveCameras"));
		}
		else
		{
			return string.Empty;
		}
	}
	#endregion

	#region Objectives

	public static void SaveObjectiveStates(string levelName, string stateString)
	{
		SimplerAES aes = new SimplerAES();

		// Each level gets its own key: the level name plus "ObjectiveStates".
		PlayerPrefs.SetString(levelName + "ObjectiveStates", aes.Encrypt(stateString));
	}

	public static string LoadObjectiveStates(string levelName)
	{
		if (PlayerPrefs.HasKey(levelName + "ObjectiveStates"))
		{
			SimplerAES aes = new SimplerAES();

			return aes.Decrypt(PlayerPrefs.GetString(levelName + "ObjectiveStates"));
		}
		else
		{
			return string.Empty;
		}
	}

	public static void SaveTimedRaceBestTimes(string levelName, int objectiveNumber, float time)
	{
		SimplerAES aes = new SimplerAES();
		// The key joins level, objective and a suffix. For example, "Level1" with objective 2
		// gives "Level1-TimedRace-2-BestTime". The time is formatted with the current culture.
		PlayerPrefs.SetString(levelName + "-TimedRace-" + objectiveNumber + "-BestTime", aes.Encrypt(time.ToString()));
	}

	public static float LoadTimedRaceBestTimes(string levelName, int objectiveNumber)
	{
		if (PlayerPrefs.HasKey(levelName + "-TimedRace-" + objectiveNumber + "-BestTime"))
		{
			SimplerAES aes = new SimplerAES();

			float returnFloat = 0f;
			// Parsing also uses the current culture, so the text reads back in the same form
			// time.ToString wrote it on that culture.
			bool parsedSuccessfully = float.TryParse(aes.Decrypt(PlayerPrefs.GetString(levelName + "-TimedRace-" + objectiveNumber + "-BestTime")), out returnFloat);

			
			// -1 is the "no time" value. It is used for a missing key, for text that fails to
			// parse and for NaN.
			if (!parsedSuccessfully || float.IsNaN(returnFloat))
			{
				returnFloat = -1f;
			}

			return returnFloat;
		}
		else
		{
			return -1f;
		}
	}
	#endregion

	#region Statistics

	/// <summary>
	/// Writes both the named truck's statistics and the overall statistics taken from
	/// StatisticsManager. The loaders below split both strings on commas.
	/// </summary>
	public static void SaveStatistics(string truckName)
	{
		PlayerPrefs.SetString(truckName + "Statistics", StatisticsManager.GetTruckStatistics().GetString());

		PlayerPrefs.SetString("OverallStatistics", StatisticsManager.GetOverallStatistics().GetString());
	}

	/// <summary>
	/// Returns defaultValue when the input does not parse or parses to NaN. Example: "abc" gives
	/// defaultValue and "1.5" gives 1.5 under any culture.
	/// </summary>
	public static float CheckFloatForNaN(string input, float defaultValue = 0)
	{
		float returnFloat = defaultValue;
		// When parsing fails, TryParse sets returnFloat to 0, which is why the default is restored
		// below.
		bool parsedSuccessfully = float.TryParse(input, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out returnFloat);
		
		if (!parsedSuccessfully || float.IsNaN(returnFloat))
		{
			returnFloat = defaultValue;
		}

		return returnFloat;
	}

	/// <summary>
	/// Splits the stored string on commas and reads the first four fields, each through
	/// CheckFloatForNaN with a default of 0. A string with fewer than four fields throws
	/// IndexOutOfRangeException. The result goes to StatisticsManager rather than being returned.
	/// </summary>
	public static void LoadTruckStatistics(string truckName)
	{
		if(PlayerPrefs.HasKey(truckName + "Statistics"))
		{
			string statisticsString = PlayerPrefs.GetString(truckName + "Statistics");
			string[] statisticSubStrings = statisticsString.Split(',');
			Statistics statistics = new Statistics(
				CheckFloatForNaN(statisticSubStrings[0], 0),
				CheckFloatForNaN(statisticSubStrings[1], 0),
				CheckFloatForNaN(statisticSubStrings[2], 0),
				CheckFloatForNaN(statisticSubStrings[3], 0));

			StatisticsManager.SetTruckStatistics(statistics);
		}
		else
		{
			StatisticsManager.SetTruckStatistics(new Statistics());
		}
	}

	/// <summary>
	/// Uses the same parsing as LoadTruckStatistics but returns the result without changing
	/// StatisticsManager, so it can read any truck's statistics.
	/// </summary>
	public static Statistics GetTruckStatistics(string truckName)
	{
		if(PlayerPrefs.HasKey(truckName + "Statistics"))
		{
			string statisticsString = PlayerPrefs.GetString(truckName + "Statistics");
			string[] statisticSubStrings = statisticsString.Split(',');
			Statistics statistics = new Statistics(
				CheckFloatForNaN(statisticSubStrings[0], 0),
				CheckFloatForNaN(statisticSubStrings[1], 0),
				CheckFloatForNaN(statisticSubStrings[2], 0),
				CheckFloatForNaN(statisticSubStrings[3], 0));
			return statistics;
		}
		else
		{
			return new Statistics();
		}
	}

	public static void LoadOverallStatistics()
	{
		if(PlayerPrefs.HasKey("OverallStatistics"))
		{
			string statisticsString = PlayerPrefs.GetString("OverallStatistics");
			string[] statisticSubStrings = statisticsString.Split(',');
			// Unreadable overall fields default to 0.5, not 0. A missing key still uses the
			// default Statistics constructor.
			Statistics statistics = new Statistics(
				CheckFloatForNaN(statisticSubStrings[0], 0.5f),
				CheckFloatForNaN(statisticSubStrings[1], 0.5f),
				CheckFloatForNaN(statisticSubStrings[2], 0.5f),
				CheckFloatForNaN(statisticSubStrings[3], 0.5f));
			StatisticsManager.SetOverallStatistics(statistics);
		}
		else
		{
			StatisticsManager.SetOverallStatistics(new Statistics());
		}
	}
	#endregion

	#region Truck Save/load
	public static void SetFirstPlay(int number)
	{
		PlayerPrefs.SetInt("FirstPlay", number);
	}

	public static bool IsFirstPlay()
	{
		// An unset key reads as 1, so this reports a first play until SetFirstPlay stores any
		// other number.
		int number = PlayerPrefs.GetInt("FirstPlay", 1);
		if(number == 1)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	
	/// <summary>
	/// Saves the current colors. Contract: The current color is always stored in the Stateholder class
	/// </summary>
	public static void SaveColors()
	{
		SimplerAES aes = new SimplerAES();
		// The key is TruckMainMaster's current truck name plus "CurrentColorOptions".
		// SubstanceManager's colors string is stored encrypted.
		PlayerPrefs.SetString(TruckMainMaster.Instance.currentTruckName + "CurrentColorOptions", aes.Encrypt(Managers.SubstanceManager.GetColorsString()));
	}
	
	/// <summary>
	/// Loads the colors. Contract: this function should only be called from a truck or from a truck mirror. Some colors are assumed to exist on the truck.
	/// </summary>
	public static void LoadColors()
	{
		if(PlayerPrefs.HasKey(TruckMainMaster.Instance.currentTruckName + "CurrentColorOptions"))
		{
			string savedColors = PlayerPrefs.GetString (TruckMainMaster.Instance.currentTruckName + "CurrentColorOptions");
			SimplerAES aes = new SimplerAES();
			savedColors = aes.Decrypt(savedColors);
			// The decrypted colors are split on '|' and passed as an array to
			// SubstanceManager.SetColors.
			string[] colorStrings = savedColors.Split('|');
			
			Managers.SubstanceManager.SetColors(colorStrings);
		}
		else
		{
			// With no save, the truck's own default colors are read from TruckMainSlave.Instance,
			// so that instance must exist here.
			Managers.SubstanceManager.SetColors(TruckMainSlave.Instance.colors.body, 
			                                    TruckMainSlave.Instance.colors.metal, 
			                                    TruckMainSlave.Instance.colors.tube, 
			                                    TruckMainSlave.Instance.colors.axle, 
			                                    TruckMainSlave.Instance.colors.ring,
			                                    TruckMainSlave.Instance.colors.spoke,
			                                    TruckMainSlave.Instance.colors.bolt);
		}
	}
	
	/// <summary>
	/// Saves the parts activations. Contract: Only activated parts are saved
	/// </summary>
	public static void SaveParts()
	{
		// Builds a comma-separated list of the numbers of active body parts. For example, active
		// children "P12_Door" and "P03_Hood" give "12,3", because int.Parse drops the leading
		// zero. Children whose hierarchy is inactive are left out.
		System.Text.StringBuilder stringToSave = new System.Text.StringBuilder();
		string separator = string.Empty;
		foreach (Transform child in TruckMainSlave.Instance.bodyParts.transform)
		{
			if (child.gameObject.activeInHierarchy)
			{
				stringToSave.Append(separator);
				// Keeps the first run of digits within the first five characters of the child's
				// name. Example: "P12_Door" stores 12. A child with no digit there makes
				// int.Parse throw.
				stringToSave.Append(int.Parse(System.Text.RegularExpressions.Regex.Match(child.name.Substring(0, 5), @"\d+").Value.ToString()));
				// The separator stays empty until the first part is written, so the list has no
				// leading comma.
				separator = ",";
			}
		}
		
		SimplerAES aes = new SimplerAES();
		// This key uses TruckMainSlave.Instance.name, while the color, wheel and powertrain keys
		// use TruckMainMaster's currentTruckName.
		PlayerPrefs.SetString(TruckMainSlave.Instance.name + "CurrentParts", aes.Encrypt(stringToSave.ToString()));
	}

	public static void LoadParts()
	{
		if(PlayerPrefs.HasKey(TruckMainSlave.Instance.name + "CurrentParts"))
		{
			string savedParts = PlayerPrefs.GetString (TruckMainSlave.Instance.name + "CurrentParts");
			SimplerAES aes = new SimplerAES();
			savedParts = aes.Decrypt(savedParts);
			// An empty saved list splits into one empty string. That matches no part, so every
			// child ends up inactive.
			string[] activeParts = savedParts.Split(',');
			
			//Active the ones that are in the save
			foreach (Transform child in TruckMainSlave.Instance.bodyParts.transform)
			{
				// Each child is first switched off and switched back on only if its number matches
				// a saved entry, so the hierarchy ends up matching the save exactly.
				child.gameObject.SetActive(false);
				
				for (int i = 0; i < activeParts.Length; i++) {
					// Turning the parsed number back into text makes "P03" become "3", which
					// matches the "3" written by SaveParts.
					if (int.Parse(System.Text.RegularExpressions.Regex.Match(child.name.Substring(0, 5), @"\d+").Value).ToString() == activeParts[i])
					{
						child.gameObject.SetActive(true);
					}
				}
			}
		}
		else
		{
			// With nothing saved, the current active set is recorded so the next load has a list
			// to restore.
			SaveParts();
		}
	}
	
	/// <summary>
	/// Saves the upgrade unlocks.
	/// </summary>
	/// <param name="truckName">Truck name.</param>
	/// <param name="unlocksString">Unlocks string.</param>
	public static void SaveUpgradeUnlocks(string truckName, string unlocksString)
	{
		SimplerAES aes = new SimplerAES();
		PlayerPrefs.SetString(truckName + "UpgradeUnlocks", aes.Encrypt(unlocksString));
	}
	
	public static string LoadUpgradeUnlocks(string truckName)
	{
		if(PlayerPrefs.HasKey( truckName + "UpgradeUnlocks"))
		{
			string upgradeUnlocks = PlayerPrefs.GetString( truckName + "UpgradeUnlocks" );
			SimplerAES aes = new SimplerAES();
			upgradeUnlocks = aes.Decrypt(upgradeUnlocks);
			return upgradeUnlocks;
		}
		// An empty string means no upgrades have been saved for this truck.
		return string.Empty;
	}
	
	/// <summary>
	/// Saves the current wheel options. Contract: The data is saved with the 5 int after the truck name, divided by "," 
	/// </summary>
	public static void SaveWheels()
	{
		// The string from GetWheelOption(true) is stored encrypted. LoadWheels reads it as five
		// comma-separated ints in this order: width, height, wheel size, wheel type and tire type.
		String options = TruckMainMaster.Instance.GetWheelOption(true);
		SimplerAES aes = new SimplerAES();
		PlayerPrefs.SetString(TruckMainMaster.Instance.currentTruckName + "CurrentWheelOption", aes.Encrypt(options));
	}
	
	/// <summary>
	/// Loads the current wheel options. Contract: The data is loaded with the 5 int after the truck name, divided by "," 
	/// </summary>
	public static void LoadWheels()
	{
		CurrentWheelOption options = new CurrentWheelOption();
		
		SimplerAES aes = new SimplerAES();
		
		if(PlayerPrefs.HasKey(TruckMainMaster.Instance.currentTruckName + "CurrentWheelOption"))
		{
			var decrypted = aes.Decrypt(PlayerPrefs.GetString(TruckMainMaster.Instance.currentTruckName + "CurrentWheelOption"));
			// Each field goes through int.Parse, so a non-numeric or missing field throws before
			// SetWheelOption runs.
			string[] savedOptions = decrypted.Split(',');
			options.widthIndex = int.Parse( savedOptions[0]);
			options.heightIndex = int.Parse( savedOptions[1]);
			options.wheelSizeIndex = int.Parse( savedOptions[2]);
			options.wheelIndex = int.Parse(savedOptions[3]);
			options.tireIndex = int.Parse(savedOptions[4]);
		}
		else
		{
			// The wheel defaults come from TruckMainSlave.Instance.wheelOptions.
			options.widthIndex = TruckMainSlave.Instance.wheelOptions.widthDefault;
			options.heightIndex = TruckMainSlave.Instance.wheelOptions.heightsDefault;
			options.wheelSizeIndex = TruckMainSlave.Instance.wheelOptions.rimsDefault;
			options.wheelIndex = TruckMainSlave.Instance.wheelOptions.wheelTypesDefault;
			options.tireIndex = TruckMainSlave.Instance.wheelOptions.tireTypesDefault;
		}
		
		TruckMainMaster.Instance.SetWheelOption(options);
	}
	
	/// <summary>
	/// Saves the current powertrain. Contract: the string is saved after the truck name with a ',' between the 3 parameters. Always all three are saved.
	/// </summary>
	public static void SavePowertrain()
	{
		String options = TruckMainMaster.Instance.GetPowertrainOption (true);
		SimplerAES aes = new SimplerAES();
		PlayerPrefs.SetString(TruckMainMaster.Instance.currentTruckName + "CurrentPowertrainOption", aes.Encrypt(options));
	}
	
	/// <summary>
	/// Loads the current powertrain. Contract: Always all three data parameters exist
	/// </summary>
	public static void LoadPowertrain()
	{
		CurrentPowertrainOption options = new CurrentPowertrainOption();
		SimplerAES aes = new SimplerAES();
		
		if(PlayerPrefs.HasKey(TruckMainMaster.Instance.currentTruckName + "CurrentPowertrainOption"))
		{
			var decrypted = aes.Decrypt(PlayerPrefs.GetString(TruckMainMaster.Instance.currentTruckName + "CurrentPowertrainOption"));
			// Three ints in the order power, traction and brakes. With no save, each defaults to
			// 1.
			string[] savedOptions = decrypted.Split(',');
			options.power = int.Parse( savedOptions[0]);
			options.traction = int.Parse( savedOptions[1]);
			options.brakes = int.Parse( savedOptions[2]);
		}
		else
		{
			options.power = 1;
			options.traction = 1;
			options.brakes = 1;
		}
		
		TruckMainMaster.Instance.SetPowertrainOption(options);
	}
	
	/// <summary>
	/// Saves the 6 different suspension option values. This state is always saved with "," between the values and after the truc name.
	/// </summary>
	public static void SaveSuspensions()
	{
		String options = TruckMainMaster.Instance.GetSuspensionOption(true);
		SimplerAES aes = new SimplerAES();
		PlayerPrefs.SetString(TruckMainMaster.Instance.currentTruckName + "CurrentSuspensionOption", aes.Encrypt(options));
	}
	
	/// <summary>
	/// Loads the current suspension settings. Contract: is always saved as six values of ints after the truck name with a "," in between
	/// </summary>
	public static void LoadSuspensions()
	{
		CurrentSuspensionOption options = new CurrentSuspensionOption();
		SimplerAES aes = new SimplerAES();
		
		if(PlayerPrefs.HasKey(TruckMainMaster.Instance.currentTruckName + "CurrentSuspensionOption"))
		{
			var decrypted = aes.Decrypt(PlayerPrefs.GetString(TruckMainMaster.Instance.currentTruckName + "CurrentSuspensionOption"));
			// Six ints in the order front type, rear type, front lift, rear lift, front width and
			// rear width.
			string[] savedOptions = decrypted.Split(',');
			options.frontSuspTypeIndex = int.Parse( savedOptions[0]);
			options.rearSuspTypeIndex = int.Parse( savedOptions[1]);
			options.frontLiftIndex = int.Parse( savedOptions[2]);
			options.rearLiftIndex = int.Parse( savedOptions[3]);
			options.frontWidthIndex = int.Parse( savedOptions[4]);
			options.rearWidthIndex = int.Parse( savedOptions[5]);
		}
		else
		{
			options.frontSuspTypeIndex = 0;
			options.rearSuspTypeIndex = 0;
			// The default lifts are index 2, while type and width default to index 0.
			options.frontLiftIndex = 2;
			options.rearLiftIndex = 2;
			options.frontWidthIndex = 0;
			options.rearWidthIndex = 0;
		}
		
		TruckMainMaster.Instance.SetSuspensionOption(options);
	}
	
	/// <summary>
	/// Saves the suspension tuning data. Saved always after truck name, with "," between values.
	/// </summary>
	public static void SaveSuspensionTuning()
	{
		String options = TruckMainMaster.Instance.GetSuspensionTuning(true);
		// Unlike the other truck options, tuning is stored without SimplerAES, and
		// LoadSuspensionsTuning reads it back as plain text.
		PlayerPrefs.SetString(TruckMainMaster.Instance.currentTruckName + "CurrentSuspensionTuning", options);
	}
	
	/// <summary>
	/// Loads the suspensions tuning data values. Always saved in 4 values after the truck name, with "," between
	/// </summary>
	public static void LoadSuspensionsTuning()
	{
		CurrentSuspensionTuning options = new CurrentSuspensionTuning();
		
		if(PlayerPrefs.HasKey(TruckMainMaster.Instance.currentTruckName + "CurrentSuspensionTuning"))
		{
			var decrypted = PlayerPrefs.GetString(TruckMainMaster.Instance.currentTruckName + "CurrentSuspensionTuning");
			string[] savedOptions = decrypted.Split(',');
			// float.Parse uses the current culture. Four fields are expected, and each defaults to
			// 0.5 when nothing is saved.
			options.frontSuspSpringAmount = float.Parse( savedOptions[0]);
			options.rearSuspSpringAmount = float.Parse( savedOptions[1]);
			options.frontSuspDampAmount = float.Parse( savedOptions[2]);
			options.rearSuspDampAmount = float.Parse( savedOptions[3]);
		}
		else
		{
			options.frontSuspSpringAmount = 0.5f;
			options.rearSuspSpringAmount = 0.5f;
			options.frontSuspDampAmount = 0.5f;
			options.rearSuspDampAmount = 0.5f;
		}
		
		TruckMainMaster.Instance.SetSuspensionTuning(options);
	}
	
	/// <summary>
	/// Sets the current truck to the name given.
	/// </summary>
	public static void SetCurrentTruck(string truckName)
	{
		PlayerPrefs.SetString("CurrentTruck", truckName);
	}

	/// <summary>
	/// Gets the name of the current truck from PlayerPrefs.
	/// </summary>
	public static string GetCurrentTruck()
	{
		if(PlayerPrefs.HasKey("CurrentTruck"))
		{
			return PlayerPrefs.GetString("CurrentTruck");
		}
		// "XJay" is the truck returned when none has been set.
		return "XJay";
	}

	/// <summary>
	/// Unlocks the truck.
	/// </summary>
	public static void UnlockTruck(string truckName)
	{
		// The truck name itself is the key, with 1 meaning unlocked.
		PlayerPrefs.SetInt(truckName, 1);
	}
	
	/// <summary>
	/// Check in PlayerPrefs if truck is unlocked
	/// </summary>
	public static bool IsTruckUnlocked(string truckName)
	{
		if(PlayerPrefs.HasKey(truckName))
		{
			int isUnlocked = PlayerPrefs.GetInt(truckName);
			// A missing key or any stored value other than 1 counts as locked.
			if(isUnlocked == 1) //True
			{
				return true;
			}
		}
		return false;
	}
	#endregion
#region Multiplatform Saves
	/// <summary>
	/// Saves the settings.
	/// </summary>
	/// <param name="settings">Settings.</param>
	public static void SaveSettings(Settings settings)
	{
		// Settings.GetString writes four comma-separated fields with invariant culture, and
		// Settings.MakeSettings parses them back the same way.
		PlayerPrefs.SetString("Settings", settings.GetString());
	}
	
	/// <summary>
	/// Loads the settings.
	/// </summary>
	/// <returns>The settings.</returns>
	public static Settings LoadSettings()
	{
		Settings loadedSettings = new Settings();
		if(PlayerPrefs.HasKey("Settings"))
		{
			// MakeSettings expects all four fields. A shorter string throws instead of returning
			// the defaults.
			loadedSettings = Settings.MakeSettings(PlayerPrefs.GetString("Settings"));
		}
		return loadedSettings;
	}
	
	/// <summary>
	/// Saves the control settings.
	/// </summary>
	/// <param name="settings">Settings.</param>
	public static void SaveControlSettings(ControlSettings settings)
	{
		// Stored as five '|'-separated ints.
		PlayerPrefs.SetString("ControlSettings", settings.GetString());
	}
	
	/// <summary>
	/// Loads the control settings.
	/// </summary>
	/// <returns>The control settings.</returns>
	public static ControlSettings LoadControlSettings()
	{
		ControlSettings loadedSettings = new ControlSettings();
		if(PlayerPrefs.HasKey("ControlSettings"))
		{
			// MakeSettings also accepts the ten-field format, rewriting it in five-field form
			// through SaveControlSettings. Any other field count returns all-zero indices.
			loadedSettings = ControlSettings.MakeSettings(PlayerPrefs.GetString("ControlSettings"));
		}
		return loadedSettings;
	}
#endregion

#region Analytics
public static void SaveAnalyitics()
{
}
#endregion
}
