using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using ExitGames.Client.Photon;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class MultiplayerTests
	{
		readonly List<string> errors = new List<string>();

		void Listen()
		{
			Application.RegisterLogCallback((text, stack, type) => { if (type == LogType.Exception || type == LogType.Error) errors.Add(text + "\n" + stack); });
		}

		/// <summary>The multiplayer panel alone (no truck), started by the frame loop.</summary>
		MultiplayerMain Panel()
		{
			Listen();
			MultiplayerScene.RegisterPrefabs();
			MultiplayerScene.Build();
			EngineLoop.Run(0.1f);
			return MultiplayerMain.Instance;
		}

		/// <summary>The whole main scene as the start loads it (garage truck included).</summary>
		MultiplayerMain MainScene()
		{
			Listen();
			World.MainScene();
			EngineLoop.Step();
			return MultiplayerMain.Instance;
		}

		static void Tap(Component widget)
		{
			UICamera.Notify(widget.gameObject, "OnClick", null);
			EngineLoop.Run(0.1f);
		}

		static void TurnOn(MultiplayerMain main)
		{
			Tap(main.onOff.onOffButton);
			Assert.True(PhotonNetwork.connectedAndReady);
		}

		static void AddRoom(MultiplayerMain main, string nickname, string roomName)
		{
			main.addRoom.nicknameEntry.value = nickname;
			main.addRoom.roomNameEntry.value = roomName;
			Tap(main.addRoom.addRoomButton);
		}

		/// <summary>Another player joins our room and spawns their instantiator, which becomes their proxy here.</summary>
		static PhotonPlayer RemotePlayerWithTruck(string name)
		{
			PhotonPlayer remote = PhotonNetwork.RemoteJoinsRoom(name);
			PhotonNetwork.RemoteInstantiates(remote, "MultiplayerInstantiator", Vector3.zero, Quaternion.identity);
			EngineLoop.Run(0.1f);
			return remote;
		}

		static List<MultiplayerRoomEntryObject> Rows(MultiplayerMain main)
		{
			return main.roomList.grid.GetComponentsInChildren<MultiplayerRoomEntryObject>().ToList();
		}

		static bool Shown(Component widget) { return widget.gameObject.activeInHierarchy; }
		static bool Shown(GameObject dialog) { return dialog.activeInHierarchy; }

		// J23: the id is two words of Resources "dict" and three digits, saved and reused; the toggle
		// connects and shows the room list, and disconnects and shows the off message.
		[Fact]
		public void PlayerIdIsMadeSavedAndReusedAndToggleTurnsMultiplayerOnAndOff()
		{
			World.Fresh();
			MultiplayerMain main = Panel();
			string id = main.thisPlayerId.thisPlayerIdLabel.text;
			Assert.Matches("^[A-Z][a-z]+[A-Z][a-z]+[0-9]{3}$", id);
			Assert.Equal(id, PlayerPrefs.GetString("MultiplayerPlayerId"));
			Assert.Equal(id, PhotonNetwork.AuthValues.UserId);
			Assert.True(Shown(main.roomList.multiplayerOffMessage));
			Assert.False(Shown(main.roomList.grid));

			TurnOn(main);
			Assert.True(Shown(main.roomList.grid) && Shown(main.onOff.on) && Shown(main.joinRoom.hostButton));
			Assert.False(Shown(main.roomList.multiplayerOffMessage));

			Tap(main.onOff.onOffButton);
			Assert.Equal(PeerState.Disconnected, PhotonNetwork.connectionStateDetailed);
			Assert.True(Shown(main.roomList.multiplayerOffMessage) && Shown(main.onOff.off));
			Assert.False(Shown(main.roomList.grid) || Shown(main.joinRoom.hostButton));

			EngineLoop.Reset();
			Assert.Equal(id, Panel().thisPlayerId.thisPlayerIdLabel.text);
			Assert.Empty(errors);
		}

		// J24: add a friend's room (saved), select it, remove it (asks first), and the list loads back.
		[Fact]
		public void FriendRoomsAreAddedSelectedRemovedAndLoadedBack()
		{
			World.Fresh();
			MultiplayerMain main = Panel();
			TurnOn(main);
			Assert.True(Shown(main.roomList.noRoomsMessage));
			AddRoom(main, "Bob", "RidgeOtter123");
			AddRoom(main, "Ann", "CreekFox456");
			Assert.Equal(new[] { "Bob", "Ann" }, Rows(main).Select(r => r.nickname.text));
			Assert.Contains("RidgeOtter123", PlayerPrefs.GetString("MultiplayerRoomEntries"));
			Assert.True(Shown(main.joinRoom.selectRoomMessage));
			Assert.False(Shown(main.roomList.noRoomsMessage));

			Tap(Rows(main)[0].button);
			Assert.True(Shown(main.joinRoom.selectedRoomDialog) && Shown(main.joinRoom.joinRoom));
			Assert.Equal("Bob", main.joinRoom.selectedRoomNickname.text);

			Tap(main.joinRoom.removeRoom);
			Assert.True(Shown(main.joinRoom.removeRoomDialog));
			Assert.Equal("Bob?", main.joinRoom.removeRoomNickname.text);
			Tap(main.joinRoom.removeRoomYes);
			Assert.Equal(new[] { "Ann" }, Rows(main).Select(r => r.nickname.text));
			Assert.False(Shown(main.joinRoom.removeRoomDialog) || Shown(main.joinRoom.joinRoom));
			Assert.DoesNotContain("RidgeOtter123", PlayerPrefs.GetString("MultiplayerRoomEntries"));

			EngineLoop.Reset();
			main = Panel();
			Assert.Empty(Rows(main));
			TurnOn(main);
			MultiplayerRoomEntryObject row = Assert.Single(Rows(main));
			Assert.Equal("CreekFox456", row.roomName.text);
			Assert.Empty(errors);
		}

		// J25: hosting joins the room named after the player id and spawns the local truck with the
		// view id; a remote player's instantiator becomes a proxy whose look follows their properties.
		[Fact]
		public void HostSpawnsTruckAndRemotePlayerGetsProxyWithTheirLook()
		{
			World.Fresh();
			MultiplayerMain main = MainScene();
			TurnOn(main);
			Tap(main.joinRoom.hostButton);
			Assert.Equal(PeerState.Joined, PhotonNetwork.connectionStateDetailed);
			PhotonView truck = TruckMainMaster.Instance.GetComponent<PhotonView>();
			Assert.Equal(1001, truck.viewID);
			Assert.True(truck.isMine);
			Assert.IsType<byte[]>(PhotonNetwork.player.customProperties["tab"]);
			Assert.Null(Object.FindObjectOfType<MultiplayerInstantiator>());

			PhotonPlayer friend = RemotePlayerWithTruck("Friend");
			TruckMainProxy proxy = Object.FindObjectsOfType<TruckMainProxy>().Single(p => !(p is TruckMainMaster));
			Assert.Equal(friend.ID * 1000 + 1, proxy.GetComponent<PhotonView>().viewID);

			byte[] look = new byte[33];
			look[6] = 1;
			look[12] = 255;
			friend.SetCustomProperties(new Hashtable { { "tab", look }, { "tas", new short[] { 0, 2, 3 } } });
			EngineLoop.Run(0.1f);
			Assert.Equal(new Color(1f, 0f, 0f), proxy.bodyMat.GetProceduralColor("Color_1"));
			Assert.True(proxy.rearSuspensions[1].model.activeSelf);
			Assert.False(proxy.rearSuspensions[0].model.activeSelf);
			Assert.Equal(new[] { "P02_Bumper", "P03_Hood" }, proxy.bodyParts.GetComponent<CombineMeshes>().allBodyParts.Select(p => p.go.name));

			PhotonNetwork.RemoteLeavesRoom(friend);
			EngineLoop.Step();
			Assert.Same(TruckMainMaster.Instance, Assert.Single(Object.FindObjectsOfType<TruckMainProxy>()));
			Assert.Empty(errors);
		}

		// Joining a friend's room shows the connected dialog and spawns the truck; Leave asks, and
		// yes leaves the room and shows the join controls again. A proxy left from that room (its
		// player is in no room of ours) doesn't stop a later remote player's look or their leaving.
		[Fact]
		public void JoinFriendRoomThenLeaveAsksAndLeaves()
		{
			World.Fresh();
			MultiplayerMain main = MainScene();
			TurnOn(main);
			PhotonNetwork.RemoteCreatesRoom("RidgeOtter123", "Bob");
			AddRoom(main, "Bob", "RidgeOtter123");
			Tap(Rows(main)[0].button);
			Tap(main.joinRoom.joinRoom);
			Assert.Equal(PeerState.Joined, PhotonNetwork.connectionStateDetailed);
			Assert.True(Shown(main.joinRoom.connectedRoomDialog));
			Assert.Equal("Bob", main.joinRoom.connectedRoomNickname.text);
			Assert.Equal(2001, TruckMainMaster.Instance.GetComponent<PhotonView>().viewID);
			RemotePlayerWithTruck("Carol");

			Tap(main.joinRoom.leaveRoom);
			Assert.True(Shown(main.joinRoom.leaveRoomDialog));
			Assert.Equal(PeerState.Joined, PhotonNetwork.connectionStateDetailed);
			Tap(main.joinRoom.leaveRoomYes);
			Assert.Equal(PeerState.JoinedLobby, PhotonNetwork.connectionStateDetailed);
			Assert.False(Shown(main.joinRoom.connectedRoomDialog) || Shown(main.joinRoom.leaveRoomDialog));
			Assert.True(Shown(main.joinRoom.joinRoom));

			Tap(main.joinRoom.hostButton);
			PhotonPlayer friend = RemotePlayerWithTruck("Friend");
			friend.SetCustomProperties(new Hashtable { { "tab", new byte[33] }, { "tas", new short[] { 0, 2, 3 } } });
			EngineLoop.Run(0.1f);
			TruckMainProxy proxy = Object.FindObjectsOfType<TruckMainProxy>().Single(p => p.GetComponent<PhotonView>().viewID == friend.ID * 1000 + 1);
			Assert.Equal(new[] { "P02_Bumper", "P03_Hood" }, proxy.bodyParts.GetComponent<CombineMeshes>().allBodyParts.Select(p => p.go.name));
			PhotonNetwork.RemoteLeavesRoom(friend);
			EngineLoop.Step();
			Assert.True(proxy == null);
			Assert.Empty(errors);
		}

		// A room that does not exist is not joined: no truck gets a view id.
		[Fact]
		public void JoiningMissingRoomFails()
		{
			World.Fresh();
			MultiplayerMain main = MainScene();
			TurnOn(main);
			AddRoom(main, "Gone", "NoSuchRoom000");
			Tap(Rows(main)[0].button);
			Tap(main.joinRoom.joinRoom);
			Assert.Equal(PeerState.JoinedLobby, PhotonNetwork.connectionStateDetailed);
			Assert.Equal(0, TruckMainMaster.Instance.GetComponent<PhotonView>().viewID);
			Assert.Empty(errors);
		}

		// An empty field (still its default text) flashes and adds nothing.
		[Fact]
		public void AddRoomWithEmptyFieldFlashesAndAddsNothing()
		{
			World.Fresh();
			MultiplayerMain main = Panel();
			TurnOn(main);
			AddRoom(main, "Bob", "");
			Assert.Empty(Rows(main));
			Assert.False(PlayerPrefs.HasKey("MultiplayerRoomEntries"));
			Assert.NotEqual(Color.white, main.addRoom.roomNameFlasher.color);
			Assert.Equal(Color.white, main.addRoom.nicknameFlasher.color);
			EngineLoop.Run(2.1f);
			Assert.Equal(Color.white, main.addRoom.roomNameFlasher.color);
		}

		// Slip 1: a room that is not connected shows the offline message, not the full one.
		[Fact]
		public void SelectedRoomNotConnectedShowsOfflineMessage()
		{
			World.Fresh();
			MultiplayerMain main = Panel();
			TurnOn(main);
			AddRoom(main, "Bob", "RidgeOtter123");
			main.roomList.SelectedRoomNotConnected();
			Assert.True(Shown(main.joinRoom.selectedRoomOffline));
			Assert.False(Shown(main.joinRoom.selectedRoomFull) || Shown(main.joinRoom.selectRoomMessage));
		}

		// Slip 21: every word of the list, the last one too, and every digit 0-9 can be picked.
		[Fact]
		public void PlayerIdCanUseTheLastWordAndTheDigitNine()
		{
			World.Fresh();
			MultiplayerMain main = Panel();
			string[] words = ((TextAsset)Resources.Load("dict")).text.Split(',');
			string last = words[words.Length - 1].Trim();
			last = char.ToUpper(last[0]) + last.Substring(1);
			List<string> ids = Enumerable.Range(0, 2000).Select(i => main.thisPlayerId.GeneratePlayerId()).ToList();
			Assert.Contains(ids, id => id.StartsWith(last) && Regex.IsMatch(id, "^" + last + "[A-Z]"));
			Assert.Contains(ids, id => id.EndsWith("9"));
		}
	}
}
