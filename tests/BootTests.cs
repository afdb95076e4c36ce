/*
 * Drives the game's boot through a simulated engine: each test starts the program, runs fixed 1/30
 * s frames, then checks the loaded scene name, the application's profile, the saved prefs string
 * and Engine.exceptions. BuildScene is the hook the engine calls on each scene load. It hands most
 * scenes to Program.BuildScene, then adds the preloader, login or level content these tests touch.
 * It stores those objects in the fields below so a test can reach them after a frame has loaded
 * the scene. Tests that call Boot keep the default loader and get no such content.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using Xunit;

/// <summary>
/// The boot: the preloader's splashes, the saved profile loaded, saved, reset and read back, the
/// main (login) scene, and scenes changed through load_level.
/// </summary>
public class BootTests : EngineTest
{
	/// <summary>
	/// Copied into the loading scene's LoadingController.SkipMainScene by BuildScene. It stays true
	/// except in the login tests, which set it false before booting so the boot stops in the main
	/// scene.
	/// </summary>
	bool m_skipMainScene = true;
	/// <summary>
	/// Set by BuildScene when the preloader scene loads. The preloader test later sees it compare
	/// equal to null once the object is destroyed after the title scene arrives.
	/// </summary>
	PreloaderController m_preloader;
	LoginScreen m_login;
	/// <summary>
	/// The login button's label, the guest button's label and the warning label, in that order, as
	/// BuildScene makes them for the main scene.
	/// </summary>
	UILabel[] m_loginLabels;

	[Fact]
	public void BootLoadsTheSavedProfileAndGoesToTheTitleScene()
	{
		// Written to the prefs before the boot, so the boot has a saved profile to read; 1234
		// credits and a played tutorial are the values checked below.
		SaveProfile(1234, true);

		// Boot keeps the engine's own scene loader, so none of this class's scene content is
		// built; five frames reach the title scene.
		Boot();

		Assert.Equal(Program.TitleScene, Application.loadedLevelName);
		OmniverseProfile profile = OmniverseEntity.m_application.Controller.Profile.Data;
		Assert.Equal(1234, profile.Money.Credits);
		Assert.True(profile.PlayedTutorial);
		// An empty list means no script threw during the frames run.
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void EachSceneWakesWithOneLocalizationAndRunsItsControllerByName()
	{
		BootWithScenes();
		AssertWoke(Program.TitleScene);

		// LoadLevel passes through the load_level scene for one frame, and the target arrives two
		// frames later; AssertWoke checks each stop for a single localization object under the
		// application.
		OmniverseEntity.m_application.LoadLevel("comic_intro");
		Frames(1);
		AssertWoke("load_level");
		Frames(2);
		AssertWoke("comic_intro");
		Assert.True(OmniverseEntity.m_application.GetComponent<TransitionController>().enabled);

		// A copy of the NGUI fade without its sprite removes itself and leaves the fade to the scene's.
		Engine.sceneLoader += p_scene => new GameObject("copy").AddComponent<TransitionControllerNGUI>();
		// The handler added above runs after BuildScene on every later load. With false as the
		// second argument, the level is already loaded after two frames and no load_level stop is
		// checked.
		OmniverseEntity.m_application.LoadLevel("forest_2.3", false);
		Frames(2);
		AssertWoke("forest_2.3");
		// A freshly entered level is expected to run with an XP multiplier of exactly 1.
		Assert.Equal(1, OmniverseEntity.m_application.Controller.Game.XpMultiplier);
		// A level fades in with the NGUI fade and switches the other one off.
		Assert.False(OmniverseEntity.m_application.GetComponent<TransitionController>().enabled);
		UISprite fade = OmniverseEntity.m_application.GetComponentInChildren<UISprite>();
		Assert.True(fade.enabled);
		// Thirty-one frames of 1/30 s is just over a second, after which the fade sprite is
		// expected to be disabled.
		Frames(31);
		Assert.False(fade.enabled);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void UnreadableSavedProfileStartsFresh()
	{
		// A JSON object cut off partway, so the saved profile cannot be parsed.
		PlayerPrefs.SetString("OmniverseProfile", "{\"Money\":{\"Credits\":5");
		PlayerPrefs.Save();

		Boot();

		Assert.Equal(Program.TitleScene, Application.loadedLevelName);
		OmniverseProfile profile = OmniverseEntity.m_application.Controller.Profile.Data;
		// Zero credits and 11 gems are the starting values the boot falls back to. The round-trip
		// test's 36 gems is the same 11 plus the 25 it adds.
		Assert.Equal(0, profile.Money.Credits);
		Assert.Equal(11, profile.Money.Gems);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void SavedProfileComesBackTheSameOnTheNextStart()
	{
		BootWithScenes();
		OmniverseApplication application = OmniverseEntity.m_application;
		OmniverseProfile profile = application.Controller.Profile.Data;
		profile.PlayedTutorial = true;
		profile.PlayedShopTutorial = true;
		profile.Money.Credits = 350;
		profile.GemsPurchased += 25;
		profile.Money.Gems += 25;
		// Both the owned-form list and the alien slot are filled, because the asserts read them
		// separately: AlienForms for ownership and AlienSlots[0] for the alien placed.
		profile.AlienForms.Add(CharacterType.XLR8);
		profile.AddAlien(CharacterType.XLR8);
		profile.AddToBen10AttackCards(AttackType.SpecialA2, 3);
		profile.ConsumableSlots[1].State = Slot.States.Empty;
		profile.AddToLevelScore(LevelID.Forest2_2, 4200);
		application.Controller.Profile.Sound = false;
		application.Controller.Profile.BigHeadMode = true;
		// Notified twice, so after the restart the Brainpower entry is expected at step 2.
		application.Controller.Achievement.Notify(GameEventType.BeatPuzzle);
		application.Controller.Achievement.Notify(GameEventType.BeatPuzzle);
		// Loading a level saves the profile. No frame runs before the reset, so the save has
		// already happened within this call.
		application.LoadLevel("level_selection");
		// Kept before the reset so the restarted profile's achievement string can be compared as
		// it stands.
		string achievements = profile.Achievements;

		// The second boot reads the prefs that the first one wrote, as every assert below expects.
		Engine.Reset();
		BootWithScenes();

		application = OmniverseEntity.m_application;
		profile = application.Controller.Profile.Data;
		Assert.Equal(350, profile.Money.Credits);
		Assert.Equal(36, profile.Money.Gems);
		Assert.Equal(25, profile.GemsPurchased);
		Assert.Contains(CharacterType.XLR8, profile.AlienForms);
		Assert.Equal(CharacterType.XLR8, profile.AlienSlots[0].Alien);
		Assert.Equal(3, profile.GetBen10AttackCardAmount(AttackType.SpecialA2));
		Assert.Equal(Slot.States.Empty, profile.ConsumableSlots[1].State);
		Assert.Equal(4200, profile.GetLevelScore(LevelID.Forest2_2));
		Assert.False(application.Controller.Profile.Sound);
		Assert.True(application.Controller.Profile.BigHeadMode);
		Assert.Equal(achievements, profile.Achievements);
		Assert.Equal(2, application.Controller.Achievement.AchievementList.Find(a => a is Brainpower).Step);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void ResetProfileFromALevelGivesTheStartingProfileAndBootsAgain()
	{
		BootWithScenes();
		OmniverseApplication application = OmniverseEntity.m_application;
		OmniverseProfile profile = application.Controller.Profile.Data;
		profile.PlayedTutorial = true;
		profile.Money.Credits = 900;
		profile.GemsPurchased += 40;
		profile.AlienForms.Add(CharacterType.FourArms);
		profile.AddAlien(CharacterType.FourArms);
		profile.ProtoTools.Add(ProtoToolType.Sword);
		profile.CurrentProtoTool = ProtoToolType.Sword;
		// The reset confirmation is used from inside a level, so forest_2.1 is entered first.
		application.LoadLevel("forest_2.1", false);
		Frames(2);

		// A card view holding this one alien card is handed to the game, so the reset can be seen
		// to block the card (fourArms.Blocked below).
		AlienCard fourArms = ScriptableObject.CreateInstance<AlienCard>();
		fourArms.Type = CharacterType.FourArms;
		GameCardView cards = new GameObject("cards").AddComponent<GameCardView>();
		cards.AlienCardList = new List<GameCard> { fourArms };
		// The chained assignment gives all four lists the same empty list instance.
		cards.AttackCardList = cards.PrototoolCardList = cards.ConsumableCardList = cards.TrinketCardList = new List<GameCard>();
		application.Game.Card = cards;
		GameObject confirmation = new GameObject("reset_profile");
		confirmation.AddComponent<UIAnchor>();
		confirmation.AddComponent<ResetProfileConfirmation>();
		// SendMessage calls ResetProfileClick by name on the components of the confirmation
		// object.
		confirmation.SendMessage("ResetProfileClick");
		// Eight frames cover the reset and the boot back to the title scene.
		Frames(8);

		Assert.Equal(Program.TitleScene, Application.loadedLevelName);
		Assert.True(fourArms.Blocked);
		profile = OmniverseEntity.m_application.Controller.Profile.Data;
		Assert.Equal(0, profile.Money.Credits);
		// Gems come back as 40, the amount added to GemsPurchased above, not the 11 of a fresh
		// profile.
		Assert.Equal(40, profile.Money.Gems);
		Assert.False(profile.PlayedTutorial);
		Assert.Empty(profile.AlienForms);
		// A reset profile opens only the first slot of each row: one of five alien slots, one of
		// three attack slots and one of four consumable slots.
		Assert.Equal(new[] { Slot.States.Empty, Slot.States.Locked, Slot.States.Locked, Slot.States.Locked, Slot.States.Locked }, System.Array.ConvertAll(profile.AlienSlots, s => s.State));
		Assert.Equal(new List<ProtoToolType> { ProtoToolType.Whip }, profile.ProtoTools);
		Assert.Equal(ProtoToolType.Whip, profile.CurrentProtoTool);
		Assert.Equal(10, profile.GetBen10AttackCardAmount(AttackType.SpecialA1));
		Assert.Equal(10, profile.GetRookAttackCardAmount(AttackType.SpecialA1));
		Assert.Equal(new[] { Slot.States.Filled, Slot.States.Locked, Slot.States.Locked }, System.Array.ConvertAll(profile.Ben10AttackSlots, s => s.State));
		Assert.Equal(AttackType.SpecialA1, profile.RookAttackSlots[0].Type);
		Assert.Equal(9, profile.GetConsumableAmount(ConsumableID.Hp50));
		Assert.Equal(new[] { Slot.States.Empty, Slot.States.Locked, Slot.States.Locked, Slot.States.Locked }, System.Array.ConvertAll(profile.ConsumableSlots, s => s.State));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void LoadLevelSavesAndGoesThroughLoadLevelIntoTheLevelAndBackToTheTitle()
	{
		BootWithScenes();
		OmniverseApplication application = OmniverseEntity.m_application;
		application.Controller.Profile.Data.PlayedTutorial = true;
		application.Controller.Profile.Data.Money.Credits = 777;

		// World and level index pick the scene. The world theory below maps Undertown 6 to
		// undertown_3.7, so index 1 gives undertown_3.2.
		application.LoadLevel(WorldID.Undertown, 1);
		Frames(1);

		Assert.Equal("load_level", Application.loadedLevelName);
		// TargetLevel.From holds the scene the load started from.
		Assert.Equal(Program.TitleScene, TargetLevel.From);
		// One frame into the load, the prefs already hold the changed credits.
		Assert.Contains("\"Credits\":777", PlayerPrefs.GetString("OmniverseProfile"));
		Frames(2);
		Assert.Equal("undertown_3.2", Application.loadedLevelName);
		Assert.Equal(GameController.GameStates.Running, application.Controller.Game.State);

		// The string "lab" passed here comes out in TargetLevel.Args once the title scene has
		// loaded.
		application.LoadLevel(Program.TitleScene, true, "lab");
		Frames(3);

		Assert.Equal(Program.TitleScene, Application.loadedLevelName);
		Assert.Equal("undertown_3.2", TargetLevel.From);
		Assert.Equal(new List<string> { "lab" }, TargetLevel.Args);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void PreloaderShowsItsSplashesInTurnThenLoadsTheGameAndGoesOnceTheTitleHasLoaded()
	{
		Program.Boot();
		Engine.sceneLoader = BuildScene;
		// The preloader is loaded by hand on the Android platform, with BuildScene giving it two
		// splashes of 2 s and 1 s.
		Application.platform = RuntimePlatform.Android;
		Application.LoadLevel("preloader");
		Frames(2);
		GameObject first = m_preloader.splashes[0].Splash, second = m_preloader.splashes[1].Splash;
		Assert.True(first.activeSelf);
		Assert.False(second.activeSelf);

		// Sixty-five more frames (about 2.2 s) pass the first splash's 2 s, so the second splash
		// shows while the loading gizmo stays hidden.
		Frames(65);
		Assert.False(first.activeSelf);
		Assert.True(second.activeSelf);
		Assert.False(m_preloader.LoadingGizmo.activeSelf);

		while (Application.loadedLevelName == "preloader" && Time.time < 10f) Frames(1);
		// The loop above stops at a 10 s game-time cap or when the preloader hands over to the
		// loading scene, which shows the gizmo.
		Assert.Equal("loading", Application.loadedLevelName);
		Assert.True(m_preloader.LoadingGizmo.activeSelf);
		Frames(1);
		Assert.Equal(Program.TitleScene, Application.loadedLevelName);
		// The preloader object survives the first frame of the title scene and is gone one frame
		// later.
		Assert.True(m_preloader != null);
		Frames(1);
		Assert.True(m_preloader == null);
		Assert.Empty(Engine.exceptions);
	}

	[Theory]
	[InlineData(false, Program.TutorialScene)]
	[InlineData(true, Program.TitleScene)]
	public void MainSceneShowsTheLoginAfterTheMovieAndTheGuestGoesOnByTheTutorial(bool p_playedTutorial, string p_scene)
	{
		// The saved tutorial flag picks where the guest lands: the tutorial scene when false, the
		// title scene when true.
		SaveProfile(0, p_playedTutorial);
		// Keeps BuildScene from telling the loading controller to skip the main scene.
		m_skipMainScene = false;

		BootWithScenes();

		// No tables are filled, and the labels hold their keys as text.
		Assert.Equal(new[] { "text_Login", "text_PlayAsGuest", "text_LoginWarning" }, System.Array.ConvertAll(m_loginLabels, p_label => p_label.text));
		Assert.Equal("main", Application.loadedLevelName);

		m_login.SendMessage("OnGuestClick");
		Frames(3);
		Assert.Equal("main", TargetLevel.From);
		Assert.Equal(p_scene, Application.loadedLevelName);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void LoginCallsTheWebPageAndTheGameGoesOn()
	{
		SaveProfile(0, true);
		m_skipMainScene = false;
		Program.Boot();
		Engine.sceneLoader = BuildScene;
		List<string> calls = new List<string>();
		// Each external call is recorded as function(args), so the page call can be compared as
		// one string.
		Application.externalCallHandler = (p_function, p_args) => calls.Add(p_function + "(" + string.Join(",", p_args) + ")");
		Frames(3);
		Assert.Equal("main", Application.loadedLevelName);

		m_login.SendMessage("OnLoginClick");
		Frames(3);

		// Logging in makes exactly one page call and leaves the game in main.
		Assert.Equal(new[] { "AchievementModule.onOpenWindow(login)" }, calls);
		Assert.Equal("main", Application.loadedLevelName);

		// The game goes on once the profile loader reports back.
		Frames(60);
		Assert.Equal(Program.TitleScene, Application.loadedLevelName);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void ProfileLoaderReportsNotLoggedInWhenThePageIsSilentOrGivesNoAUTHpassAndWhenTheServiceHasNoAddress()
	{
		Boot();
		List<bool> reports = new List<bool>();
		// Each report is the flag the loader passes; all three expected are false.
		ProfileLoader.Instance.OnProfileLoaded += reports.Add;

		ProfileLoader.Instance.LoadProfile();
		Frames(40);
		Assert.Equal(new[] { false }, reports);

		// Within five seconds of the last load a new one is not started.
		ProfileLoader.Instance.LoadProfile();
		Frames(40);
		Assert.Equal(new[] { false }, reports);

		// The page's cookies (a value may end in '=' padding), first with the service at an address
		// but no AUTHpass, then with all three and no address: neither time is the profile fetched.
		GameObject page = GameObject.Find("ProfileController");
		// A temporary file holds the current profile wrapped as version 2 data. The first round
		// addresses it by its file URI and the second by an empty address.
		string service = System.IO.Path.GetTempFileName();
		System.IO.File.WriteAllText(service, "{\"version\":2,\"data\":" + JsonMapper.ToJson(OmniverseEntity.m_application.Controller.Profile.Data) + "}");
		foreach (string address in new[] { new System.Uri(service).AbsoluteUri, "" })
		{
			Singleton<GameConfiguration>.Instance.LoadFromXml("<server-configuration><server-base-address>" + address + "</server-base-address></server-configuration>");
			// One hundred sixty frames (over five seconds) clear the wait between loads before the
			// next LoadProfile.
			Frames(160);
			ProfileLoader.Instance.LoadProfile();
			page.SendMessage("LoginCheckResult", "LOGGED");
			page.SendMessage("AuthorizationCheckResult", "AUTHORIZED");
			page.SendMessage("TEGidResult", "TEGid=dGVnMQ==");
			page.SendMessage("AuthIdResult", "authid=id");
			page.SendMessage("AuthPassResult", address == "" ? "authpass=pass" : "authpass=");
			Frames(3);
		}
		System.IO.File.Delete(service);
		Assert.Equal(new[] { false, false, false }, reports);
		// The id is kept as sent, padding included, even though no login results.
		Assert.Equal("dGVnMQ==", ProfileController.TEGid);
		Assert.False(ProfileController.IsLogged);
		Assert.Empty(Engine.exceptions);
	}

	[Theory]
	[InlineData(WorldID.Forest, 0, "forest_2.1")]
	[InlineData(WorldID.Undertown, 6, "undertown_3.7")]
	[InlineData(WorldID.Fire, 2, "fire_4.3")]
	[InlineData(WorldID.Diamond, 4, "diamond_5.5")]
	[InlineData(WorldID.Ship, 2, "ship_6.3")]
	[InlineData(WorldID.ShipTutorial, 5, "ship_1.1")]
	[InlineData(WorldID.Ship, 3, "level_selection")]
	public void LoadLevelOfAWorldAsksForItsScene(WorldID p_world, int p_level, string p_scene)
	{
		Boot();

		OmniverseEntity.m_application.LoadLevel(p_world, p_level);

		// Only the requested target is checked, so no frames run. Ship with index 3 asks for
		// level_selection rather than a ship scene.
		Assert.Equal(p_scene, TargetLevel.Target);
	}

	[Theory]
	[InlineData("comic_end", LevelID.Ship6_3)]
	[InlineData("ship_4.1", LevelID.Ship4_1)]
	[InlineData("nowhere", LevelID.Forest2_1)]
	public void SceneNamesMapToLevelsAndUnknownOnesToTheFirst(string p_scene, LevelID p_level)
	{
		// ToLevelID is static and needs no boot. comic_end maps to Ship6_3, and an unknown name
		// falls back to Forest2_1.
		Assert.Equal(p_level, OmniverseApplication.ToLevelID(p_scene));
	}

	/// <summary>
	/// Money gets an object before Reset runs. The credits and tutorial flag then overwrite the
	/// reset values, and the JSON goes under the OmniverseProfile key that the boot reads.
	/// </summary>
	static void SaveProfile(int p_credits, bool p_playedTutorial)
	{
		OmniverseProfile saved = ScriptableObject.CreateInstance<OmniverseProfile>();
		saved.Money = new OmniverseProfileController.Money();
		saved.Reset();
		saved.Money.Credits = p_credits;
		saved.PlayedTutorial = p_playedTutorial;
		PlayerPrefs.SetString("OmniverseProfile", JsonMapper.ToJson(saved));
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Puts a fresh engine in the state of a first start and boots it, each scene loading with the
	/// content that these jobs reach.
	/// </summary>
	void BootWithScenes()
	{
		Program.Boot();
		// Set before any frame runs, so every scene of this boot is built through BuildScene.
		Engine.sceneLoader = BuildScene;
		Frames(5);
	}

	/// <summary>
	/// The scene's application object, then its content: the login screen of the main scene, a
	/// level's game view. The preloader scene holds only the preloader with its splashes.
	/// </summary>
	void BuildScene(string p_scene)
	{
		// The preloader gets only test-built content and returns before Program.BuildScene.
		if (p_scene == "preloader")
		{
			m_preloader = new GameObject("preloader").AddComponent<PreloaderController>();
			// Both splashes start inactive; the preloader test expects the first one active after
			// two frames.
			m_preloader.splashes = new[] { Splash("splash_1", 2f), Splash("splash_2", 1f) };
			m_preloader.LoadingGizmo = Widget<UISprite>(m_preloader, "loading_gizmo").gameObject;
			m_preloader.LoadingGizmo.SetActive(false);
			return;
		}
		// Other scenes first get the program's own content, which the branches below add to or
		// adjust.
		Program.BuildScene(p_scene);
		if (p_scene == "loading")
		{
			// The loading controller is looked up after Program.BuildScene has made the scene's
			// objects.
			Object.FindObjectOfType<LoadingController>().SkipMainScene = m_skipMainScene;
		}
		else if (p_scene == "main")
		{
			LoginScreen login = m_login = new GameObject("login").AddComponent<LoginScreen>();
			login.gameObject.AddComponent<TweenAlpha>();
			m_loginLabels = new[] { Widget<UILabel>(Widget<UIButton>(login, "login_btn"), "Label"), Widget<UILabel>(Widget<UIButton>(login, "guest_btn"), "Label"), Widget<UILabel>(login, "warning") };
			Object.FindObjectOfType<MainController>().LoginUI = login;
		}
		else if (p_scene.Contains("."))
		{
			// Any scene name containing a dot is treated as a level and gets a game view.
			new GameObject("game").AddComponent<GameView>();
		}
	}

	PreloaderController.SplashScreen Splash(string p_name, float p_seconds)
	{
		GameObject splash = Widget<UITexture>(m_preloader, p_name).gameObject;
		splash.SetActive(false);
		return new PreloaderController.SplashScreen { Splash = splash, Time = p_seconds };
	}

	static T Widget<T>(Component p_parent, string p_name) where T : Component
	{
		// Makes a child named p_name under p_parent, adds one T component and returns that
		// component.
		GameObject widget = new GameObject(p_name);
		widget.transform.parent = p_parent.transform;
		return widget.AddComponent<T>();
	}

	/// <summary>
	/// The scene has loaded and woken its own application with the one localization object.
	/// </summary>
	static void AssertWoke(string p_scene)
	{
		Assert.Equal(p_scene, Application.loadedLevelName);
		Object[] localizations = Object.FindObjectsOfType(typeof(LocalizationBen10));
		// Assert.Single fails on zero or several localization objects, so a scene change that left
		// an old one behind fails here.
		LocalizationBen10 localization = Assert.IsType<LocalizationBen10>(Assert.Single(localizations));
		Assert.Equal("localization", localization.name);
		Assert.Same(OmniverseEntity.m_application.transform, localization.transform.parent);
	}
}
