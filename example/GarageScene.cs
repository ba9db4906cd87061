// The garage's part of the main scene: the truck prefab "XJay" (parts in categories and groups, a
// price table, wheel options, front and rear suspension types, four wheels, the three Substance
// materials and the vehicle physics) and the garage controls that change it: the parts browser, the
// powertrain selector and, last, the truck loader, which builds the truck as it wakes (the parts
// browser is awake by then, and the parts built later find the truck). Names of tappable objects
// are what tests look up.
using System.Collections.Generic;
using UnityEngine;
using static SceneParts;

public static class GarageScene
{
	/// <summary>The parts browser's tabs, in order; the truck has parts for Body, FrontBumper and Hood.</summary>
	public static readonly string[] partTabs = { "Body", "FrontBumper", "Mirror", "Hood", "Bed" };
	/// <summary>
	/// Parallel to partTabs by index, since BuildPartsBrowser reads both with the same i. Both
	/// arrays must keep the same length and order; for example, index 2 pairs "Mirror" with
	/// PartsMirror.
	/// </summary>
	static readonly CartPurchaseType[] partTypes = { CartPurchaseType.PartsBody, CartPurchaseType.PartsFrontBumper, CartPurchaseType.PartsMirror, CartPurchaseType.PartsHood, CartPurchaseType.PartsBed };

	public static void RegisterPrefabs()
	{
		// The builder runs under the same name that BuildTruck gives the root object.
		EngineLoop.RegisterPrefab("XJay", BuildTruck);
	}

