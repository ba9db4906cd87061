using UnityEngine;

/// <summary>
/// Holds the current level and its objective counts, the race flags, the loading screen and the
/// player's settings. The level arrays are indexed like UpdateManager's level values.
/// </summary>
public class LevelManager : MonoBehaviour
{
	static LevelManager instance;
	public static LevelManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<LevelManager>();
			}
			return instance;
		}
	}

	public enum TypeOfLevelDisplay { HighLowWithNoFill, HighLowWithLowFill, HighHighWithLowFill, High }
	public TypeOfLevelDisplay typeOfLevelDisplay;

	public string currentLevel = "Level1";
	public int currentLevelIndex;

	public string[] levelNames = { "Level1", "Level2", "Level3", "Level4" };
	public int[] timedRacesCounts;
	public int[] challengesCounts;
	public int[] secretsCounts;
	public bool[] levelUnlocks;

	public GameObject loadingWorld;
	public RaceFlags flags;
	public Settings settings;

	void Awake()
	{
		instance = this;
		settings = SaveManager.LoadSettings();
		currentLevel = SaveManager.LoadCurrentLevel();
		currentLevelIndex = System.Array.IndexOf(levelNames, currentLevel);
	}

	public int GetTimedRacesCount(string level)
	{
		return timedRacesCounts[System.Array.IndexOf(levelNames, level)];
	}

	public int GetChallengesCount(string level)
	{
		return challengesCounts[System.Array.IndexOf(levelNames, level)];
	}

	public int GetSecretsCount(string level)
	{
		return secretsCounts[System.Array.IndexOf(levelNames, level)];
	}

	/// <summary>
	/// One True or False per level, in level order, separated by ','.
	/// </summary>
	public string GetLevelUnlocksSaveString()
	{
		return string.Join(",", System.Array.ConvertAll(levelUnlocks, unlock => unlock.ToString()));
	}
}
