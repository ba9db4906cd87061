using UnityEngine;

/// <summary>
/// Builds the current truck from its prefab and starts what needs it: this truck's unlocks, its saved
/// setup, its garage camera views and the parts browser.
/// </summary>
public class TruckSelectionGUI : MonoBehaviour
{
	static TruckSelectionGUI instance;
	public static TruckSelectionGUI Instance
	{
		get
		{
			if( instance == null )
				instance = FindObjectOfType(typeof(TruckSelectionGUI)) as TruckSelectionGUI;

			return instance;
		}
	}

	GameObject truck;

	/// <summary>
	/// The truck is built here, before the scripts that look for it start.
	/// </summary>
	void Awake()
	{
		instance = this;
		LoadTruck(false);
	}

	/// <summary>
	/// Builds the current truck the first time, then loads what is saved for it, which also undoes
	/// any preview. In multiplayer the truck takes the given PhotonView id and its look is sent to
	/// the other players.
	/// </summary>
	public void LoadTruck(bool isMultiplayer, int viewId = 0)
	{
		if( truck == null )
		{
			string truckName = SaveManager.GetCurrentTruck();
			GameObject prefab = Resources.Load<GameObject>(truckName);
			truck = Instantiate(prefab) as GameObject;
			// saved data is keyed by the truck's name, so the clone keeps the prefab's
			truck.name = truckName;
			TruckMainMaster.Instance.currentTruckName = truckName;
			TruckMainMaster.Instance.selectedTruck = prefab;
		}

		PurchaseManager.Init();
		SaveManager.LoadColors();
		SaveManager.LoadParts();
		SaveManager.LoadWheels();
		SaveManager.LoadSuspensions();
		SaveManager.LoadSuspensionsTuning();
		SaveManager.LoadPowertrain();
		MenuCameras.Instance.Load();
		PartsCategoryGUI.Instance.Init();

		if( isMultiplayer )
		{
			truck.GetComponent<PhotonView>().viewID = viewId;
			PhotonNetwork.player.SetTruckAtrributes(new MultiplayerTruckAttributes());
		}
	}
}