	static GameObject BuildTruck()
	{
		GameObject truck = new GameObject("XJay");
		// The truck's Rigidbody has gravity off. The slave is handed the same Drivetrain and
		// CarController that sit on the truck, and its body colour is preset to a dark red.
		truck.AddComponent<Rigidbody>().useGravity = false;
		Drivetrain drivetrain = truck.AddComponent<Drivetrain>();
		CarController carController = truck.AddComponent<CarController>();
		truck.AddComponent<SaveTruckLocation>();
		truck.AddComponent<PhotonView>();
		TruckMainMaster master = truck.AddComponent<TruckMainMaster>();
		TruckMainSlave slave = truck.AddComponent<TruckMainSlave>();
		slave.drivetrain = drivetrain;
		slave.carController = carController;
		slave.colors.body = new Color(0.8f, 0.1f, 0.1f);

		// Each material holder gets one property per input name. The body has one colour, the
		// parts one colour, and the wheels one colour plus the two enum inputs Tires and Wheels.
		master.bodyMatObject = MaterialObject(truck, "Body", "Color_1");
		master.partsMatObject = MaterialObject(truck, "Parts", "Metals");
		master.wheelMatObject = MaterialObject(truck, "Wheels", "Ring_Color", "Tires", "Wheels");

		// parts: a unique number in the first five characters of each name; P30 (exhaust) is in no category
		GameObject bodyParts = Child(truck, "BodyParts");
		bodyParts.AddComponent<CombineMeshes>();
		Material partsLook = new Material { name = "TruckParts" };
		Dictionary<string, GameObject> parts = new Dictionary<string, GameObject>();
		// Each part gets a one-triangle mesh and the shared TruckParts material. Only P01, P10,
		// P20 and P30 start active, so one part per category plus the exhaust shows at first. The
		// dictionary key is the first three characters, for example "P11_BumperSteel" becomes
		// "P11".
		foreach (string name in new[] { "P01_Body", "P02_BodyRally", "P10_Bumper", "P11_BumperSteel", "P12_Winch", "P20_Hood", "P21_HoodScoop", "P30_Exhaust" })
		{
			GameObject part = Child(bodyParts, name);
			part.AddComponent<MeshFilter>().sharedMesh = new Mesh { name = name, vertices = new[] { Vector3.zero, Vector3.up, Vector3.right }, triangles = new[] { 0, 1, 2 } };
			part.AddComponent<MeshRenderer>().sharedMaterial = partsLook;
			part.SetActive(name == "P01_Body" || name == "P10_Bumper" || name == "P20_Hood" || name == "P30_Exhaust");
			parts[name.Substring(0, 3)] = part;
		}
		// Only the exhaust part gets an ExhaustElement. It is then left out of every category.
		parts["P30"].AddComponent<ExhaustElement>();
		// In each category the first group holds the part that starts active and the next holds
		// the inactive ones. FrontBumper has a third group that is empty.
		master.partCategories.Add(Category("Body", new[] { parts["P01"] }, new[] { parts["P02"] }));
		master.partCategories.Add(Category("FrontBumper", new[] { parts["P10"] }, new[] { parts["P11"], parts["P12"] }, new GameObject[0]));
		master.partCategories.Add(Category("Hood", new[] { parts["P20"] }, new[] { parts["P21"] }));
		master.upgradePrices = new UpgradeClasses.UpgradePricesJson { RimSize = 120, RimStyle = 150, IFS = 900, TiresHeight = 140, TireStyle = 110, TireWidth = 130, SuspensionHeight = 250, SuspensionWidth = 200 };
		// Body-part prices are keyed by strings without the P or a leading zero. The four entries
		// cover exactly the four parts that start inactive: 02, 11, 12 and 21.
		foreach (KeyValuePair<string, int> price in new Dictionary<string, int> { { "2", 700 }, { "11", 300 }, { "12", 450 }, { "21", 250 } })
		{
			master.upgradePrices.BodyParts.Add(new UpgradeClasses.BodyPartPrice { PartNumber = price.Key, Price = price.Value });
		}

		// widthDefault and heightsDefault are both 1. Read as list indexes, they fall on the
		// middle entry of their three-entry lists, 12 and 33.
		WheelOptions wheelOptions = new WheelOptions
		{
			widths = new List<float> { 10f, 12f, 14f },
			heights = new List<float> { 31f, 33f, 35f },
			rims = new List<float> { 15f, 16f, 17f },
			wheelTypes = new List<string> { "Steel", "Alloy" },
			tireType = new List<string> { "AllTerrain", "MudTerrain" },
			widthDefault = 1,
			heightsDefault = 1
		};

		// front: a solid axle and independent suspension; rear: two solid axles
		SuspensionModel frontSolid = Suspension(truck, "FrontSolid", new Vector3(0f, 0.5f, 1.5f), "Axle");
		// FrontIFS takes the same position as FrontSolid, but it passes two joint names, so it
		// gets two IFS hubs and no axle model.
		SuspensionModel frontIfs = Suspension(truck, "FrontIFS", new Vector3(0f, 0.5f, 1.5f), "Left", "Right");
		SuspensionModel rearSolid = Suspension(truck, "RearSolid", new Vector3(0f, 0.5f, -1.5f), "Axle");
		SuspensionModel rearLong = Suspension(truck, "RearLongTravel", new Vector3(0f, 0.5f, -1.5f), "Axle");
		// This runs after Suspension has set the shared 0/2/4 lift list, so it replaces that list
		// and only the long-travel rear gets four lifts up to 9.
		rearLong.suspensionOptions.lifts = new List<float> { 0f, 3f, 6f, 9f };

		// Wheels are added in the order FL, FR, RL, RR. Their local positions differ only in x
		// (±0.8), and each WheelModel's Corner says which corner it is.
		master.wheels.Add(WheelAt(truck, "WheelFL", Corner.FrontLeft, new Vector3(-0.8f, 0f, 0f)));
		master.wheels.Add(WheelAt(truck, "WheelFR", Corner.FrontRight, new Vector3(0.8f, 0f, 0f)));
		master.wheels.Add(WheelAt(truck, "WheelRL", Corner.RearLeft, new Vector3(-0.8f, 0f, 0f)));
		master.wheels.Add(WheelAt(truck, "WheelRR", Corner.RearRight, new Vector3(0.8f, 0f, 0f)));

		// Each chained assignment hands master and slave the same object or list reference. A
		// change made through either one is seen by both.
		master.bodyParts = slave.bodyParts = bodyParts;
		master.wheelOptions = slave.wheelOptions = wheelOptions;
		master.frontSuspensions = slave.frontSuspensions = new List<SuspensionModel> { frontSolid, frontIfs };
		master.rearSuspensions = slave.rearSuspensions = new List<SuspensionModel> { rearSolid, rearLong };
		return truck;
	}

