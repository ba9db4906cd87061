// The menus' part of the main scene: the managers (UpdateManager reading patch.txt beside the
// program, AnalyticsManager, MenuSounds, SoundSettingsGUI, TutorialGUI, MainMenuButtons), the main
// menu items with their panels, the garage camera rig, news, poll and online mode. Names of tappable
// objects are what tests look up.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using static SceneParts;

public static class MenuScene
{
	/// <summary>
	/// The order sets each item's index. Home (0) is the default, and Home and Trucks (0 and 1) can
	/// be blocked by a full cart.
	/// </summary>
	public static readonly string[] items = { "Home", "Trucks", "Paint", "Parts", "Powertrain", "Suspension", "Tires" };

	public static void Build()
	{
		BuildManagers();
		BuildMainMenu();
		BuildCameras();
		BuildNews();
		BuildPoll();
		BuildOnlineMode();
	}

	static void BuildManagers()
	{
		UpdateManager update = new GameObject("UpdateManager").AddComponent<UpdateManager>();
		// AppContext.BaseDirectory joined with patch.txt becomes an absolute file URI string, so
		// the update URL points at the file beside the running program.
		update.mainUpdateURL = new Uri(Path.Combine(AppContext.BaseDirectory, "patch.txt")).AbsoluteUri;
		// The news arrays have four slots each, matching the four news buttons, and only the first
		// slot is filled.
		update.newsString = new[] { "Welcome to the garage.", "", "", "" };
		update.newsUrl = new[] { "https://example.com/news/welcome", "", "", "" };
		update.levelValue = new LevelObjectiveValues[4];
		for (int i = 0; i < 4; i++)
		{
			// The secret and collectable money values grow with the level index. i = 0 gives 50
			// and 10, and i = 3 gives 125 and 25.
			update.levelValue[i] = new LevelObjectiveValues { name = "Level" + (i + 1), parTimes = new[] { 60f, 90f, 120f }, timedMoneyValues = new[] { 200, 300, 400 }, challengeMoneyValues = new[] { 150, 250, 350 }, secretMoneyValue = 50 + 25 * i, collectableMoneyValue = 10 + 5 * i };
		}
		update.adMoney = 100;
		update.sponsorClickMoney = 50;
		// The first level costs 0, in line with LevelScene unlocking only the first level.
		update.levelCost = new[] { 0, 4000, 12000, 25000 };
		update.powertrainPricing = new PowertrainUpgradePricing { steps = 3, startingMoney = 200f, multiplier = 1.5f, addition = 40f };
		update.isStoreLiveValue = true;

		new GameObject("AnalyticsManager").AddComponent<AnalyticsManager>();

		GameObject soundsObject = new GameObject("MenuSounds");
		// The looping music AudioSource sits on the same object as MenuSounds, which holds it as
		// menuMusic.
		AudioSource music = soundsObject.AddComponent<AudioSource>();
		music.clip = Clip("MenuMusic", 60f);
		music.loop = true;
		MenuSounds sounds = soundsObject.AddComponent<MenuSounds>();
		sounds.menuMusic = music;
		sounds.clicks.Add(Clip("Click1", 0.1f));
		sounds.clicks.Add(Clip("Click2", 0.1f));
		sounds.wooshes.Add(Clip("Woosh", 0.4f));
		sounds.iap = Clip("Iap", 1f);
		sounds.iapVolume = 1f;

		GameObject soundSettings = new GameObject("SoundSettings");
		soundSettings.AddComponent<SoundSettingsGUI>().menuSlider = Child(soundSettings, "MenuVolume").AddComponent<UISlider>();

		new GameObject("TutorialGUI").AddComponent<TutorialGUI>();
	}

	static void BuildMainMenu()
	{
		GameObject menu = new GameObject("MainMenu");
		MainMenuButtons buttons = menu.AddComponent<MainMenuButtons>();
		MainMenuItems menuItems = menu.AddComponent<MainMenuItems>();
		menuItems.items = new List<MainMenuItem>();
		for (int i = 0; i < items.Length; i++)
		{
			// Brightness rises by 0.08 per item, from 0.5 for Home to 0.98 for Tires (i = 6).
			menuItems.items.Add(Item(menu, items[i], 0.5f + 0.08f * i));
		}
		menuItems.defaultItem = menuItems.items[0];
		menuItems.items[0].canBeBlockedByFullCart = true;
		menuItems.items[1].canBeBlockedByFullCart = true;
		// Both tutorial objects are made under the Home and Trucks items respectively.
		buttons.homeTutorial = Child(menuItems.items[0].gameObject, "Tutorial");
		buttons.truckTutorial = Child(menuItems.items[1].gameObject, "Tutorial");

		GameObject marker = Child(menu, "SelectedMenuItem");
		marker.AddComponent<UISprite>();
		marker.AddComponent<SelectedMenuItem>();
	}

