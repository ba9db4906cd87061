/*
 * xUnit tests that build the menu scenes, drive them through the simulated frame loop and check
 * the results. The tests tap or press named UI objects, then run or step EngineLoop so tweens,
 * camera moves and loads can finish before asserting. They cover the splash, main menu panels,
 * garage camera views, menu sounds, patch and news values, the poll and online mode. Each test
 * starts from World.Fresh(), either directly or through MenuWithViews. State shared between tests
 * lives in static singletons and statics such as PurchaseManager.shoppingCart,
 * MoneyManager.powertrainUpgradeCosts and AudioListener.volume, and in what SaveManager stores.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using static Game.Tests.World;

namespace Game.Tests
{
	/// <summary>J1-J7: splash, main menu, garage cameras, menu sounds, patch and news, poll, online mode.</summary>
	public class MenuTests
	{
		/// <summary>
		/// Loads the whole main scene on a fresh world and runs three seconds, so the default Home
		/// item has opened and the camera rig has settled near target (0, 1, 0) before a test
		/// starts pressing items.
		/// </summary>
		static MenuCameras MenuWithViews()
		{
			World.Fresh();
			MainScene();
			EngineLoop.Run(3f);
			return MenuCameras.Instance;
		}

		/// <summary>The menus with the patch read from a file holding reply (no file when null).</summary>
		static UpdateManager MenuWithPatch(string reply)
		{
			// The temp file name carries a 32-digit Guid so parallel or repeated runs never read
			// each other's reply; with a null reply nothing is written, so the file URL points at
			// a missing file, and the URL is set before the first frame is stepped.
			MenuScene.Build();
			string patch = Path.Combine(Path.GetTempPath(), System.Guid.NewGuid().ToString("N") + "-patch.txt");
			if (reply != null)
				File.WriteAllText(patch, reply);
			UpdateManager.Instance.mainUpdateURL = "file://" + patch;
			EngineLoop.Step();
			return UpdateManager.Instance;
		}

		[Fact]
		public void SplashPlaysItsSoundThenFadesOnceAndLoadsMainScene()
		{
			// Timeline traced by the asserts: at 3 s the sound plays and the offroad sprite is
			// fully shown; at 8 s nothing is loaded yet, loadingWorld is at alpha 1 and offroad at
			// 0; by 8.5 s the fade has finished once and MainScene has loaded once.
			World.Fresh();
			PurchaseManager.shoppingCart = new PurchaseManager.ShoppingCart();
			Scenes.Register();
			int loads = 0;
			// Wraps the real scene builder in a counter, so the test can tell a double load apart
			// from a single one.
			EngineLoop.RegisterScene("MainScene", () => { loads++; Scenes.BuildMainScene(); });
			Application.LoadLevel("Splash");
			RevSplashAnimation splash = Object.FindObjectOfType<RevSplashAnimation>();
			int fades = 0;
			EventDelegate.Add(splash.loadingWorld.GetComponent<TweenAlpha>().onFinished, () => fades++);

			EngineLoop.Run(3f);
			Assert.True(splash.audio.isPlaying);
			Assert.Equal(1f, splash.offroad.GetComponent<UISprite>().alpha);
			EngineLoop.Run(5f);
			Assert.Equal(0, loads);
			Assert.Equal(1f, splash.loadingWorld.alpha);
			Assert.Equal(0f, splash.offroad.GetComponent<UISprite>().alpha);
			EngineLoop.Run(0.5f);

			Assert.Equal(1, fades);
			Assert.Equal(1, loads);
			Assert.Equal("MainScene", Application.loadedLevelName);
			Assert.NotNull(Object.FindObjectOfType<MainMenuItems>());
			// Puts the process-wide listener volume back to 1, so later tests don't inherit
			// whatever the splash left it at.
			AudioListener.volume = 1f;
		}

		[Fact]
		public void MainMenuItemOpensItsPanelAndClosesTheOthers()
		{
			// An open panel sits at local position zero; every other panel slides to x -400 with
			// its Controls hidden, and the selection highlight moves under the chosen item, 135
			// wide for Parts.
			World.Fresh();
			PurchaseManager.shoppingCart = new PurchaseManager.ShoppingCart();
			MenuScene.Build();
			EngineLoop.Step();
			Tap("MainMenu/Home");
			EngineLoop.Run(1f);
			Assert.Equal(Vector3.zero, Find("MainMenu/Home/Panel").transform.localPosition);

			Tap("MainMenu/Parts");
			EngineLoop.Run(1f);
			Assert.Equal(Vector3.zero, Find("MainMenu/Parts/Panel").transform.localPosition);
			Assert.True(Find("MainMenu/Parts/Panel/Categories/Controls").activeSelf);
			Assert.False(Find("MainMenu/Parts/Panel/Colors/Controls").activeSelf);
			Assert.Equal(-400f, Find("MainMenu/Home/Panel").transform.localPosition.x);
			Assert.False(Find("MainMenu/Home/Panel/Controls").activeSelf);
			Assert.Same(Find("MainMenu/Parts").transform, SelectedMenuItem.instance.transform.parent);
			Assert.Equal(135, SelectedMenuItem.instance.GetComponent<UISprite>().width);
		}

		[Fact]
		public void ColorChangedRecoloursEveryPanelAtItsOwnBrightness()
		{
			World.Fresh();
			MenuScene.Build();
			// The extra item has no coloured parts, so ColorChanged must get past an item with
			// nothing to recolour.
			MainMenuItems.Instance.items.Add(new GameObject("Extra").AddComponent<MainMenuItem>());    // an item without coloured parts
			EngineLoop.Step();
			// Hue and saturation come from the given colour and value from each panel's own hsvV.
			// For (0.2, 0.4, 0.8) the max channel 0.8 gives ratios 0.25, 0.5 and 1, so a panel
			// with hsvV 0.6 becomes (0.15, 0.3, 0.6); alpha is forced to 1.
			MainMenuItems.Instance.ColorChanged(new Color(0.2f, 0.4f, 0.8f, 0.5f));

			foreach (ColorMainMenuParts parts in Object.FindObjectsOfType<ColorMainMenuParts>())
			{
				foreach (UIWidget part in parts.parts)
				{
					Color c = part.color;
					Assert.Equal(parts.hsvV * 0.25f, c.r, 4);
					Assert.Equal(parts.hsvV * 0.5f, c.g, 4);
					Assert.Equal(parts.hsvV, c.b, 4);
					Assert.Equal(1f, c.a);
				}
			}
		}

		[Fact]
		public void FullCartBlocksTheBlockableItemsAndOpensTheCart()
		{
			// With an item in the cart, Trucks is blocked: the cart opens, the panel stays at
			// -400, the camera target stays put and every saved tutorial state stays true. Paint
			// is not blocked and still moves the rig to (0, 1.4, 0).
			MenuCameras cameras = MenuWithViews();
			PurchaseManager.shoppingCart.AddItemToCart(CartPurchaseType.Power, 1, 500);
			Vector3 target = cameras.target.localPosition;

			Tap("MainMenu/Trucks");
			EngineLoop.Run(1f);
			Assert.True(ShoppingCartGUI.Instance.cart.activeSelf);
			Assert.Equal(-400f, Find("MainMenu/Trucks/Panel").transform.localPosition.x);
			Assert.True(MainMenuButtons.Instance.truckTutorialIsNeeded);
			Assert.Equal("true,true,true,true,true,true", SaveManager.LoadTutorialStates());

			Assert.Equal(target, cameras.target.localPosition);
			Tap("MainMenu/Paint");
			EngineLoop.Run(3f);
			Assert.Equal(0f, Find("MainMenu/Paint/Panel").transform.localPosition.x);
			Assert.True(Vector3.Distance(new Vector3(0f, 1.4f, 0f), cameras.target.localPosition) <= 0.05f);
		}

		[Fact]
		public void MenuCameraElementMovesTheRigToItsViewAndSavesTheTutorial()
		{
			MenuCameras cameras = MenuWithViews();
			Assert.Equal(0f, Find("MainMenu/Home/Panel").transform.localPosition.x);    // the default item opened at start
			Assert.Same(Find("MainMenu/Home").transform, SelectedMenuItem.instance.transform.parent);
			Assert.True(Vector3.Distance(new Vector3(0f, 1f, 0f), cameras.target.localPosition) <= 0.05f);
			Assert.True(Find("MainMenu/Trucks/Tutorial").activeSelf);

			// The Trucks view turns the rig to about 90° across and 6° down, zooms to -10 and aims
			// at (0, 1.2, 0.5). It also hides that item's tutorial and saves false as the first
			// tutorial state.
			Tap("MainMenu/Trucks");
			EngineLoop.Run(3f);
			Assert.True(Quaternion.Angle(Quaternion.Euler(0f, 90f, 0f), cameras.horizRotation.localRotation) < 10f);
			Assert.True(Quaternion.Angle(Quaternion.Euler(6f, 0f, 0f), cameras.vertRotation.localRotation) < 1f);
			Assert.Equal(-10f, cameras.zoom.localPosition.z, 0);
			Assert.True(Vector3.Distance(new Vector3(0f, 1.2f, 0.5f), cameras.target.localPosition) <= 0.05f);
			Assert.False(Find("MainMenu/Trucks/Tutorial").activeSelf);
			Assert.Equal("false,true,true,true,true,true", SaveManager.LoadTutorialStates());

			// Reloading the main scene reads the saved states back, so only the Trucks tutorial
			// stays off while Home's stays on.
			MainScene();
			EngineLoop.Step();
			Assert.False(MainMenuButtons.Instance.truckTutorialIsNeeded);
			Assert.False(Find("MainMenu/Trucks/Tutorial").activeSelf);
			Assert.True(Find("MainMenu/Home/Tutorial").activeSelf);
		}

		[Fact]
		public void TheViewAlreadyCurrentIsIgnored()
		{
			MenuCameras cameras = MenuWithViews();
			UICamera.Notify(Find("MainMenu/Tires"), "OnPress", true);
			EngineLoop.Run(3f);
			// Moving the target by hand proves that a second press on the current view starts no
			// new move.
			cameras.target.localPosition = Vector3.zero;
			UICamera.Notify(Find("MainMenu/Tires"), "OnPress", true);
			EngineLoop.Run(1f);
			Assert.Equal(Vector3.zero, cameras.target.localPosition);

			UICamera.Notify(Find("MainMenu/Powertrain"), "OnPress", true);
			EngineLoop.Run(3f);
			Assert.True(Vector3.Distance(new Vector3(0f, 0.9f, 1.6f), cameras.target.localPosition) <= 0.05f);
		}

		[Fact]
		public void AViewAtTheTargetAlreadyReachedStillTurnsAndZooms()
		{
			MenuCameras cameras = MenuWithViews();
			// Even when the target already sits on the Tires point, the turn to 70° and 4° and the
			// zoom to -5 are still applied.
			cameras.target.localPosition = new Vector3(0.9f, 0.5f, 1.5f);    // where the Tires view looks
			UICamera.Notify(Find("MainMenu/Tires"), "OnPress", true);
			EngineLoop.Run(3f);
			Assert.True(Quaternion.Angle(Quaternion.Euler(0f, 70f, 0f), cameras.horizRotation.localRotation) < 1f);
			Assert.True(Quaternion.Angle(Quaternion.Euler(4f, 0f, 0f), cameras.vertRotation.localRotation) < 1f);
			Assert.Equal(-5f, cameras.zoom.localPosition.z, 1);
		}

		[Fact]
		public void HomeCameraDriftsInsideItsBandLookingAtTheTarget()
		{
			World.Fresh();
			MenuScene.Build();
			MenuHomeCamera home = Object.FindObjectOfType<MenuHomeCamera>();
			Vector3 start = home.transform.position;
			// 100 half-second steps give 50 s of drift: height stays within 1.4 to 6.1 and
			// distance from the origin under 25, yet the camera ends more than 1 unit from its
			// start.
			for (int i = 0; i < 100; i++)
			{
				EngineLoop.Run(0.5f);
				Assert.InRange(home.transform.position.y, 1.4f, 6.1f);
				Assert.True(Vector3.Distance(home.transform.position, Vector3.zero) < 25f);
			}
			Assert.True(Vector3.Distance(start, home.transform.position) > 1f);
			home.enabled = false;    // the drift stops; the look settles on the target
			EngineLoop.Run(2f);
			Vector3 toTarget = (MenuCameras.Instance.target.position - home.transform.position).normalized;
			Assert.True(Vector3.Angle(home.transform.forward, toTarget) < 1f);
		}

		[Fact]
		public void MenuSoundsPlayAtTheSavedMenuVolume()
		{
			World.Fresh();
			// The saved menu volume of 0.4 must reach the click, woosh, music and effects sources
			// alike.
			SaveManager.SaveVolumeMenu(0.4f);
			MenuScene.Build();
			EngineLoop.Step();
			MenuSounds sounds = MenuSounds.Instance;

			UICamera.Notify(Find("MainMenu/Paint"), "OnPress", true);
			AudioSource click = System.Array.Find(sounds.GetComponents<AudioSource>(), s => s.isPlaying && sounds.clicks.Contains(s.clip));
			Assert.Equal(0.4f, click.volume);
			UICamera.Notify(Find("MainMenu/Trucks"), "OnPress", true);
			AudioSource woosh = System.Array.Find(sounds.GetComponents<AudioSource>(), s => s.isPlaying && sounds.wooshes.Contains(s.clip));
			Assert.Equal(0.4f, woosh.volume);
			Assert.Equal(0.4f, sounds.menuMusic.volume);
			sounds.PlayIap();
			Assert.Equal(0.4f, sounds.effectsSource.volume);

			// A press at x 80 on the menu volume control saves 0.8 and applies it at once to the
			// woosh source already found.
			UICamera.lastTouchPosition = new Vector2(80f, 0f);
			UICamera.Notify(Find("SoundSettings/MenuVolume"), "OnPress", true);
			Assert.Equal(0.8f, SaveManager.LoadVolumeMenu());
			Assert.Equal(0.8f, woosh.volume);
		}

		[Fact]
		public void PatchReplacesTheValuesAndShowsTheNews()
		{
			World.Fresh();
			List<string> log = CaptureLog();
			MenuScene.Build();
			EngineLoop.Step();
			UpdateManager update = UpdateManager.Instance;

			// Expected values once the default patch is read; the test below shows the values kept
			// when no patch is read, such as level 1 at 4000 instead of 5000.
			Assert.Equal(5000, update.GetLevelCost(1));
			Assert.Equal(250, update.GetSecretMoneyValue(3));
			Assert.Equal(600, update.GetChallengeMoneyValue(2, 2));
			Assert.Equal(250, MoneyManager.powertrainUpgradeCosts[0]);
			Assert.Equal(363, MoneyManager.powertrainUpgradeCosts[3]);
			Assert.True(Find("News/Grid/NewsButton1").activeSelf);
			Assert.False(Find("News/Grid/NewsButton2").activeSelf);
			Assert.Equal(new Vector3(0f, -120f, 0f), Find("News/Grid/NewsButton3").transform.localPosition);
			Assert.Equal("Timed races now pay more on every level.", Find("News/Grid/NewsButton1/Content").GetComponent<UILabel>().text);

			// A news click logs the analytics line with the URL first, and the very next log line
			// is the OpenURL call.
			UICamera.Notify(Find("News/Grid/NewsButton3"), "OnClick", null);
			int report = log.FindIndex(l => l.StartsWith("Analytics: NewsClicked") && l.EndsWith("https://example.com/news/poll"));
			Assert.True(report >= 0);
			Assert.Equal("OpenURL: https://example.com/news/poll", log[report + 1]);
		}

		[Theory]
		[InlineData(null)]
		[InlineData("Service unavailable")]
		public void PatchThatFailsOrHoldsNoJsonKeepsTheInspectorValues(string reply)
		{
			World.Fresh();
			// Zeroed costs stand for a start with nothing loaded, so the 200 and 340 checked below
			// must be filled in even though the patch is missing or unreadable.
			MoneyManager.powertrainUpgradeCosts = new int[30];    // as a new run of the game starts
			MenuWithPatch(reply);

			Assert.Equal(4000, UpdateManager.Instance.GetLevelCost(1));
			Assert.Equal(200, MoneyManager.powertrainUpgradeCosts[0]);
			Assert.Equal(340, MoneyManager.powertrainUpgradeCosts[3]);
			Assert.Equal("Welcome to the garage.", Find("News/Grid/NewsButton0/Content").GetComponent<UILabel>().text);
			Assert.False(Find("News/Grid/NewsButton1").activeSelf);
		}

		[Fact]
		public void PatchWithoutLevelValuesLeavesThemToTheInspector()
		{
			World.Fresh();
			// The patch holds levelCosts but no levelValues: level 1 costs 7000 from the patch,
			// while the secret money falls back to 125 instead of the default patch's 250.
			UpdateManager update = MenuWithPatch("{\"newsContent\": [], \"levelCosts\": [0, 7000], \"powertrainPricings\": {\"steps\": 1}}");
			Assert.Equal(7000, update.GetLevelCost(1));
			Assert.Equal(125, update.GetSecretMoneyValue(3));
		}

		[Fact]
		public void LevelCostFallsBackByTheLevelCostsOfThePatch()
		{
			World.Fresh();
			MenuScene.Build();
			EngineLoop.Step();
			UpdateManager update = UpdateManager.Instance;
			// With three costs, level 3 is past the end and falls back to 25000, while level 2
			// reads 9000. With four costs, level 3 reads 11000 even though levelValues now holds
			// only two entries, and its secret money falls back to 125.
			update.rlPatch.levelCosts = new[] { 0, 7000, 9000 };
			Assert.Equal(25000, update.GetLevelCost(3));
			Assert.Equal(9000, update.GetLevelCost(2));

			update.rlPatch.levelCosts = new[] { 0, 7000, 9000, 11000 };
			update.rlPatch.levelValues = new LevelObjectiveValues[2] { update.rlPatch.levelValues[0], update.rlPatch.levelValues[1] };
			Assert.Equal(11000, update.GetLevelCost(3));
			Assert.Equal(125, update.GetSecretMoneyValue(3));
		}

		[Fact]
		public void PollVoteIsReportedAndThanksShowOnTheNextRun()
		{
			string prefs = World.Fresh();
			List<string> log = CaptureLog();
			MenuScene.Build();
			EngineLoop.Step();
			Assert.True(Find("Poll/Question").activeSelf);
			Assert.False(Find("Poll/ThankYou").activeSelf);

			// A vote logs the poll number and truck, then swaps the question buttons for the
			// thank-you.
			UICamera.Notify(Find("Poll/Hauler"), "OnClick", null);
			Assert.Contains("Analytics: PollClicked poll=1 truck=Hauler", log);
			Assert.True(Find("Poll/ThankYou").activeSelf);
			Assert.False(Find("Poll/Hauler").activeSelf);

			// Reset clears the scene but keeps saved state, which is how the next build knows the
			// vote was cast.
			EngineLoop.Reset();
			MenuScene.Build();
			EngineLoop.Step();
			Assert.False(Find("Poll/Question").activeSelf);
			Assert.True(Find("Poll/ThankYou").activeSelf);
			Assert.False(Find("Poll/Crawler").activeSelf);
		}

		[Fact]
		public void OnlineModeShowsTheNoticeBeforeConnecting()
		{
			World.Fresh();
			MenuScene.Build();
			EngineLoop.Step();
			OnlineMode online = Object.FindObjectOfType<OnlineMode>();
			UILabel status = Find("OnlineMode/Status").GetComponent<UILabel>();

			// The first switch to online shows the notice instead of connecting, so the status
			// still reads Offline.
			Tap("OnlineMode/OnlineToggle");
			EngineLoop.Run(0.5f);
			Assert.Equal(1f, Find("OnlineMode/Notice").GetComponent<UISprite>().alpha);
			Assert.Equal("Offline", status.text);
			// Two taps leave the check hidden as it started, and the third shows it, so the notice
			// is marked not to show again before Connect.
			Tap("OnlineMode/Notice/DontShowAgain");
			Tap("OnlineMode/Notice/DontShowAgain");
			Assert.False(online.dontShowAgainCheck.gameObject.activeSelf);
			Tap("OnlineMode/Notice/DontShowAgain");
			Assert.True(online.dontShowAgainCheck.gameObject.activeSelf);
			Tap("OnlineMode/Notice/Connect");
			EngineLoop.Run(0.5f);
			Assert.Equal("Online", status.text);
			Assert.False(Find("OnlineMode/Notice").activeSelf);

			// Because the notice was marked not to show again, later toggles switch straight
			// between Offline and Online without it.
			Tap("OnlineMode/OnlineToggle");
			Assert.Equal("Offline", status.text);
			Tap("OnlineMode/OnlineToggle");
			Assert.Equal("Online", status.text);
			Assert.False(Find("OnlineMode/Notice").activeSelf);
		}
	}
}
