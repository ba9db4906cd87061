/*
 * Gives the local player a persistent ID. Setup runs from Awake, loads the ID from SaveManager,
 * and generates and saves a new one when none is stored. It then shows the ID in a label and sets
 * it as the Photon authentication user ID. Share builds an invite message containing the ID and a
 * link, and only logs it.
 */
using UnityEngine;

public class MultiplayerThisPlayerId : MonoBehaviour {
	
	public const string _solbeTroMessage = "Join me in SolbeTro by adding my Multiplayer Player ID in game: ";
	public const string _solbeTroUrl = "http://www.studio.example/games/off-road/";

	public UIButton shareButton;
	public UILabel thisPlayerIdLabel;

	public string thisPlayerIdString;

	private void Awake()
	{
		shareButton.onClick.Add(new EventDelegate(Share));
		Setup();
	}

	public void Share()
	{
		string message = string.Format("{0}{1}  {2}", _solbeTroMessage, thisPlayerIdString, _solbeTroUrl);
		Debug.Log(message);
	}

	public void Setup()
	{
		thisPlayerIdString = SaveManager.LoadMultiplayerPlayerId();

		// Generating only on a null or empty load keeps the ID stable across sessions once saved.
		if(string.IsNullOrEmpty(thisPlayerIdString))
		{
			thisPlayerIdString = GeneratePlayerId();
			SaveManager.SaveMultiplayerPlayerId(thisPlayerIdString);
		}

		thisPlayerIdLabel.text = thisPlayerIdString;
		PhotonNetwork.AuthValues = new AuthenticationValues(thisPlayerIdString);
	}

	public string GeneratePlayerId()
	{
		TextAsset textFile = Resources.Load ("dict") as TextAsset;
		string[] words = textFile.text.Split(',');
		// The "dict" resource is split on commas, and two words are picked, trimmed and
		// capitalised, followed by three digits. Random.Range(int, int) excludes its max, so
		// indices stay valid and digits run 0 to 9. Words "red" and "fox" with digits 4, 0, 7 give
		// "RedFox407".
		string adjective = words[Random.Range(0, words.Length)].Trim();
		adjective = (char.ToUpper(adjective[0]) + adjective.Substring(1));
		string noun = words[Random.Range(0, words.Length)].Trim();
		noun = (char.ToUpper(noun[0]) + noun.Substring(1));
		string randomNum1 = Random.Range(0, 10).ToString();
		string randomNum2 = Random.Range(0, 10).ToString();
		string randomNum3 = Random.Range(0, 10).ToString();

		return string.Format("{0}{1}{2}{3}{4}", adjective, noun, randomNum1, randomNum2, randomNum3);
	}



}