	/// <summary>
	/// Tires and Wheels become enum properties with the options A and B; every other input becomes
	/// a Color3. The material sits on a MeshRenderer of a child named name + "Material", which is
	/// returned for the master's fields.
	/// </summary>
	static GameObject MaterialObject(GameObject truck, string name, params string[] inputs)
	{
		List<ProceduralPropertyDescription> properties = new List<ProceduralPropertyDescription>();
		foreach (string input in inputs)
		{
			bool isEnum = input == "Tires" || input == "Wheels";
			properties.Add(new ProceduralPropertyDescription { name = input, label = input, type = isEnum ? ProceduralPropertyType.Enum : ProceduralPropertyType.Color3, enumOptions = isEnum ? new[] { "A", "B" } : new string[0] });
		}
		GameObject go = Child(truck, name + "Material");
		go.AddComponent<MeshRenderer>().sharedMaterial = new ProceduralMaterial(properties.ToArray()) { name = name };
		return go;
	}

	static UpgradeClasses.Category Category(string name, params GameObject[][] groups)
	{
		UpgradeClasses.Category category = new UpgradeClasses.Category { name = name };
		foreach (GameObject[] group in groups)
		{
			// Each group copies its array into a new List, so later changes to the array do not
			// reach the group.
			category.groups.Add(new UpgradeClasses.Group { parts = new List<GameObject>(group) });
		}
		return category;
	}

	/// <summary>Widths 0/1/2 and lifts 0/2/4 inches; one joint is a solid axle, "Left" and "Right" are independent.</summary>
	static SuspensionModel Suspension(GameObject truck, string name, Vector3 position, params string[] joints)
	{
		// The suspension root is a kinematic Rigidbody, and originalPos records the same local
		// position that was just set.
		GameObject go = Child(truck, name);
		go.transform.localPosition = position;
		go.AddComponent<Rigidbody>().isKinematic = true;
		SuspensionModel suspension = go.AddComponent<SuspensionModel>();
		suspension.originalPos = position;
		suspension.suspensionOptions.widths = new List<float> { 0f, 1f, 2f };
		suspension.suspensionOptions.lifts = new List<float> { 0f, 2f, 4f };
		// The visual model is created under the truck, not under the suspension object, so it does
		// not follow the suspension's transform.
		suspension.model = Child(truck, name + "Model");
		if (joints.Length == 1)
		{
			suspension.axle = Child(go, "AxleModel").transform;
		}
		foreach (string jointName in joints)
		{
			GameObject joint = Child(go, jointName);
			// "Left" goes to x -0.4, "Right" to x 0.4, and any other name, such as "Axle", to x 0.
			// The joint record stores that same local position.
			joint.transform.localPosition = new Vector3(jointName == "Left" ? -0.4f : jointName == "Right" ? 0.4f : 0f, 0f, 0f);
			joint.AddComponent<Rigidbody>().isKinematic = true;
			SuspensionModel.SuspensionJoint record = new SuspensionModel.SuspensionJoint { configurableJoint = joint.AddComponent<ConfigurableJoint>(), pos = joint.transform.localPosition };
			// Only multi-joint (independent) suspensions give each joint a Hub with an IFS
			// component, placed at y 1.
			if (joints.Length > 1)
			{
				record.ifs = Child(joint, "Hub").AddComponent<IFS>();
				record.ifs.position = new Vector3(0f, 1f, 0f);
			}
			suspension.suspensionJoints.Add(record);
		}
		return suspension;
	}

