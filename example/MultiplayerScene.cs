// The multiplayer part of the main scene: the matchmaker and the multiplayer panel (player id, on/off
// toggle, friend rooms to add, the room list with its rows, and the host/join/leave dialogs), and
// the prefabs the multiplayer code loads by name: "MultiplayerInstantiator" and the remote players'
// truck "YotaProxy". Names of tappable objects are what tests look up.
using System.Collections.Generic;
using UnityEngine;
using static SceneParts;

/// <summary>
/// Registers two prefab factories with EngineLoop by name and builds the multiplayer objects of
/// MainScene. RegisterPrefabs is called once at start-up, from Scenes.Register. Build runs later,
/// when MainScene is built. Build creates the matchmaker, then builds the multiplayer panel
/// inactive. It wires every inspector field of MultiplayerMain's child components to freshly made
/// labels, buttons, sprites and dialogs, and only then activates the panel. The room-row prefab is
/// registered inside Build itself, and the object it returns is kept as the room list's row
/// template. Every GameObject comes from SceneParts.Child, directly or through the Dialog and Field
/// helpers.
/// </summary>
public static class MultiplayerScene
{
	public static void RegisterPrefabs()
	{
		// The factory builds a new object on every load, so each instance gets its own PhotonView
		// next to its MultiplayerInstantiator.
		EngineLoop.RegisterPrefab("MultiplayerInstantiator", () =>
		{
			GameObject go = new GameObject();
			go.AddComponent<PhotonView>();
			go.AddComponent<MultiplayerInstantiator>();
			return go;
		});
		// Passed as a method group, so every load of "YotaProxy" builds a separate truck.
		EngineLoop.RegisterPrefab("YotaProxy", BuildProxy);
	}

	/// <summary>
	/// A remote player's truck: parts P01..P03 (P01 shown), one material for body, parts and wheels,
	/// wheel options of three sizes, one front and two rear suspension types; no wheels.
	/// </summary>
	static GameObject BuildProxy()
	{
		GameObject truck = new GameObject();
		truck.AddComponent<PhotonView>();
		GameObject look = Child(truck, "Material");
		look.AddComponent<MeshRenderer>().sharedMaterial = new ProceduralMaterial();
		GameObject bodyParts = Child(truck, "BodyParts");
		bodyParts.AddComponent<CombineMeshes>();
		// One Material instance is shared by the renderers of all three parts.
		Material partsLook = new Material { name = "ProxyParts" };
		foreach (string name in new[] { "P01_Body", "P02_Bumper", "P03_Hood" })
		{
			GameObject part = Child(bodyParts, name);
			// Each part gets a one-triangle mesh (vertices 0, 1, 2) named after the part.
			part.AddComponent<MeshFilter>().sharedMesh = new Mesh { name = name, vertices = new[] { Vector3.zero, Vector3.up, Vector3.right }, triangles = new[] { 0, 1, 2 } };
			part.AddComponent<MeshRenderer>().sharedMaterial = partsLook;
			// Only "P01_Body" stays active; the bumper and hood children start inactive.
			part.SetActive(name == "P01_Body");
		}
		TruckMainProxy proxy = truck.AddComponent<TruckMainProxy>();
		proxy.bodyMatObject = proxy.partsMatObject = proxy.wheelMatObject = look;
		proxy.bodyParts = bodyParts;
		// Each list holds three values, for example widths 10, 12 and 14.
		proxy.wheelOptions = new WheelOptions { widths = new List<float> { 10f, 12f, 14f }, heights = new List<float> { 31f, 33f, 35f }, rims = new List<float> { 15f, 16f, 17f } };
		// Each Suspension call adds two children to the truck: the suspension object and its
		// "<name>Model" sibling.
		proxy.frontSuspensions.Add(Suspension(truck, "FrontSolid"));
		proxy.rearSuspensions.Add(Suspension(truck, "RearSolid"));
		proxy.rearSuspensions.Add(Suspension(truck, "RearLongTravel"));
		return truck;
	}

