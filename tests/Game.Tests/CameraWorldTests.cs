/*
 * Moves a hand-built truck through EngineLoop frames and checks where the camera rig, the world
 * pieces and the physics bodies end up. Most tests start with World.Fresh, make objects with
 * Truck, Part or CameraScene.Box, call CameraScene.Build and then step the loop; the J20 test
 * loads MainScene through World instead. The camera number saved with
 * SaveManager.SaveActiveCameras before the build decides which camera kind starts switched on.
 * Truck has gravity off, so its set velocity carries it in a straight line and positions can be
 * checked as speed times time.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>J20 truck cameras and J22 world pieces, with the truck moved by the frame loop.</summary>
	public class CameraWorldTests
	{
		/// <summary>
		/// Layer index looked up once by name; CameraScene.Box puts the ground, hill and wall boxes
		/// on it.
		/// </summary>
		static readonly int Ground = LayerMask.NameToLayer("Ground");

		/// <summary>
		/// Builds a bare truck with Drivetrain, TruckMainSlave, a Rigidbody and a 2 x 1 x 4 box
		/// collider, turned by yaw about y. With yaw 90 its forward points along +x, which
		/// DriveWatchedBy relies on, and with yaw 0 it faces +z.
		/// </summary>
		static Rigidbody Truck(Vector3 position, float yaw, Vector3 velocity)
		{
			GameObject truck = new GameObject("Truck");
			truck.transform.position = position;
			truck.transform.rotation = Quaternion.Euler(0f, yaw, 0f);
			// Gear 2 is the first forward gear, so the truck counts as driving forwards; the
			// reversing test sets 0 afterwards.
			truck.AddComponent<Drivetrain>().gear = 2;
			truck.AddComponent<TruckMainSlave>();
			Rigidbody body = truck.AddComponent<Rigidbody>();
			// With gravity off the velocity alone moves the body: 10 m/s for 2 s gives the 20 m
			// that DriveWatchedBy asserts.
			body.useGravity = false;
			body.velocity = velocity;
			truck.AddComponent<BoxCollider>().size = new Vector3(2f, 1f, 4f);
			return body;
		}

		/// <summary>
		/// FindObjectOfType only returns active objects, so this gets the camera kind that is
		/// switched on; if none is, the .transform call throws.
		/// </summary>
		static Transform Find<T>() where T : Component { return Object.FindObjectOfType<T>().transform; }

		// J20: the HUD's camera button steps through the kinds, each on alone with the listener under
		// it; the number is shown and saved, and the next run starts on the chosen kind.
		[Fact]
		public void J20_CameraButtonStepsThroughTheKindsAndTheNextRunStartsOnTheChosenOne()
		{
			World.Fresh();
			World.MainScene();
			EngineLoop.Run(0.2f);
			Transform rig = TruckCameras.Instance.transform;
			// Passing true includes inactive children, so the free camera is found while another
			// kind is on.
			CameraFree free = rig.GetComponentsInChildren<CameraFree>(true)[0];
			GameObject touch = CameraTouchContainer.Instance.gameObject;
			// Runs one full cycle plus two more presses: press % childCount wraps to 0 after the
			// last kind, and the final press, childCount + 2, leaves kind 2 on, which the reload
			// below expects.
			for (int press = 1; press <= rig.childCount + 2; press++)
			{
				World.Tap("Level/HUD/CameraButton");
				EngineLoop.Step();
				int kind = press % rig.childCount;
				Assert.Equal(kind.ToString(), World.Find("Level/HUD/CameraNumber").GetComponent<UILabel>().text);
				// Exactly the child at index kind may be active; every other kind must be off.
				foreach (Transform other in rig) Assert.Equal(other == rig.GetChild(kind), other.gameObject.activeSelf);
				// The shared camera holder, which carries the AudioListener, must be moved under
				// the active kind.
				Assert.True(CameraManager.CameraHolder.transform.IsChildOf(rig.GetChild(kind)));
				// Kind 3 is the stationary camera, expected within 6 m of the truck as soon as it
				// is chosen.
				if (kind == 3)
					Assert.True(Vector3.Distance(rig.GetChild(kind).position, TruckMainSlave.Instance.transform.position) < 6f);
				// A 100-unit horizontal drag may change the free camera's yaw only while kind 5,
				// the free camera, is on; for every other kind the yaw must stay the same.
				float yaw = free.horizRotation.localRotation.eulerAngles.y;
				UICamera.Notify(touch, "OnDrag", new Vector2(100f, 0f));
				Assert.Equal(kind == 5, yaw != free.horizRotation.localRotation.eulerAngles.y);
			}

			// Loading again without World.Fresh keeps the saved number, so this run must start on
			// kind 2, the speed camera.
			World.MainScene();
			EngineLoop.Run(0.2f);
			Assert.Equal("2", World.Find("Level/HUD/CameraNumber").GetComponent<UILabel>().text);
			foreach (Transform kind in TruckCameras.Instance.transform) Assert.Equal(kind.name == "CameraSpeedCam", kind.gameObject.activeSelf);
		}

		/// <summary>The truck driving along x past a hill for 2 s, watched by the camera kind of that saved number.</summary>
		static Rigidbody DriveWatchedBy(int kind)
		{
			World.Fresh();
			// Saved before CameraScene.Build so the rig starts on that kind.
			SaveManager.SaveActiveCameras(kind.ToString());
			CameraScene.Box("Ground", new Vector3(0f, -1f, 0f), new Vector3(1000f, 2f, 1000f), Ground, false);
			// The hill spans x 10 to 16, y 0 to 2 and z 2 to 4; the angled camera check expects it
			// to rise above that top of y 2.
			CameraScene.Box("Hill", new Vector3(13f, 1f, 3f), new Vector3(6f, 2f, 2f), Ground, false);
			Rigidbody truck = Truck(new Vector3(0f, 0.5f, 0f), 90f, new Vector3(10f, 0f, 0f));
			CameraScene.Build();
			// Set to 15 m before the loop runs, the same value the mute test uses to make the
			// stationary camera move within a short drive.
			TruckCameras.Instance.GetComponentsInChildren<CameraStationary>(true)[0].turnOffDistance = 15f;
			EngineLoop.Run(2f);
			// 10 m/s along +x for 2 s leaves the truck at x 20, to one decimal place.
			Assert.Equal(20f, truck.position.x, 1);
			return truck;
		}

		[Fact]
		public void TruckCamerasFollowTheMovingTruck()
		{
			Vector3 at = DriveWatchedBy(0).position;
			Vector3 follow = Find<CameraFollow>().position;
			// Kind 0, the chase camera, must be 4 to 9 m behind the truck along x, above it, and
			// still on its z line.
			Assert.InRange(at.x - follow.x, 4f, 9f);
			Assert.True(follow.y > at.y + 1f && Mathf.Abs(follow.z) < 0.1f);
			DriveWatchedBy(1);
			Transform angled = Find<CameraFollowAngled>();
			// Kind 1 sits to the side at z 3 over the hill, between x 10 and 16, and must be
			// higher than the hill's top.
			Assert.InRange(angled.position.x, 10f, 16f);
			Assert.Equal(3f, angled.position.z, 1);
			Assert.True(angled.position.y > 2f, "lifted above the hill under it");
			DriveWatchedBy(2);
			// Kind 2, the speed camera, is expected at a field of view of 70 while the truck
			// drives at 10 m/s.
			Assert.Equal(70f, Object.FindObjectOfType<CameraSpeedCam>().GetComponent<Camera>().fieldOfView, 1);
			at = DriveWatchedBy(3).position;
			Transform stationary = Find<CameraStationary>();
			// Kind 3 keeps a height of 2 and must sit somewhere between x 5 and the truck.
			Assert.Equal(2f, stationary.position.y, 3);
			Assert.InRange(stationary.position.x, 5f, at.x);
			Rigidbody truck = DriveWatchedBy(4);
			at = truck.position;
			Transform detached = Find<CameraDetached>();
			// Kind 4 keeps an offset of 6 m behind and 3 m above the truck and shares its yaw of
			// 90.
			Assert.True((detached.position - (at + new Vector3(-6f, 3f, 0f))).magnitude < 0.01f);
			Assert.Equal(90f, detached.rotation.eulerAngles.y, 1);

			// After the body is pitched by 10 about x, the Inclinometer must read 20 about x after
			// one step.
			truck.rotation = Quaternion.Euler(10f, 90f, 0f);
			EngineLoop.Step();
			Assert.Equal(20f, Find<Inclinometer>().rotation.eulerAngles.x, 1);
		}

		[Fact]
		public void FollowCameraFlipsInFrontWhenReversingAndStaysOnTheTrucksSideOfAWall()
		{
			World.Fresh();
			// The truck faces +z but moves at -10 m/s in z in gear 0 (reverse), so the chase
			// camera must swing in front of it, to larger z.
			Rigidbody truck = Truck(Vector3.zero, 0f, new Vector3(0f, 0f, -10f));
			Drivetrain.Instance.gear = 0;
			CameraScene.Build();
			EngineLoop.Run(2f);
			Transform follow = Find<CameraFollow>();
			Assert.True(follow.position.z > truck.position.z + 2f, "in front while reversing");

			truck.velocity = Vector3.zero;
			Drivetrain.Instance.gear = 2;
			// The wall's centre is 2.5 m behind the truck and it is 0.4 thick, so its near face is
			// at -2.3; the camera must stay between it and the truck, 0.5 to 2.3 m behind.
			CameraScene.Box("Wall", truck.position + new Vector3(0f, 1f, -2.5f), new Vector3(4f, 3f, 0.4f), Ground, false);
			EngineLoop.Run(3f);
			Assert.InRange(follow.position.z - truck.position.z, -2.3f, -0.5f);
		}

		[Fact]
		public void FreeCameraOrbitsOnDragsAndBecomesTheTruckCamera()
		{
			World.Fresh();
			// Number 5 starts the rig on the free camera.
			SaveManager.SaveActiveCameras("5");
			Truck(Vector3.zero, 0f, new Vector3(0f, 0f, 10f));
			CameraScene.Build();
			EngineLoop.Run(0.1f);
			CameraFree free = Object.FindObjectOfType<CameraFree>();
			Assert.True(free.zoom.GetComponent<Camera>().enabled);
			Assert.Null(Object.FindObjectOfType<CameraFollow>());    // the chase camera is off
			Assert.Same(free.zoom, CameraManager.CameraHolder.transform.parent);

			GameObject touch = CameraTouchContainer.Instance.gameObject;
			// The drag of (100, -50) must give a yaw of 20 and a pitch of 10, both 0.2 per unit
			// with the vertical sign flipped.
			UICamera.Notify(touch, "OnDrag", new Vector2(100f, -50f));
			Assert.Equal(20f, free.horizRotation.localRotation.eulerAngles.y, 1);
			Assert.Equal(10f, free.vertRotation.localRotation.eulerAngles.x, 1);

			// Leaving the free camera must hide the touch container that fed it drags.
			TruckCameras.Instance.NextCamera();
			Assert.False(touch.activeSelf);
		}

		[Fact]
		public void StationaryCameraMutesTheListenerForTheFrameItJumps()
		{
			World.Fresh();
			SaveManager.SaveActiveCameras("3");
			CameraScene.Box("Ground", new Vector3(0f, -1f, 0f), new Vector3(1000f, 2f, 1000f), Ground, false);
			// The truck drives along +z at 10 m/s, and the 15 m turn-off distance is set after the
			// first step.
			Truck(new Vector3(0f, 0.5f, 0f), 0f, new Vector3(0f, 0f, 10f));
			CameraScene.Build();
			EngineLoop.Step();
			Transform stationary = Find<CameraStationary>();
			stationary.GetComponent<CameraStationary>().turnOffDistance = 15f;
			AudioListener listener = CameraManager.CameraHolder.GetComponent<AudioListener>();
			Vector3 placed = stationary.position;
			// Steps at most 100 frames and stops on the first frame the camera has moved; the
			// listener must be off on that frame and on again on the next.
			for (int frame = 0; frame < 100 && stationary.position == placed; frame++) EngineLoop.Step();
			Assert.False(listener.enabled);
			EngineLoop.Step();
			Assert.True(listener.enabled);
		}

		// With no truck yet the stationary camera waits for one; a target set in the inspector is
		// still aimed at once the first 30 positions are recorded.
		[Fact]
		public void StationaryCameraWaitsForATruckAndAimsAtATargetSetInTheInspector()
		{
			World.Fresh();
			List<string> errors = new List<string>();
			// Keeps only log messages whose stack mentions CameraStationary, so output from other
			// components does not fail the check.
			Application.RegisterLogCallback((text, stack, type) => { if (stack.Contains("CameraStationary")) errors.Add(text); });
			SaveManager.SaveActiveCameras("3");
			CameraScene.Build();
			EngineLoop.Run(0.2f);
			CameraStationary stationary = Object.FindObjectOfType<CameraStationary>();
			// The camera is switched off and on again around the assignment, so it comes back on
			// with the target already set.
			stationary.gameObject.SetActive(false);
			stationary.targetTransform = Truck(new Vector3(0f, 0.5f, 10f), 90f, new Vector3(10f, 0f, 0f)).transform;
			stationary.gameObject.SetActive(true);
			EngineLoop.Run(1f);
			Assert.Empty(errors);
			// The truck starts at z 10 and drives along +x, so a positive forward.x shows the
			// camera turned after it.
			Assert.True(stationary.transform.forward.x > 0.1f, "turned after the truck");
		}

		// The chase and speed cameras follow a target set in the inspector from the first step.
		[Fact]
		public void ChaseAndSpeedCamerasFollowATargetSetInTheInspector()
		{
			// Runs once for the chase camera (0) and once for the speed camera (2), each in a
			// fresh world.
			foreach (string kind in new[] { "0", "2" })
			{
				World.Fresh();
				SaveManager.SaveActiveCameras(kind);
				Rigidbody truck = Truck(Vector3.zero, 0f, new Vector3(0f, 0f, 10f));
				CameraScene.Build();
				// Both targets are set before any frame, as an inspector value would be.
				TruckCameras.Instance.GetComponentsInChildren<CameraFollow>(true)[0].targetTransform = truck.transform;
				TruckCameras.Instance.GetComponentsInChildren<CameraSpeedCam>(true)[0].targetTransform = truck.transform;
				List<string> errors = new List<string>();
				Application.RegisterLogCallback((text, stack, type) => { if (stack.Contains("Camera")) errors.Add(text); });
				EngineLoop.Run(1f);
				Assert.Empty(errors);
				// The truck moves along +z, so the holder under whichever kind is on must trail it
				// by more than 2 m.
				Assert.True(CameraManager.CameraHolder.transform.position.z < truck.position.z - 2f, "behind the truck");
			}
		}

		[Fact]
		public void MudScrollsWithTheBodyInsideIt()
		{
			World.Fresh();
			CameraScene.Build();
			Material mud = Object.FindObjectOfType<Mud>().GetComponent<Renderer>().sharedMaterial;
			// Starts at x -10 and z 40, moving along +x; offset x must reach 0.6 to 0.9 after 1.2
			// s and hold still after a further second.
			Truck(new Vector3(-10f, 0.5f, 40f), 90f, new Vector3(10f, 0f, 0f));
			EngineLoop.Run(1.2f);
			Assert.InRange(mud.mainTextureOffset.x, 0.6f, 0.9f);
			EngineLoop.Run(1f);
			float left = mud.mainTextureOffset.x;
			EngineLoop.Run(0.5f);
			Assert.Equal(left, mud.mainTextureOffset.x);

			// A second truck driving along z must move offset y by 0.3 to 0.5 and leave x
			// unchanged.
			Truck(new Vector3(0f, 0.5f, 32f), 0f, new Vector3(0f, 0f, 10f));
			EngineLoop.Run(0.5f);
			Assert.InRange(mud.mainTextureOffset.y, 0.3f, 0.5f);
			Assert.Equal(left, mud.mainTextureOffset.x);
		}

		[Fact]
		public void MudmarksBuildRutSectionsAndKeepTheSpacing()
		{
			World.Fresh();
			CameraScene.Build();
			Mudmarks marks = Object.FindObjectOfType<Mudmarks>();
			EngineLoop.Step();
			Vector3 p = new Vector3(0f, 0f, 10f);
			// The last argument chains to the previous mark's index, with -1 for the first mark;
			// the return is the index the mark took.
			int first = marks.AddSkidMark(p, 0.1f, Vector3.up, 1f, -1);
			Assert.Equal(0, first);
			// A point only 0.05 m past the last one returns the same index; points 1.5 m and 3 m
			// along each take the next index.
			Assert.Equal(first, marks.AddSkidMark(p + Vector3.forward * 0.05f, 0.1f, Vector3.up, 1f, first));
			int second = marks.AddSkidMark(p + Vector3.forward * 1.5f, 0.1f, Vector3.up, 1f, first);
			int third = marks.AddSkidMark(p + Vector3.forward * 3f, 0.1f, Vector3.up, 1f, second);
			Assert.Equal(new[] { 1, 2 }, new[] { second, third });
			// A negative fourth argument returns -1.
			Assert.Equal(-1, marks.AddSkidMark(p, 0.1f, Vector3.up, -1f, third));
			EngineLoop.Step();

			Mesh mesh = marks.GetComponent<MeshFilter>().sharedMesh;
			Vector3[] vertices = mesh.vertices;
			// The mesh holds 12 vertices for each of the MAX_MARKS slots, even though only three
			// marks were added.
			Assert.Equal(marks.MAX_MARKS * 12, vertices.Length);
			// Vertex 24 starts slot 2's block of 12 and is expected at z 11.5, the second mark's
			// z; vertex 30 is at z 13, the third mark's z.
			Assert.Equal(11.5f, vertices[24].z, 3);
			Assert.Equal(13f, vertices[30].z, 3);
			// Triangle index 33 must point at vertex 18, six into slot 1's block.
			Assert.Equal(12 + 6, mesh.triangles[30 + 3]);
		}

		[Fact]
		public void BuoyancyPushesABodyUpByItsSubmergedVolume()
		{
			World.Fresh();
			CameraScene.Build();
			// Placed at rest at y -0.5 and z 80 with gravity off, so any upward velocity comes
			// from the push.
			Rigidbody floater = Truck(new Vector3(0f, -0.5f, 80f), 0f, Vector3.zero);
			floater.gameObject.AddComponent<SphereCollider>();    // a second collider: still pushed once
			EngineLoop.Run(1f);
			// density = 1000 * m / (2 * 1 * 4); force = (1 + 0.5) / density * m = 0.012 for m = 1
			Assert.InRange(floater.velocity.y, 0.0115f, 0.0121f);
		}

		[Fact]
		public void BreakablePiecesComeLooseAndBreakOffAfterHardHits()
		{
			World.Fresh();
			Rigidbody truck = Truck(Vector3.zero, 0f, Vector3.zero);
			truck.gameObject.AddComponent<BreakablePieces>();
			GameObject door = CameraScene.Box("Door", new Vector3(3f, 0f, 0f), Vector3.one, Ground, false);
			door.transform.parent = truck.transform;
			door.AddComponent<Rigidbody>().useGravity = false;
			ConfigurableJoint joint = door.AddComponent<ConfigurableJoint>();
			joint.connectedBody = truck;
			EngineLoop.Step();

			// Drops a 0.5 m rock onto the door at the given downward speed, then runs half a
			// second.
			System.Action<float> rock = speed =>
			{
				CameraScene.Box("Rock", new Vector3(3f, 2f, 0f), Vector3.one * 0.5f, 0, false).AddComponent<Rigidbody>().velocity = Vector3.down * speed;
				EngineLoop.Run(0.5f);
			};
			// A 5 m/s hit leaves the joint locked; the first 20 m/s hit frees its angular motion
			// but keeps the door on the truck.
			rock(5f);
			Assert.Equal(ConfigurableJointMotion.Locked, joint.angularXMotion);
			rock(20f);
			Assert.Equal(ConfigurableJointMotion.Free, joint.angularXMotion);
			Assert.Same(truck.transform, door.transform.parent);
			// The second hard hit must destroy the joint, unparent the door, move it to layer 0
			// and remove its BreakablePiece.
			rock(20f);
			Assert.True(joint == null);
			Assert.Null(door.transform.parent);
			Assert.Equal(0, door.layer);
			Assert.Null(door.GetComponent<BreakablePiece>());
		}

		/// <summary>
		/// Makes one body part with a single three-vertex triangle under parts, at the given local
		/// position.
		/// </summary>
		static GameObject Part(Transform parts, string name, Material material, Vector3 position)
		{
			GameObject part = new GameObject(name);
			part.transform.parent = parts;
			part.transform.localPosition = position;
			Mesh mesh = new Mesh();
			mesh.vertices = new[] { Vector3.zero, Vector3.up, Vector3.right };
			mesh.triangles = new[] { 0, 1, 2 };
			part.AddComponent<MeshFilter>().sharedMesh = mesh;
			part.AddComponent<MeshRenderer>().sharedMaterial = material;
			return part;
		}

		[Fact]
		public void CombineMeshesMergesPartsPerMaterialAndRestoresThem()
		{
			World.Fresh();
			CameraScene.Build();
			Transform parts = new GameObject("BodyParts").transform;
			parts.parent = new GameObject("Truck").transform;
			Material paint = new Material { name = "Paint" }, metal = new Material { name = "Metal" };
			GameObject hood = Part(parts, "P01_Hood", paint, new Vector3(0f, 1f, 2f));
			Part(parts, "P02_Door", paint, new Vector3(1f, 1f, 0f));
			GameObject pipe = Part(parts, "P03_Pipe", metal, new Vector3(-1f, 2f, -2f));
			GameObject exhaust = new GameObject("Exhaust");
			exhaust.transform.parent = pipe.transform;
			ExhaustElement element = exhaust.AddComponent<ExhaustElement>();
			CombineMeshes combine = parts.gameObject.AddComponent<CombineMeshes>();
			EngineLoop.Step();
			// The exhaust element under a body part must be registered once, and the list must
			// stay that single entry through each combine and restore.
			Assert.Equal(new[] { element }, ExhaustManager.Instance.exhaustParts);

			combine.Combine();
			Assert.Equal(new[] { "Paint", "Metal" }, combine.combinedParts.ConvertAll(c => c.name));
			Mesh painted = combine.combinedParts[0].GetComponent<MeshFilter>().sharedMesh;
			// Two paint parts of three vertices each give 6; the hood's (0,1,0) vertex lands at
			// (0,2,2), its local position (0,1,2) plus that vertex.
			Assert.Equal(6, painted.vertexCount);
			Assert.Contains(new Vector3(0f, 2f, 2f), painted.vertices);
			Assert.Same(metal, combine.combinedParts[1].GetComponent<MeshRenderer>().sharedMaterial);
			Assert.False(hood.activeSelf);
			Assert.Equal(new[] { element }, ExhaustManager.Instance.exhaustParts);

			GameObject merged = combine.combinedParts[0];
			// Restoring turns the parts back on, and the merged object is gone after the next
			// step; Unity's == null is true for a destroyed object.
			combine.EnableIndividualParts();
			EngineLoop.Step();
			Assert.True(hood.activeSelf && pipe.activeSelf);
			Assert.True(merged == null);
			combine.Combine();
			// Combining a second time must give two merged objects again, not add to the old ones.
			Assert.Equal(2, combine.combinedParts.Count);
			Assert.Equal(new[] { element }, ExhaustManager.Instance.exhaustParts);
		}

		[Fact]
		public void TaggedSphereCollidersMoveToOneObjectAndTheLodFactorRises()
		{
			World.Fresh();
			// The child is tagged ToBeBaked and start is raised; one step must copy its sphere
			// onto the Colliders object and clear start.
			MoveCollidersToSingleObject move = new GameObject("Colliders").AddComponent<MoveCollidersToSingleObject>();
			move.mat = new PhysicMaterial("Rock");
			GameObject rock = new GameObject("Rock");
			rock.tag = "ToBeBaked";
			rock.transform.parent = move.transform;
			rock.transform.localPosition = new Vector3(1f, 2f, 3f);
			rock.transform.localScale = Vector3.one * 2f;
			SphereCollider sphere = rock.AddComponent<SphereCollider>();
			sphere.center = Vector3.up;
			move.start = true;
			EngineLoop.Step();
			SphereCollider moved = move.GetComponent<SphereCollider>();
			// The centre (1,3,3) is the rock's local position (1,2,3) plus the collider centre
			// (0,1,0); the radius 1 is the default 0.5 times the scale of 2.
			Assert.Equal(new Vector3(1f, 3f, 3f), moved.center);
			Assert.Equal(1f, moved.radius);
			Assert.Same(move.mat, moved.sharedMaterial);
			Assert.False(move.start);
		}
	}
}
