// The settings part of MainScene: the settings panel with its two tabs (controls: the shifting and
// reverse selectors; graphics: GraphicsSettingsGUI with an arrow pair and a value label per
// setting), the statistics keeper and the achievements with their trophies.
using System.Collections.Generic;
using UnityEngine;
using static SceneParts;

public static class SettingsScene
{
	public static void Build()
	{
		new GameObject("Statistics").AddComponent<StatisticsManager>();
		BuildAchievements();

		GameObject panel = new GameObject("SettingsPanel");
		SettingsGUI gui = panel.AddComponent<SettingsGUI>();
		gui.activeColorBg = Color.white;
		gui.inactiveColorBg = Color.gray;
		gui.activeColorButton = Color.yellow;
		gui.inactiveColorButton = Color.white;

		GameObject controls = Tab(panel, "ControlsTab", true);
		ShiftingSelectionGUI shifting = Child(controls, "Shifting").AddComponent<ShiftingSelectionGUI>();
		shifting.menuSelections = new List<GameObject> { Child(shifting.gameObject, "Automatic"), Child(shifting.gameObject, "Manual") };
		shifting.controls = new List<GameObject> { null, Child(controls, "ShiftButtons") };
		Arrow(shifting.gameObject, "Left", shifting.DecrementShifting);
		Arrow(shifting.gameObject, "Right", shifting.IncrementShifting);
		ReverseSelectionGUI reverse = Child(controls, "Reverse").AddComponent<ReverseSelectionGUI>();
		reverse.menuSelections = new List<GameObject> { Child(reverse.gameObject, "AutoReverse"), Child(reverse.gameObject, "ManualReverse") };
		reverse.controls = new List<GameObject> { null, Child(controls, "ReverseButton") };
		Arrow(reverse.gameObject, "Left", reverse.DecrementReverse);
		Arrow(reverse.gameObject, "Right", reverse.IncrementReverse);

		GameObject graphics = Tab(panel, "GraphicsTab", false);
		graphics.AddComponent<GraphicsSettingsGUI>();
		Setting(graphics, GraphicsSettingsType.FPS, false);
		Setting(graphics, GraphicsSettingsType.Terrain, true);
		Setting(graphics, GraphicsSettingsType.Shadows, true);
		Setting(graphics, GraphicsSettingsType.TextureSize, true);
		Setting(graphics, GraphicsSettingsType.Resolution, true);
	}

	/// <summary>A tab button (SettingsButton with sprite, button and background) and the controls it shows.</summary>
	static GameObject Tab(GameObject panel, string name, bool isStartingActive)
	{
		GameObject go = Child(panel, name);
		SettingsButton tab = go.AddComponent<SettingsButton>();
		tab.isStartingActive = isStartingActive;
		tab.sprite = go.AddComponent<UISprite>();
		tab.button = go.AddComponent<UIButton>();
		tab.bg = Child(go, "Background").AddComponent<UISprite>();
		tab.controls = Child(panel, name + "Controls");
		return tab.controls;
	}

	static void Arrow(GameObject parent, string name, EventDelegate.Callback onClick)
	{
		Child(parent, name).AddComponent<UIButton>().onClick.Add(new EventDelegate(onClick));
	}

	/// <summary>A setting row: its value label and an up arrow, and a down arrow when it steps both ways.</summary>
	static void Setting(GameObject graphics, GraphicsSettingsType type, bool hasDown)
	{
		GameObject row = Child(graphics, type.ToString());
		UILabel label = Child(row, "Value").AddComponent<UILabel>();
		SettingArrow(row, type, GraphicsSettingsElement.UpOrDown.UP, label);
		if (hasDown)
			SettingArrow(row, type, GraphicsSettingsElement.UpOrDown.DOWN, label);
	}

	static void SettingArrow(GameObject row, GraphicsSettingsType type, GraphicsSettingsElement.UpOrDown upOrDown, UILabel label)
	{
		GraphicsSettingsElement arrow = Child(row, upOrDown.ToString()).AddComponent<GraphicsSettingsElement>();
		arrow.graphicsType = type;
		arrow.upOrDown = upOrDown;
		arrow.label = label;
	}

	/// <summary>The achievements panel (hidden until the trophy button shows it) and a trophy per goal.</summary>
	static void BuildAchievements()
	{
		AchievementManager achievements = new GameObject("Achievements").AddComponent<AchievementManager>();
		achievements.achievementsPanel = Child(achievements.gameObject, "AchievementsPanel");
		achievements.truckDistanceGoals = new float[] { 0.1f, 10f };
		achievements.truckDistanceTrophies = Trophies(achievements.achievementsPanel, "TruckMiles", 2);
		achievements.overallDistanceGoals = new float[] { 1f, 100f };
		achievements.overallDistanceTrophies = Trophies(achievements.achievementsPanel, "OverallMiles", 2);
		achievements.moneyEarnedGoals = new float[] { 1000f, 100000f };
		achievements.moneyEarnedTrophies = Trophies(achievements.achievementsPanel, "MoneyEarned", 2);
		achievements.achievementsPanel.SetActive(false);
	}

	static GameObject[] Trophies(GameObject panel, string name, int count)
	{
		GameObject[] trophies = new GameObject[count];
		for (int i = 0; i < count; i++)
		{
			trophies[i] = Child(panel, name + i);
			trophies[i].SetActive(false);
		}
		return trophies;
	}
}