	/// <summary>A solid axle (one joint) with widths 0/1/2 and lifts 0/2/4 inches.</summary>
	static SuspensionModel Suspension(GameObject truck, string name)
	{
		SuspensionModel suspension = Child(truck, name).AddComponent<SuspensionModel>();
		suspension.suspensionOptions.widths = new List<float> { 0f, 1f, 2f };
		suspension.suspensionOptions.lifts = new List<float> { 0f, 2f, 4f };
		// The model is parented to the truck rather than to the suspension object, for example
		// "RearSolidModel".
		suspension.model = Child(truck, name + "Model");
		// The ConfigurableJoint sits on an "Axle" child of the suspension object, and it is the
		// joint list's only entry.
		suspension.suspensionJoints.Add(new SuspensionModel.SuspensionJoint { configurableJoint = Child(suspension.gameObject, "Axle").AddComponent<ConfigurableJoint>() });
		return suspension;
	}

	public static void Build()
	{
		// The matchmaker's object is active at once, so AddComponent runs its Awake here, before
		// any panel component wakes.
		new GameObject("MultiplayerMatchmaker").AddComponent<MultiplayerMatchmaker>();

		// built inactive and switched on at the end, so every part is wired before the Awakes run
		GameObject panel = new GameObject("Multiplayer");
		panel.SetActive(false);
		MultiplayerMain main = panel.AddComponent<MultiplayerMain>();

		main.thisPlayerId = Child(panel, "ThisPlayerId").AddComponent<MultiplayerThisPlayerId>();
		main.thisPlayerId.shareButton = Button(main.thisPlayerId.gameObject, "Share");
		main.thisPlayerId.thisPlayerIdLabel = Label(main.thisPlayerId.gameObject, "PlayerIdLabel");

		main.onOff = Child(panel, "OnOff").AddComponent<MultiplayerOnOff>();
		main.onOff.onOffButton = Button(main.onOff.gameObject, "OnOffButton");
		main.onOff.on = Sprite(main.onOff.gameObject, "On");
		main.onOff.off = Sprite(main.onOff.gameObject, "Off");
		main.onOff.multiplayerIndicator = Sprite(main.onOff.gameObject, "Indicator");

		main.addRoom = Child(panel, "AddRoom").AddComponent<MultiplayerAddRoom>();
		main.addRoom.nicknameEntry = Field(main.addRoom.gameObject, "NicknameEntry", "Nickname");
		main.addRoom.roomNameEntry = Field(main.addRoom.gameObject, "RoomNameEntry", "Player ID");
		// The flashers are UISprites on the input fields' own GameObjects, not on separate
		// children.
		main.addRoom.nicknameFlasher = main.addRoom.nicknameEntry.gameObject.AddComponent<UISprite>();
		main.addRoom.roomNameFlasher = main.addRoom.roomNameEntry.gameObject.AddComponent<UISprite>();
		main.addRoom.defaultColor = Color.white;
		main.addRoom.addRoomButton = Button(main.addRoom.gameObject, "AddRoomButton");

		MultiplayerRoomList roomList = main.roomList = Child(panel, "RoomList").AddComponent<MultiplayerRoomList>();
		roomList.grid = Child(roomList.gameObject, "Grid").AddComponent<UIGrid>();
		// Rows of the grid are placed 60 units apart.
		roomList.grid.cellHeight = 60f;
		roomList.selectedRoomEntryHighlighter = Child(roomList.gameObject, "Highlighter").transform;
		roomList.noRoomsMessage = Label(roomList.gameObject, "NoRooms");
		roomList.multiplayerOffMessage = Label(roomList.gameObject, "MultiplayerOff");
		roomList.noConnectionMessage = Label(roomList.gameObject, "NoConnection");
		// The object that RegisterPrefab returns becomes the template the room list copies for
		// each row.
		roomList.roomEntryPrefab = EngineLoop.RegisterPrefab("MultiplayerRoomEntry", BuildRoomEntry);

		MultiplayerJoinRoom joinRoom = main.joinRoom = Child(panel, "JoinRoom").AddComponent<MultiplayerJoinRoom>();
		GameObject join = joinRoom.gameObject;
		joinRoom.hostButton = Button(join, "Host");
		// Every label and button created under a dialog is hidden along with it until the dialog
		// is switched on.
		joinRoom.noSelectedRoomDialog = Dialog(join, "NoSelectedRoomDialog");
		joinRoom.selectRoomMessage = Label(joinRoom.noSelectedRoomDialog, "SelectRoom");
		joinRoom.selectedRoomFull = Label(joinRoom.noSelectedRoomDialog, "SelectedRoomFull");
		joinRoom.selectedRoomOffline = Label(joinRoom.noSelectedRoomDialog, "SelectedRoomOffline");
		joinRoom.selectedRoomDialog = Dialog(join, "SelectedRoomDialog");
		joinRoom.selectedRoomNickname = Label(joinRoom.selectedRoomDialog, "Nickname");
		joinRoom.joinRoom = Button(joinRoom.selectedRoomDialog, "Join");
		joinRoom.removeRoom = Button(joinRoom.selectedRoomDialog, "Remove");
		joinRoom.removeRoomDialog = Dialog(join, "RemoveRoomDialog");
		joinRoom.removeRoomNickname = Label(joinRoom.removeRoomDialog, "Nickname");
		joinRoom.removeRoomYes = Button(joinRoom.removeRoomDialog, "RemoveYes");
		joinRoom.removeRoomNo = Button(joinRoom.removeRoomDialog, "RemoveNo");
		joinRoom.connectedRoomDialog = Dialog(join, "ConnectedRoomDialog");
		joinRoom.connectedRoomNickname = Label(joinRoom.connectedRoomDialog, "Nickname");
		joinRoom.leaveRoom = Button(joinRoom.connectedRoomDialog, "Leave");
		joinRoom.leaveRoomDialog = Dialog(join, "LeaveRoomDialog");
		joinRoom.leaveRoomNickname = Label(joinRoom.leaveRoomDialog, "Nickname");
		joinRoom.leaveRoomYes = Button(joinRoom.leaveRoomDialog, "LeaveYes");
		joinRoom.leaveRoomNo = Button(joinRoom.leaveRoomDialog, "LeaveNo");

		// Activating the panel runs the Awake of every component below it, with every field
		// already set.
		panel.SetActive(true);
	}

