/*
 * xUnit tests drive the settings panel, the controls and the statistics through taps on a fresh
 * engine. They then start the game again on the same PlayerPrefs file to check that what was saved
 * comes back. Each test begins with World.Fresh, which gives it its own prefs file, and Run stands
 * for one launch of the game. Rows are checked both by their labels and by the engine values they
 * set, such as Screen, QualitySettings and the drivetrain. Statistics are checked as PlayerPrefs
 * text, in converted units, and under a culture with a decimal comma.
 */
using System.Globalization;
using UnityEngine;
using Xunit;
using static Game.Tests.World;

namespace Game.Tests
{
	/// <summary>J14 graphics settings, J15 controls and settings, J16 statistics, and the rules they rest on.</summary>
	public class SettingsTests
	{
		/// <summary>One run of the game on the current PlayerPrefs file: MainScene built and started.</summary>
		static void Run()
		{
			// StatisticsManager keeps its statistics in statics that MainScene does not reset, so
			// both are emptied first; otherwise a second run could still show the first run's
			// values instead of what it loaded from PlayerPrefs.
			StatisticsManager.SetTruckStatistics(new Statistics());
			StatisticsManager.SetOverallStatistics(new Statistics());
			MainScene();
			// Two steps after loading give the scene frames to start before the test reads or taps
			// anything.
			EngineLoop.Step();
			EngineLoop.Step();
		}

		static string Label(string setting)
		{
			// Reads the Value label of one row of the graphics tab, e.g. Label("FPS") for the FPS
			// row; each test taps GraphicsTab before reading it.
			return Find("SettingsPanel/GraphicsTabControls/" + setting + "/Value").GetComponent<UILabel>().text;
		}

		[Fact]
		public void GraphicsSettingsApplyOnPressSaveOnCloseAndStartTheNextRun()
		{
			World.Fresh();
			Run();
			Tap("SettingsPanel/GraphicsTab");
			// A new prefs file starts with Med terrain and a screen height of 720.
			Assert.Equal("Med", Label("Terrain"));
			Assert.Equal(720, Screen.height);

			// Each DOWN or UP moves its row one step, and the asserts below show the change
			// applies at once, before anything is saved.
			Tap("SettingsPanel/GraphicsTabControls/Terrain/DOWN");
			Tap("SettingsPanel/GraphicsTabControls/Resolution/DOWN");
			Tap("SettingsPanel/GraphicsTabControls/FPS/UP");
			Tap("SettingsPanel/GraphicsTabControls/Shadows/UP");
			Assert.Equal("Low", Label("Terrain"));
			// Low terrain reaches the level as the HighLowWithNoFill display, with the grid cell
			// fill hidden.
			Assert.Equal(LevelManager.TypeOfLevelDisplay.HighLowWithNoFill, LevelManager.Instance.typeOfLevelDisplay);
			Assert.False(Find("Level/GridBaker/Cell/Fill").activeSelf);
			Assert.Equal("Low", Label("Resolution"));
			// 853 by 480 is 16:9 with the width cut to a whole pixel: 480 × 16 / 9 = 853.3.
			Assert.Equal(new[] { 853, 480 }, new[] { Screen.width, Screen.height });
			Assert.Equal("60", Label("FPS"));
			Assert.Equal(60, Application.targetFrameRate);
			Assert.Equal("Off", Label("Shadows"));
			Assert.Equal(0f, QualitySettings.shadowDistance);

			// Leaving the graphics tab is what saves it: only after the tap on ControlsTab is
			// SettingsFPS read back as 60.
			Tap("SettingsPanel/ControlsTab");
			Assert.Equal(60, PlayerPrefs.GetInt("SettingsFPS"));

			// The second run loads the same prefs file, so every value changed above must come
			// back without any tap.
			Run();
			Assert.Equal(LevelManager.TypeOfLevelDisplay.HighLowWithNoFill, LevelManager.Instance.typeOfLevelDisplay);
			Assert.False(Find("Level/GridBaker/Cell/Fill").activeSelf);
			Assert.Equal(480, Screen.height);
			Assert.Equal(60, Application.targetFrameRate);
			Assert.Equal(0f, QualitySettings.shadowDistance);
			Tap("SettingsPanel/GraphicsTab");
			Assert.Equal("Low", Label("Terrain"));
		}