	/// <summary>
	/// The wheel's Wheel component, SphereCollider, and Tire and Rim bones all sit on or under the
	/// one wheel object, and originalPos repeats the local position.
	/// </summary>
	static WheelModel WheelAt(GameObject truck, string name, Corner corner, Vector3 position)
	{
		GameObject go = Child(truck, name);
		go.transform.localPosition = position;
		WheelModel model = go.AddComponent<WheelModel>();
		model.corner = corner;
		model.originalPos = position;
		model.wheel = go.AddComponent<Wheel>();
		model.wheel.sphereCollider = go.AddComponent<SphereCollider>();
		model.tireBone = Child(go, "Tire").transform;
		model.wheelBone = Child(go, "Rim").transform;
		return model;
	}

	public static void Build()
	{
		BuildPartsBrowser();
		BuildPowertrainSelector();
		new GameObject("TruckSelection").AddComponent<TruckSelectionGUI>();
	}

	/// <summary>One tab per part category, with arrows for the category and for the group of parts within it.</summary>
	static void BuildPartsBrowser()
	{
		// The root stays inactive while every component and field is added. Components added to an
		// inactive object in Unity do not run Awake until it is activated at the end, so they wake
		// with their references already set.
		GameObject root = new GameObject("PartsCategory");
		root.SetActive(false);
		// One tab element per entry. For example, i = 3 gives the tab "Hood" with menuCameraName
		// "Hood" and type PartsHood.
		for (int i = 0; i < partTabs.Length; i++)
		{
			PartsCategoryGuiElement element = Child(root, partTabs[i]).AddComponent<PartsCategoryGuiElement>();
			element.menuCameraName = partTabs[i];
			element.type = partTypes[i];
		}
		PartsCategoryGUI gui = root.AddComponent<PartsCategoryGUI>();
		gui.partLeft = Button(root, "PartLeft");
		gui.partRight = Button(root, "PartRight");
		gui.catLeft = Button(root, "CatLeft");
		gui.catRight = Button(root, "CatRight");
		gui.menuCameraElement = Child(root, "PartsView").AddComponent<MenuCameraElement>();
		root.SetActive(true);
	}

	/// <summary>Down and up buttons, an "n/30" label and a bar of 30 ticks for each of power, traction and brakes.</summary>
	static void BuildPowertrainSelector()
	{
		// The same build-then-activate pattern as the parts browser. Each of power, traction and
		// brakes gets its own down button, up button, label and bar.
		GameObject root = new GameObject("PowertrainSelector");
		root.SetActive(false);
		PowertrainSelectorGUI gui = root.AddComponent<PowertrainSelectorGUI>();
		gui.powerDown = Button(root, "PowerDown");
		gui.powerUp = Button(root, "PowerUp");
		gui.powerLabel = Child(root, "PowerLabel").AddComponent<UILabel>();
		gui.powerBar = Bar(root, "PowerBar");
		gui.tractionDown = Button(root, "TractionDown");
		gui.tractionUp = Button(root, "TractionUp");
		gui.tractionLabel = Child(root, "TractionLabel").AddComponent<UILabel>();
		gui.tractionBar = Bar(root, "TractionBar");
		gui.brakesDown = Button(root, "BrakesDown");
		gui.brakesUp = Button(root, "BrakesUp");
		gui.brakesLabel = Child(root, "BrakesLabel").AddComponent<UILabel>();
		gui.brakesBar = Bar(root, "BrakesBar");
		root.SetActive(true);
	}

	/// <summary>
	/// The ticks are named Tick0 to Tick29 under the bar object, which is returned for the GUI
	/// field.
	/// </summary>
	static GameObject Bar(GameObject parent, string name)
	{
		GameObject bar = Child(parent, name);
		for (int i = 0; i < 30; i++)
		{
			Child(bar, "Tick" + i).AddComponent<UISprite>();
		}
		return bar;
	}
}
