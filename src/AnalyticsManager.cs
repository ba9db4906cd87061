using UnityEngine;

/// <summary>
/// Reports game events. No analytics service is reached from here, so each report is written to the
/// log. Also times the current gate objective in game time.
/// </summary>
public class AnalyticsManager : MonoBehaviour {
	private static AnalyticsManager instance;

	private float objectiveStartTime;

	public static AnalyticsManager Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType<AnalyticsManager>();
			}
			return instance;
		}
	}

	/// <summary>
	/// Game time since StartObjectiveTimer; a paused game (time scale 0) does not add to it.
	/// </summary>
	public float objectiveTimer {
		get {
			return Time.time - objectiveStartTime;
		}
	}

	void Awake () {
		instance = this;
	}

	public void StartObjectiveTimer () {
		objectiveStartTime = Time.time;
	}

	public void ReportObjectiveFinished (bool didFinish) {
		Report("ObjectiveFinished", "finished=" + didFinish + " time=" + objectiveTimer.ToString("0.00"));
	}

	public void ReportCollectableCollected (int singularID) {
		Report("CollectableCollected", "id=" + singularID);
	}

	public void ReportSecretCollected (int singularID) {
		Report("SecretCollected", "id=" + singularID);
	}

	public void ReportPollClicked (string truckName, int pollNumber) {
		Report("PollClicked", "poll=" + pollNumber + " truck=" + truckName);
	}

	public void ReportNewsClicked (string url) {
		Report("NewsClicked", "url=" + url);
	}

	public void ReportSponsorClicked (string buttonName) {
		Report("SponsorClicked", "button=" + buttonName);
	}

	void Report (string eventName, string values) {
		Debug.Log("Analytics: " + eventName + " " + values);
	}
}