		[Fact]
		public void ControlsTabsAndSettingsSaveAndTheNextRunStartsWithThem()
		{
			World.Fresh();
			Run();
			GameObject controls = Find("SettingsPanel/ControlsTabControls");
			// On a new run the controls tab is the open one, marked with the active button colour,
			// and shifting starts automatic.
			Assert.True(controls.activeSelf);
			Assert.False(Find("SettingsPanel/GraphicsTabControls").activeSelf);
			Assert.Equal(SettingsGUI.Instance.activeColorButton, Find("SettingsPanel/ControlsTab").GetComponent<UISprite>().color);
			Assert.True(TruckMainSlave.Instance.drivetrain.automatic);

			// Switching shifting and reverse to manual changes the drivetrain at once, shows the
			// manual-shift buttons and saves the five-field ControlSettings string right away.
			Tap("SettingsPanel/ControlsTabControls/Shifting/Right");
			Tap("SettingsPanel/ControlsTabControls/Reverse/Left");
			Assert.False(TruckMainSlave.Instance.drivetrain.automatic);
			Assert.False(TruckMainSlave.Instance.drivetrain.autoReverse);
			Assert.True(Find("SettingsPanel/ControlsTabControls/Shifting/Manual").activeSelf);
			Assert.True(Find("SettingsPanel/ControlsTabControls/ShiftButtons").activeSelf);
			Assert.Equal("0|0|1|0|1", PlayerPrefs.GetString("ControlSettings"));
			// Units and music are set through the settings object rather than by taps, and are
			// only checked after the restart.
			LevelManager.Instance.settings.SetUnits((int)UnitsOfMeasure.SystemOfUnits.Metric);
			LevelManager.Instance.settings.SetMusic(0.25f);

			// Switching tabs swaps which child is active and the colours: the chosen tab's
			// background gets activeColorBg, and the other button falls back to
			// inactiveColorButton.
			Tap("SettingsPanel/GraphicsTab");
			Assert.False(controls.activeSelf);
			Assert.True(Find("SettingsPanel/GraphicsTabControls").activeSelf);
			Assert.Equal(SettingsGUI.Instance.activeColorBg, Find("SettingsPanel/GraphicsTab/Background").GetComponent<UISprite>().color);
			Assert.Equal(SettingsGUI.Instance.inactiveColorButton, Find("SettingsPanel/ControlsTab").GetComponent<UIButton>().defaultColor);

			// The restart must bring back manual shifting and reverse, metric units and a music
			// level of 0.25.
			Run();
			Assert.False(TruckMainSlave.Instance.drivetrain.automatic);
			Assert.False(TruckMainSlave.Instance.drivetrain.autoReverse);
			Assert.True(Find("SettingsPanel/ControlsTabControls/Reverse/ManualReverse").activeSelf);
			Assert.Equal(UnitsOfMeasure.SystemOfUnits.Metric, LevelManager.Instance.settings.systemOfUnits);
			Assert.Equal(0.25f, LevelManager.Instance.settings.GetMusic());
		}

		[Fact]
		public void DrivingAndEarningFeedStatisticsAndAchievementsThatLoadBackInTheChosenUnits()
		{
			World.Fresh();
			Run();
			// One second at rest, then 4 s at 50 m/s gives about 200 m, so the range of 161 to 201
			// leaves room for the truck slowing on its own.
			EngineLoop.Run(1f);
			TruckMainSlave.Instance.rigidbody.velocity = new Vector3(0f, 0f, 50f);
			EngineLoop.Run(4f);
			TruckMainSlave.Instance.rigidbody.velocity = Vector3.zero;
			MoneyManager.EarnMoney(1500);

			// Truck statistics are saved under the truck name plus "Statistics" as comma-separated
			// fields in the order of the Statistics constructor: distance, time played, money
			// spent, money earned.
			string[] truck = PlayerPrefs.GetString("XJayStatistics").Split(',');
			float meters = float.Parse(truck[0], CultureInfo.InvariantCulture);
			Assert.InRange(meters, 161f, 201f);
			// About 5 s of play in all, so the time field is checked between 3 and 6.
			Assert.InRange(float.Parse(truck[1], CultureInfo.InvariantCulture), 3f, 6f);
			// Money earned reaches both the truck statistics and the overall statistics.
			Assert.Equal("1500", truck[3]);
			Assert.Equal("1500", PlayerPrefs.GetString("OverallStatistics").Split(',')[3]);
			// 200 m and 1500 reach only the first step of each achievement row.
			Assert.True(Find("Achievements/AchievementsPanel/TruckMiles0").activeSelf);
			Assert.False(Find("Achievements/AchievementsPanel/TruckMiles1").activeSelf);
			Assert.True(Find("Achievements/AchievementsPanel/MoneyEarned0").activeSelf);
			Assert.False(Find("Achievements/AchievementsPanel/MoneyEarned1").activeSelf);
			Tap("Level/HUD/Trophy");
			Assert.True(Find("Achievements/AchievementsPanel").activeSelf);

			Run();
			// Distance is stored in meters and read in the chosen units. By default meters ×
			// 0.000621371 gives miles; after switching to metric, meters × 0.001 gives kilometers.
			// Both are checked to three decimals.
			Assert.Equal(meters * 0.000621371f, StatisticsManager.GetTruckDistanceTraveled(), 3);
			Assert.Equal(1500f, StatisticsManager.GetOverallMoneyEarned());
			LevelManager.Instance.settings.SetUnits((int)UnitsOfMeasure.SystemOfUnits.Metric);
			Assert.Equal(meters * 0.001f, StatisticsManager.GetTruckDistanceTraveled(), 3);
		}