	/// <summary>One row of the room list: tapping it selects the room.</summary>
	static GameObject BuildRoomEntry()
	{
		GameObject row = new GameObject();
		MultiplayerRoomEntryObject entry = row.AddComponent<MultiplayerRoomEntryObject>();
		// The UIButton sits on the row's root, so the whole row is the tap target.
		entry.button = row.AddComponent<UIButton>();
		entry.nickname = Label(row, "Nickname");
		entry.roomName = Label(row, "RoomName");
		entry.playersInRoom = Label(row, "PlayersInRoom");
		entry.connectionStatus = Label(row, "ConnectionStatus");
		entry.onlineStatusColor = Color.green;
		entry.offlineStatusColor = Color.red;
		entry.onlineTextColor = Color.white;
		entry.offlineTextColor = Color.grey;
		return row;
	}

	/// <summary>
	/// Returns the child already inactive, so anything added beneath it starts hidden.
	/// </summary>
	static GameObject Dialog(GameObject parent, string name)
	{
		GameObject dialog = Child(parent, name);
		dialog.SetActive(false);
		return dialog;
	}

	/// <summary>
	/// defaultText is the placeholder shown while the field is empty, for example "Nickname" or
	/// "Player ID".
	/// </summary>
	static UIInput Field(GameObject parent, string name, string defaultText)
	{
		UIInput input = Child(parent, name).AddComponent<UIInput>();
		input.defaultText = defaultText;
		return input;
	}
}
