/*
 * Keeps static distance, play-time and money totals for the current truck and overall, and saves
 * them through SaveManager. Each AddToTruck method also adds to the overall set, whose Add methods
 * are private. Money changes save at once. Play time and distance save only after passing a
 * threshold above a stored baseline, and can also store the truck's location. Achievement checks
 * run on distance and on earnings. Getters convert distance to miles or kilometers according to
 * the settings.
 */
using UnityEngine;
using Objectives;
using Managers;

public class StatisticsManager : MonoBehaviour {
	/* track total distance, total playtim etc and then save it to the file
	 besides overallstats we will have to track individual truck stats
		distance traveled
		time played
		money spent
		money earned*/
	
	private static Statistics overallStatistics = new Statistics();
	/// <summary>
	/// Both totals are static, so they outlive this component; SetTruckStatistics and
	/// SetOverallStatistics replace them wholesale.
	/// </summary>
	private static Statistics truckStatistics = new Statistics();

	/// <summary>
	/// Values at the last save or achievement check; the Add methods compare against these to space
	/// out saves and checks.
	/// </summary>
	private static float previousOverallDistance = 0f;
	private static float previousTruckDistance = 0f;
	private static float previousTimePlayed = 0f;

	void Awake() {
		SaveManager.LoadOverallStatistics();
		SaveManager.LoadTruckStatistics(SaveManager.GetCurrentTruck());
	}

	public static Statistics GetTruckStatistics() {
		return truckStatistics;
	}

	public static float GetTruckTimePlayed() {
		return truckStatistics.timePlayed;
	}

	public static void AddToTruckTimePlayed(float amount) {
		truckStatistics.timePlayed += amount;
		AddToOverallTimePlayed(amount);
		// Saves once play time passes the baseline by more than 60; e.g. a baseline of 100 saves
		// at 160.1, which becomes the new baseline.
		if(truckStatistics.timePlayed-60 > previousTimePlayed) {
			previousTimePlayed = truckStatistics.timePlayed;
			SaveManager.SaveStatistics(TruckMainSlave.Instance.name);
			if (!MainMenuButtons.Instance.isInMainMenu) {
				TruckMainSlave.Instance.GetComponent<SaveTruckLocation>().SaveLocation();
			}
		}
	}

	public static float GetTruckMoneySpent() {
		return truckStatistics.moneySpent;
	}

	public static void AddToTruckMoneySpent(float amount) {
		// The cast truncates toward zero, e.g. 9.99 adds 9, and the overall total truncates the
		// same amount separately.
		truckStatistics.moneySpent += (int)amount;
		AddToOverallMoneySpent(amount);
		SaveManager.SaveStatistics(TruckMainMaster.Instance.selectedTruck.name);
	}

	public static float GetTruckMoneyEarned() {
		return truckStatistics.moneyEarned;
	}

	public static void AddToTruckMoneyEarned(float amount) {
		truckStatistics.moneyEarned += (int)amount;
		AddToOverallMoneyEarned(amount);
		SaveManager.SaveStatistics(TruckMainMaster.Instance.selectedTruck.name);
	}

	public static float GetTruckDistanceTraveled() {
		float distance = truckStatistics.distanceTraveled;
		// distanceTraveled holds the raw unit; this converts it to miles or kilometers by setting,
		// and any other setting returns the raw value.
		if(LevelManager.Instance.settings.systemOfUnits == UnitsOfMeasure.SystemOfUnits.Imperial) {
			distance = UnitsOfMeasure.GetDistance (truckStatistics.distanceTraveled,UnitsOfMeasure.Distance.Miles);
		}
		else if(LevelManager.Instance.settings.systemOfUnits == UnitsOfMeasure.SystemOfUnits.Metric) {
			distance = UnitsOfMeasure.GetDistance (truckStatistics.distanceTraveled,UnitsOfMeasure.Distance.Kilometers);
		}
		return distance;
	}