	/// <summary>
	/// A menu button that opens its panel (a tween in from the left) and sends the garage camera to the
	/// view of its name; Parts has two groups of controls, the others one.
	/// </summary>
	static MainMenuItem Item(GameObject menu, string name, float brightness)
	{
		GameObject go = Child(menu, name);
		UISprite sprite = go.AddComponent<UISprite>();
		sprite.width = 120;
		sprite.height = 40;
		MainMenuItem item = go.AddComponent<MainMenuItem>();
		item.defaultSelectedItem = go.transform;
		// The click goes to this item's Open. The garage camera view takes the item's name, and
		// only Trucks plays the woosh.
		go.AddComponent<UIButton>().onClick.Add(new EventDelegate(item.Open));
		go.AddComponent<MenuCameraElement>().cameraName = name;
		go.AddComponent<MenuSoundsElement>().soundType = name == "Trucks" ? MenuSoundType.Woosh : MenuSoundType.Click;

		GameObject panel = Child(go, "Panel");
		// The colouring covers both the button sprite and its panel sprite, at this item's
		// brightness.
		ColorMainMenuParts colors = go.AddComponent<ColorMainMenuParts>();
		colors.hsvV = brightness;
		colors.parts.Add(sprite);
		colors.parts.Add(panel.AddComponent<UISprite>());
		// The tween stays disabled and the panel is placed at its from position (x -400), so it
		// starts there until the tween runs.
		TweenPosition tween = panel.AddComponent<TweenPosition>();
		tween.from = new Vector3(-400f, 0f, 0f);
		tween.enabled = false;
		panel.transform.localPosition = tween.from;

		// Parts gets a group of two control sets, Categories and Colors. Every other item gets a
		// single UIOnScreenControls. Each set is hidden as soon as it is built.
		if (name == "Parts")
		{
			UIGroupOnScreenControls groups = go.AddComponent<UIGroupOnScreenControls>();
			groups.groups.Add(Controls(panel, "Categories"));
			groups.groups.Add(Controls(panel, "Colors"));
		}
		else
		{
			UIOnScreenControls controls = go.AddComponent<UIOnScreenControls>();
			controls.controls.Add(Child(panel, "Controls"));
			controls.HideAll();
		}
		return item;
	}

	static UIOnScreenControls Controls(GameObject panel, string name)
	{
		GameObject group = Child(panel, name);
		UIOnScreenControls controls = group.AddComponent<UIOnScreenControls>();
		controls.controls.Add(Child(group, "Controls"));
		controls.HideAll();
		return controls;
	}

	/// <summary>
	/// The garage rig around the truck (yaw, pitch, zoom, camera; the target it looks at) and the
	/// home camera that drifts around it.
	/// </summary>
	static void BuildCameras()
	{
		// The pivots chain yaw, then pitch, then zoom, with the camera under zoom 9 units back
		// along the pitch pivot's local z. It looks at a target 1 unit above the rig.
		GameObject rig = new GameObject("MenuCameras");
		MenuCameras cameras = rig.AddComponent<MenuCameras>();
		cameras.horizRotation = Child(rig, "HorizontalRotation").transform;
		cameras.vertRotation = Child(cameras.horizRotation.gameObject, "VerticalRotation").transform;
		cameras.zoom = Child(cameras.vertRotation.gameObject, "Zoom").transform;
		cameras.zoom.localPosition = new Vector3(0f, 0f, -9f);
		cameras.cam = Child(cameras.zoom.gameObject, "Camera").transform;
		cameras.target = Child(rig, "Target").transform;
		cameras.target.localPosition = new Vector3(0f, 1f, 0f);
		cameras.rotationSpeed = 1f;
		cameras.zoomSpeed = 1f;
		cameras.mask = 1 << LayerMask.NameToLayer("Ground");
		cameras.cam.gameObject.AddComponent<Camera>();
		cameras.cam.gameObject.AddComponent<MenuSmoothCamera>().target = cameras.target;

		// The home camera starts at (8, 3, -8) and drifts between heights 1.5 and 6. Its own
		// smoothed look uses damping 5 and shares the garage rig's target.
		GameObject home = new GameObject("HomeCamera");
		home.transform.position = new Vector3(8f, 3f, -8f);
		home.AddComponent<Camera>();
		MenuHomeCamera drift = home.AddComponent<MenuHomeCamera>();
		drift.minHeight = 1.5f;
		drift.maxHeight = 6f;
		drift.maxDistance = 16f;
		drift.verticalSpeed = 0.3f;
		drift.horizontalSpeed = 0.2f;
		drift.currentDirection = new Vector3(-2f, 0f, 3f);
		MenuSmoothCamera look = home.AddComponent<MenuSmoothCamera>();
		look.smooth = true;
		look.damping = 5f;
		look.target = cameras.target;
	}

