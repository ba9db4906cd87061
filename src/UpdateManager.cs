/*
 * Holds values set in the inspector, such as news, level costs, objective rewards, ad money and
 * powertrain pricing. At Start it copies them into a RealtimePatch, then fetches JSON from
 * mainUpdateURL, and a reply that deserializes replaces the whole patch. Level getters read the
 * patch's arrays where they reach the requested index and fall back to the inspector arrays
 * otherwise. The object persists across scene loads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;
using System.Text;
using Newtonsoft.Json;

public class UpdateManager : MonoBehaviour {
    private delegate void GetTextCallback(string text);

	private static UpdateManager instance;
	/// <summary>
	/// Found in the scene on first use if Start has not set it yet.
	/// </summary>
	public static UpdateManager Instance {
		get {
			if(instance == null) {
				instance = FindObjectOfType<UpdateManager>();
			}
			return instance;
		}
	}
	public string mainUpdateURL;
	[Space (2)]
	private bool success;
	public bool save;

	public string[] newsString;
	public string[] newsUrl;
	public LevelObjectiveValues[] levelValue;
	public int adMoney;
	public int sponsorClickMoney;
	public int[] levelCost;
	public PowertrainUpgradePricing powertrainPricing;
	public bool isStoreLiveValue;

	public AnimationCurve powertrainPricingCurve;

	public RealtimePatch rlPatch;

	public int GetLevelCost(int levelIndex) {
		// The index must be below the patch array's length; e.g. a patch with 3 costs serves
		// indices 0–2, and index 5 reads the inspector's levelCost[5].
		if(Instance.rlPatch.levelCosts.Length-1 >= levelIndex) {
			return Instance.rlPatch.levelCosts[levelIndex];
		}
		else {
			return Instance.levelCost[levelIndex];
		}
	}

	public int GetSecretMoneyValue(int levelIndex) {
		if(Instance.rlPatch.levelValues.Length-1 >= levelIndex) {
			return Instance.rlPatch.levelValues[levelIndex].secretMoneyValue;
		}
		else {
			return Instance.levelValue[levelIndex].secretMoneyValue;
		}
	}

	public int GetCollectableMoneyValue(int levelIndex) {
		if(Instance.rlPatch.levelValues.Length-1 >= levelIndex) {
			return Instance.rlPatch.levelValues[levelIndex].collectableMoneyValue;
		}
		else {
			return Instance.levelValue[levelIndex].collectableMoneyValue;
		}
	}

	/// <summary>
	/// groupId is 1-based: the patch serves it when its array has at least groupId entries, e.g. 2
	/// entries serve groups 1 and 2, while group 3 falls back to the inspector values.
	/// </summary>
	public int GetChallengeMoneyValue(int levelIndex, int groupId) {
		if(Instance.rlPatch.levelValues.Length-1 >= levelIndex) {
			if(Instance.rlPatch.levelValues[levelIndex].challengeMoneyValues.Length >= groupId) {
				return Instance.rlPatch.levelValues[levelIndex].challengeMoneyValues[groupId-1];
			}
			else {
				return Instance.levelValue[levelIndex].challengeMoneyValues[groupId-1];
			}
		}
		else {
			return Instance.levelValue[levelIndex].challengeMoneyValues[groupId-1];
		}
	}

	public float GetTimedParTimes(int levelIndex, int groupId) {
		if(Instance.rlPatch.levelValues.Length-1 >= levelIndex) {
			if(Instance.rlPatch.levelValues[levelIndex].parTimes.Length >= groupId) {
				return Instance.rlPatch.levelValues[levelIndex].parTimes[groupId-1];
			}
			else {
				return Instance.levelValue[levelIndex].parTimes[groupId-1];
			}
		}
		else {
			return Instance.levelValue[levelIndex].parTimes[groupId-1];
		}
	}

	public int GetTimedMoneyValue(int levelIndex, int groupId) {
		if(Instance.rlPatch.levelValues.Length-1 >= levelIndex) {
			if(Instance.rlPatch.levelValues[levelIndex].timedMoneyValues.Length >= groupId) {
				return Instance.rlPatch.levelValues[levelIndex].timedMoneyValues[groupId-1];
			}
			else {
				return Instance.levelValue[levelIndex].timedMoneyValues[groupId-1];
			}
		}
		else {
			return Instance.levelValue[levelIndex].timedMoneyValues[groupId-1];
		}
	}

	/// <summary>
	/// This and GetIsStoreLive read the patch alone with no inspector fallback, so after a parse a
	/// missing field reads as 0 or false.
	/// </summary>
	public int GetAdValue() {
		return Instance.rlPatch.adValues;
	}

	public bool GetIsStoreLive() {
		return Instance.rlPatch.isStoreLive;
	}

    void Start() {
		instance = this;
		DontDestroyOnLoad(this.gameObject);


		// Needs at least four entries in newsString and newsUrl. The level arrays are shared by
		// reference, so until a parse replaces the patch both lookup paths read the same arrays.
		rlPatch = new RealtimePatch() {
			newsContent = new string[] {newsString[0],newsString[1],newsString[2],newsString[3]},
			newsUrls = new string[] {newsUrl[0],newsUrl[1],newsUrl[2],newsUrl[3]},
			levelValues = levelValue,
			adValues = adMoney,
			sponserClickValues = sponsorClickMoney,
			levelCosts = levelCost,
			powertrainPricings = powertrainPricing,
			isStoreLive = isStoreLiveValue
		};

		StartCoroutine(RetrieveText(mainUpdateURL, string.Empty, new GetTextCallback(ParseJson)));
    }

    private IEnumerator RetrieveText(string url, string defaultText, GetTextCallback callback) {
        string returnedText = string.Empty;
        WWW www = new WWW(url);
        // Polls once per frame until the request completes.
        while (!www.isDone) {
            yield return 0;
        }

		int start = 0;
        if (!string.IsNullOrEmpty(www.error)) {
            Debug.Log(string.Format("Failed to fetch: {0}", www.error));
            returnedText = defaultText;
        }
        else {
			Debug.Log("Success " + www.text);
			success = true;
			// Anything before the first '{' is dropped; with no '{' at all the text stays empty.
			start = www.text.IndexOf('{');
			if (start >= 0) {
            	returnedText = www.text.Substring(start).Trim();
			}
		}
		www.Dispose();

        // On a failed fetch or a reply without JSON, ParseJson runs with empty text and only
        // recomputes prices.
        callback(returnedText);
    }

	private void ParseJson(string text) {
		string toRead = text;
		Debug.Log(toRead);

		if(!string.IsNullOrEmpty(toRead)) {
			try {
				// A successful parse replaces the whole patch: missing level values leave an empty
				// array, so the getters fall back to the inspector's; other missing fields become
				// null or zero rather than keeping inspector values.
				rlPatch = JsonConvert.DeserializeObject<RealtimePatch>(toRead);
				Debug.Log("Set realtimepatch: " + rlPatch.levelCosts.Length + " level costs");

			} catch (Exception ex) {
				Debug.Log("Could't deserialize update JSON");
				Debug.LogException(ex, this);
				
			}
		}
		// Runs whether the JSON parsed, failed or was empty, so prices are recomputed from the
		// current patch every time.
		MoneyManager.CalculatePowertrainUpgradeCosts();
	}

	private void SaveFile(string text) {
		Debug.Log (text);
		UTF8Encoding encoding = new UTF8Encoding(true);
		// File.Create replaces any existing file, and BinaryWriter.Write(string) puts a length
		// prefix before the UTF-8 bytes, so the file is not plain text.
		using (BinaryWriter writer = new BinaryWriter(File.Create("Update.txt"), encoding)) {
			writer.Write(text);
			writer.Close();
		}
	            Debug.Log(text);

				Debug.Log(text);
	}
}

[Serializable]
public class LevelObjectiveValues {
	public string name;
	public float[] parTimes;
	public int[] timedMoneyValues;
	public int[] challengeMoneyValues;
	public int secretMoneyValue;
	public int collectableMoneyValue;
}

[Serializable]
public class PowertrainUpgradePricing {
	public int steps;
	public float startingMoney;
	public float multiplier;
	public float addition;
}

/// <summary>
/// Json.NET fills these members by name from the update JSON, matching case-insensitively by
/// default, so renaming one changes which key it reads.
/// </summary>
[Serializable]
public class RealtimePatch {
	public string[] newsContent { get; set; }
	public string[] newsUrls { get; set; }
	public int adValues { get; set; }
	public int sponserClickValues { get; set; }
	public int[] levelCosts { get; set; }
	public PowertrainUpgradePricing powertrainPricings { get; set; }
	public LevelObjectiveValues[] levelValues = new LevelObjectiveValues[0];
	public bool isStoreLive;
}