	public static void AddToTruckDistanceTraveled(float amount) {
		truckStatistics.distanceTraveled += amount;
		AddToOverallDistanceTraveled(amount);
		// Compared in miles: once the total exceeds the last checkpoint by more than 0.1 mile,
		// e.g. going from 2.0 to 2.11, it checks achievements, saves, stores the location and
		// moves the checkpoint.
		if (UnitsOfMeasure.GetDistance(truckStatistics.distanceTraveled,UnitsOfMeasure.Distance.Miles)-.1f > UnitsOfMeasure.GetDistance (previousTruckDistance, UnitsOfMeasure.Distance.Miles)) {
			previousTruckDistance = truckStatistics.distanceTraveled;
			AchievementManager.Instance.CheckTruckDistance(UnitsOfMeasure.GetDistance(truckStatistics.distanceTraveled,UnitsOfMeasure.Distance.Miles));
			SaveManager.SaveStatistics(TruckMainSlave.Instance.name);
			TruckMainSlave.Instance.GetComponent<SaveTruckLocation>().SaveLocation();
		}
	}

	public static void SetTruckStatistics(Statistics stats) {
		truckStatistics = stats;
		// Resets the save baselines to the loaded distance and play time, so loading a truck does
		// not trigger an immediate save nor hold saves back until it passes the last truck's time.
		previousTruckDistance = truckStatistics.distanceTraveled;
		previousTimePlayed = truckStatistics.timePlayed;
	}

	public static Statistics GetOverallStatistics() {
		return overallStatistics;
	}

	public static float GetOverallTimePlayed() {
		return overallStatistics.timePlayed;
	}

	private static void AddToOverallTimePlayed(float amount) {
		overallStatistics.timePlayed += amount;
	}

	public static float GetOverallMoneySpent() {
		return overallStatistics.moneySpent;
	}
	
	private static void AddToOverallMoneySpent(float amount) {
		overallStatistics.moneySpent += (int)amount;
	}

	public static float GetOverallMoneyEarned() {
		return overallStatistics.moneyEarned;
	}

	private static void AddToOverallMoneyEarned(float amount) {
		overallStatistics.moneyEarned += (int)amount;
		// Achievements are checked on every earning, against the overall total.
		AchievementManager.Instance.CheckMoneyEarned(overallStatistics.moneyEarned);
	}

	public static float GetOverallDistanceTraveled() {
		float distance = overallStatistics.distanceTraveled;
		if(LevelManager.Instance.settings.systemOfUnits == UnitsOfMeasure.SystemOfUnits.Imperial) {
			distance = UnitsOfMeasure.GetDistance (overallStatistics.distanceTraveled,UnitsOfMeasure.Distance.Miles);
		}
		else if(LevelManager.Instance.settings.systemOfUnits == UnitsOfMeasure.SystemOfUnits.Metric) {
			distance = UnitsOfMeasure.GetDistance (overallStatistics.distanceTraveled,UnitsOfMeasure.Distance.Kilometers);
		}
		return distance;
	}
	
	private static void AddToOverallDistanceTraveled(float amount) {
		overallStatistics.distanceTraveled += amount;
		// Overall distance only checks achievements, on each rise of more than 1 mile; it does not
		// save.
		if (UnitsOfMeasure.GetDistance(overallStatistics.distanceTraveled,UnitsOfMeasure.Distance.Miles)-1f > UnitsOfMeasure.GetDistance (previousOverallDistance, UnitsOfMeasure.Distance.Miles)) {
			previousOverallDistance = overallStatistics.distanceTraveled;
			AchievementManager.Instance.CheckOverallDistance(UnitsOfMeasure.GetDistance(overallStatistics.distanceTraveled,UnitsOfMeasure.Distance.Miles));
		}
	}

	public static void SetOverallStatistics(Statistics stats) {
		// Unlike SetTruckStatistics, this leaves previousOverallDistance (0 at start) unchanged,
		// so the first addition after loading a total above 1 mile runs the achievement check.
		overallStatistics = stats;
	}
}

public class Statistics {
	public float distanceTraveled;
	public float timePlayed;
	public int moneySpent;
	public int moneyEarned;

	public Statistics() {

	}

	/// <summary>
	/// Money arguments are truncated, e.g. 12.7 is stored as 12.
	/// </summary>
	public Statistics(float distanceTraveled, float timePlayed, float moneySpent, float moneyEarned) {
		this.distanceTraveled = distanceTraveled;
		this.timePlayed = timePlayed;
		this.moneySpent = (int)moneySpent;
		this.moneyEarned = (int)moneyEarned;
	}

	public string GetString() {
		// Uses the invariant culture, so the float fields add no decimal commas to this
		// comma-separated string on any locale.
		string s = string.Format (System.Globalization.CultureInfo.InvariantCulture, "{0},{1},{2},{3}",distanceTraveled,timePlayed,moneySpent,moneyEarned);
		return s;
	}

}