	static void BuildNews()
	{
		GameObject root = new GameObject("News");
		NewsButtonsGUI news = root.AddComponent<NewsButtonsGUI>();
		news.grid = Child(root, "Grid").AddComponent<UIGrid>();
		// The grid spaces its four news buttons 60 units apart.
		news.grid.cellHeight = 60f;
		news.newsButtons = new List<NewsButton>();
		for (int i = 0; i < 4; i++)
		{
			GameObject go = Child(news.grid.gameObject, "NewsButton" + i);
			NewsButton button = go.AddComponent<NewsButton>();
			button.content = Label(go, "Content");
			// Each button's click calls its own PressedButton.
			go.AddComponent<UIButton>().onClick.Add(new EventDelegate(button.PressedButton));
			news.newsButtons.Add(button);
		}
	}

	static void BuildPoll()
	{
		GameObject root = new GameObject("Poll");
		PollButtonsGUI poll = root.AddComponent<PollButtonsGUI>();
		poll.currentPollNumber = 1;
		poll.question = Label(root, "Question");
		poll.question.text = "Which truck should come next?";
		poll.thankYou = Label(root, "ThankYou");
		poll.thankYou.text = "Thanks for voting!";
		poll.pollButtons = new List<PollButton>();
		// Each truck name serves as both the button's GameObject name and its truckName.
		foreach (string truck in new[] { "Crawler", "Hauler", "Buggy" })
		{
			GameObject go = Child(root, truck);
			PollButton button = go.AddComponent<PollButton>();
			button.truckName = truck;
			go.AddComponent<UIButton>().onClick.Add(new EventDelegate(button.PressedButton));
			poll.pollButtons.Add(button);
		}
	}

	/// <summary>
	/// The online toggle, its status label (text 0 connected, 1 disconnected) and the notice shown
	/// before connecting, with its Connect and "don't show again" buttons.
	/// </summary>
	static void BuildOnlineMode()
	{
		GameObject root = new GameObject("OnlineMode");
		OnlineMode online = root.AddComponent<OnlineMode>();
		Button(root, "OnlineToggle").onClick.Add(new EventDelegate(online.ToggleConnection));
		GameObject status = Child(root, "Status");
		online.status = status.AddComponent<UIChangeLabelText>();
		online.status.label = status.AddComponent<UILabel>();
		// Index 0 holds the connected text and index 1 the disconnected text. The label starts on
		// the disconnected text.
		online.status.texts = new[] { "Online", "Offline" };
		online.status.label.text = "Offline";

		GameObject notice = Child(root, "Notice");
		// The notice's sprite starts fully transparent, with a 0.3-second alpha tween that starts
		// disabled.
		notice.AddComponent<UISprite>().alpha = 0f;
		TweenAlpha fade = notice.AddComponent<TweenAlpha>();
		fade.duration = 0.3f;
		fade.enabled = false;
		online.userMessage = notice.AddComponent<UIOnScreenControlTransitions>();
		UIButton connect = Button(notice, "Connect");
		// The Connect button runs its two delegates in the order added: first the connection, then
		// hiding the notice.
		connect.onClick.Add(new EventDelegate(online.SetOnlineModeConnection));
		connect.onClick.Add(new EventDelegate(online.userMessage.Hide));
		UIButton dontShowAgain = Button(notice, "DontShowAgain");
		dontShowAgain.onClick.Add(new EventDelegate(online.DontShowAgain));
		online.dontShowAgainCheck = Child(dontShowAgain.gameObject, "Check").AddComponent<UISprite>();
		online.dontShowAgainCheck.gameObject.SetActive(false);
		// The notice starts inactive, and so does the "don't show again" check mark.
		notice.SetActive(false);
	}
}