		[Fact]
		public void GraphicsStepsWrapResolutionNeverUpscalesAndAnOlderSaveIsResetOnce()
		{
			World.Fresh();
			// NeedsResetOfSettings at 0 with a saved texture detail of 0 makes an older save; the
			// run resets it to defaults, so the row shows High.
			PlayerPrefs.SetInt("NeedsResetOfSettings", 0);
			PlayerPrefs.SetInt("SettingsTextureDetail", 0);
			Run();
			Tap("SettingsPanel/GraphicsTab");
			Assert.Equal("High", Label("TextureSize"));
			// Two DOWNs reach Low. A third wraps round to Max, which is texture limit 0, and UP
			// from Max wraps back to Low, which is limit 3.
			Tap("SettingsPanel/GraphicsTabControls/TextureSize/DOWN");
			Tap("SettingsPanel/GraphicsTabControls/TextureSize/DOWN");
			Assert.Equal("Low", Label("TextureSize"));
			Tap("SettingsPanel/GraphicsTabControls/TextureSize/DOWN");
			Assert.Equal("Max", Label("TextureSize"));
			Assert.Equal(0, QualitySettings.masterTextureLimit);
			Tap("SettingsPanel/GraphicsTabControls/TextureSize/UP");
			Assert.Equal("Low", Label("TextureSize"));
			Assert.Equal(3, QualitySettings.masterTextureLimit);
			// Two UPs from the 720 start end at Max with a height of 1080.
			Tap("SettingsPanel/GraphicsTabControls/Resolution/UP");
			Tap("SettingsPanel/GraphicsTabControls/Resolution/UP");
			Assert.Equal("Max", Label("Resolution"));
			Assert.Equal(1080, Screen.height);
			Tap("SettingsPanel/ControlsTab");

			// The reset is not done again on this run: the Low choice saved on leaving the tab
			// survives.
			Run();
			Tap("SettingsPanel/GraphicsTab");
			Assert.Equal("Low", Label("TextureSize"));
		}

		[Fact]
		public void LegacyControlSettingsAreRewrittenAndOtherFieldCountsGiveDefaults()
		{
			World.Fresh();
			// A ten-field string is cut to five fields: the first four are kept and the fifth is
			// written as 0. Shifting still starts automatic with no auto reverse.
			PlayerPrefs.SetString("ControlSettings", "2|1|1|0|9|9|9|9|9|9");
			Run();
			Assert.True(TruckMainSlave.Instance.drivetrain.automatic);
			Assert.False(TruckMainSlave.Instance.drivetrain.autoReverse);
			Assert.Equal("2|1|1|0|0", PlayerPrefs.GetString("ControlSettings"));

			// With three fields, the loader falls back to 0 for reverse and shifting and leaves
			// the saved string as it was.
			PlayerPrefs.SetString("ControlSettings", "1|1|1");
			ControlSettings settings = SaveManager.LoadControlSettings();
			Assert.Equal(new[] { 0, 0 }, new[] { settings.GetReverse(), settings.GetShifting() });
			Assert.Equal("1|1|1", PlayerPrefs.GetString("ControlSettings"));
		}

		[Fact]
		public void StatisticsRoundTripOnALocaleWithADecimalComma()
		{
			World.Fresh();
			CultureInfo culture = CultureInfo.CurrentCulture;
			// An invariant clone with comma as the decimal separator and dot as the group
			// separator.
			CultureInfo decimalComma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
			decimalComma.NumberFormat.NumberDecimalSeparator = ",";
			decimalComma.NumberFormat.NumberGroupSeparator = ".";
			try
			{
				CultureInfo.CurrentCulture = decimalComma;
				StatisticsManager.SetTruckStatistics(new Statistics(12.5f, 3600.25f, 100f, 50f));
				SaveManager.SaveStatistics("XJay");
				// Statistics are written with a dot whatever the current culture, since a comma
				// would also split the fields.
				Assert.Equal("12.5,3600.25,100,50", PlayerPrefs.GetString("XJayStatistics"));

				SaveManager.LoadTruckStatistics("XJay");
				Statistics loaded = StatisticsManager.GetTruckStatistics();
				Assert.Equal(new[] { 12.5f, 3600.25f, 100f, 50f }, new[] { loaded.distanceTraveled, loaded.timePlayed, loaded.moneySpent, loaded.moneyEarned });
			}
			finally
			{
				// The culture is set back even on failure, so later tests parse numbers as before.
				CultureInfo.CurrentCulture = culture;
			}
		}
	}
}
