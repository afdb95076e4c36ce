/*
 * Builds by hand the UI objects of the menu scenes (camera, main menu with its screen prefabs,
 * modal dialogs and a game view), then drives them through SendMessage and public calls and checks
 * the visible state, the profile, PlayerPrefs and the scene loads that result. Scene() builds the
 * UI once and subscribes BuildUI to later scene loads, so m_menu and m_modals follow whichever
 * scene was built last. The static helpers put each component on the path its screen looks up,
 * with the same child names. Level tests use the base class's running level instead and add only
 * the pieces they need.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The menus: the title screen, moving between screens, settings, the profile reset, the dialogs,
/// the CN menu and its web view, the credits, the pause in a level and the end of the game.
/// </summary>
public class MenuTests : LevelTest
{
	/// <summary>
	/// Set again by each BuildUI call, so after a scene reload it refers to the new scene's menu,
	/// not the destroyed one.
	/// </summary>
	MainMenuScreen m_menu;
	/// <summary>
	/// Reassigned together with m_menu; tests that reload a scene read dialogs through this field
	/// to reach the rebuilt ones.
	/// </summary>
	ModalsView m_modals;

	#region Scene
	/// <summary>
	/// The object at p_path under p_root (each missing step made), with a component of each type.
	/// </summary>
	static GameObject Node(GameObject p_root, string p_path, params Type[] p_types)
	{
		// Reuses an existing object on the path, so a second call with the same path adds more
		// components to the same object instead of making a sibling.
		GameObject __node = EngineTest.Node(p_root, p_path);
		foreach (Type __type in p_types) __node.AddComponent(__type);
		return __node;
	}

	/// <summary>
	/// Adds T last, after the listed components, and returns it so the caller can set its fields
	/// directly.
	/// </summary>
	static T Add<T>(GameObject p_root, string p_path, params Type[] p_types) where T : Component
	{
		return Node(p_root, p_path, p_types).AddComponent<T>();
	}

	/// <summary>
	/// A dialog as the scene holds them: anchored, its content a panel that scales and fades in.
	/// </summary>
	static T Dialog<T>(GameObject p_parent, string p_name, bool p_active = false) where T : Component
	{
		// Dialogs start inactive unless asked, which is why tests check activeSelf to see whether
		// a Show or a close click took effect.
		GameObject __go = Node(p_parent, p_name, typeof(UIAnchor));
		__go.SetActive(p_active);
		Node(__go, "content", typeof(UIPanel), typeof(TweenScale), typeof(TweenAlpha));
		return __go.AddComponent<T>();
	}

	/// <summary>
	/// A blocking dialog: its message and its OK, Yes and No buttons.
	/// </summary>
	static T Blocking<T>(GameObject p_parent, string p_name) where T : GenericBlocking
	{
		// Every label part gets a UILocalize as well as a UILabel, because tests read the localize
		// key (for example message_gameSaved) rather than the shown text.
		T __dialog = Dialog<T>(p_parent, p_name);
		// The ok, yes and no buttons exist only as parents of these labels; tests check their
		// active state to see which buttons a mode shows.
		foreach (string __part in new[] { "content/message", "content/ok/Label", "content/yes/Label", "content/no/Label" }) Node(__dialog.gameObject, __part, typeof(UILabel), typeof(UILocalize));
		return __dialog;
	}

	static GameObject Prefab(string p_name, params Type[] p_types)
	{
		// Components come from the type list in order; callers then add children and the screen
		// component itself.
		GameObject __prefab = Engine.CreatePrefab(p_name);
		foreach (Type __type in p_types) __prefab.AddComponent(__type);
		return __prefab;
	}

	/// <summary>
	/// Puts the menu scenes' UI in place now and on each later load, as their scene files would.
	/// </summary>
	void Scene()
	{
		PlayGameServices.Reset();
		BuildUI(Application.loadedLevelName);
		// The subscription is never removed, so calling Scene twice in one test would build every
		// later scene's UI twice; tests that call BuildUI directly rebuild by hand after each
		// load.
		Engine.sceneLoader += BuildUI;
	}

	/// <summary>
	/// The UI root of a scene: its camera, the main menu with its screen prefabs and the modals.
	/// </summary>
	void BuildUI(string p_scene)
	{
		// The loader scenes get no UI, so tests can wait in load_level without menu objects in the
		// way.
		if (p_scene == "loading" || p_scene == "load_level") return;
		new GameObject("playhaven").AddComponent<PlayHavenManager>();
		GameObject ui = new GameObject("ui");
		// The root stays inactive while the tree is filled, so in Unity no added component wakes
		// before its children and the fields set through Program.Set exist; it is switched on at
		// the end.
		ui.SetActive(false);
		ui.AddComponent<UIView>();
		Camera camera = Node(ui, "camera", typeof(UICamera)).AddComponent<Camera>();
		camera.orthographic = true;
		// An orthographic size of 1 makes the view 2 units high and, at 1024x768, 8/3 units wide;
		// the web page collider below is measured in those units.
		camera.orthographicSize = 1f;

		GameObject menu = Node(ui, "menu", typeof(UIEventListener));
		foreach (string __anchor in new[] { "left_anchor", "right_anchor", "top_right_anchor", "top_left_anchor" }) Node(menu, __anchor, typeof(UIAnchor));
		foreach (string __button in new[] { "right_anchor/buttons/deck_setup", "right_anchor/buttons/azmuth", "right_anchor/buttons/level_selection", "right_anchor/buttons/achievements", "left_anchor/buttons/settings" })
		{
			// The selected child is made before the button component goes on its parent, which
			// already exists then through this first call.
			Node(menu, __button + "/selected");
			Node(menu, __button, typeof(MenuButton));
		}
		// These two calls reuse the buttons parents made by the loop and add the panel and tween
		// to them.
		Node(menu, "right_anchor/buttons", typeof(UIPanel), typeof(TweenPosition));
		Node(menu, "left_anchor/buttons", typeof(UIPanel), typeof(TweenPosition));
		Node(menu, "right_anchor/buttons/achievements/alert", typeof(UISprite), typeof(TweenColor));
		Node(menu, "right_anchor/play", typeof(TweenPosition));
		Node(menu, "top_right_anchor/pause_button/alert");
		Node(menu, "top_right_anchor/pause_button", typeof(UIImageButton), typeof(TweenPosition));
		Node(menu, "top_right_anchor/fullscreen_button", typeof(UIButton), typeof(TweenPosition));
		Node(menu, "top_right_anchor/audio_button", typeof(UIButton), typeof(TweenPosition));
		Node(menu, "top_left_anchor/back");
		Node(menu, "saving_gizmo");
		Node(menu, "_TransitionSprite", typeof(UIAnchor), typeof(UIStretch));
		Node(menu, "screen", typeof(UIPanel));
		Node(menu, "screen/center_anchor", typeof(UIAnchor));
		Add<MeshRenderer>(menu, "screen/center_anchor/scale/background_circuit").sharedMaterial = new Material();
		Node(menu, "screen/header", typeof(UIAnchor));
		Node(menu, "screen/header/content/money/credits", typeof(UILabel));
		Node(menu, "screen/header/content/money/gems", typeof(UILabel));
		Node(menu, "screen/header/content/screen_name/Label", typeof(UILabel), typeof(UILocalize));
		m_menu = menu.AddComponent<MainMenuScreen>();
		// The menu gets its screens as prefabs; the settings, deck setup and title objects it
		// makes from them are later destroyed on leaving, as the tests show by comparing them with
		// null.
		Program.Set(m_menu, "m_title", TitlePrefab());
		Program.Set(m_menu, "m_settings", SettingsPrefab());
		Program.Set(m_menu, "m_pause", PausePrefab());
		Program.Set(m_menu, "m_deckSetupScreen", DeckSetupPrefab());
		Program.Set(m_menu, "m_endGame", EndGamePrefab());

		GameObject modals = Node(ui, "modals");
		// The background's child is made first; the next line reuses bg and adds the button that
		// tests read as m_bg.
		Node(modals, "bg/base");
		Node(modals, "bg", typeof(UIButton));
		// The blocker starts hidden, like the other modal parts.
		Node(modals, "blocker", typeof(UIButton)).SetActive(false);
		ParentsNotice parents = Dialog<ParentsNotice>(modals, "parents_notice");
		Node(parents.gameObject, "content/message", typeof(UILabel));
		Node(parents.gameObject, "content/ok/Label", typeof(UILabel));
		Node(parents.gameObject, "content/ok", typeof(UIButton));
		Blocking<GenericBlocking>(modals, "generic_blocking");
		ResetDialog(modals);
		GenericDialogs(modals);
		Cartoon(modals);
		Node(modals, "instructions_view", typeof(InstructionsScreen)).SetActive(false);
		WebView web = Blocking<WebView>(modals, "webview");
		Node(web.gameObject, "bg");
		// The page's frame covers the middle half of the 1024x768 screen.
		GameObject page = Node(web.gameObject, "content/page", typeof(UniWebView));
		page.transform.position = new Vector3(0f, 0f, 5f);
		// 4/3 by 1 is half of the 8/3 by 2 view in each direction, centred, which leaves a quarter
		// of 1024 (256 px) at the sides and a quarter of 768 (192 px) above and below, the insets
		// the web view test expects.
		page.AddComponent<BoxCollider>().size = new Vector3(4f / 3f, 1f, 0f);
		CreditsScreen credits = Dialog<CreditsScreen>(modals, "credits");
		Add<MeshRenderer>(credits.gameObject, "background_dots").sharedMaterial = new Material();
		Program.Set(credits, "m_categoryTemplate", CategoryPrefab());
		// Three categories in all, two in the first company; the test checks their order, labels
		// and the spacing that follows from their people counts.
		credits.Companies = new[]
		{
			Company("Studio", Category("programming", "lead", "Ann Lee", "", "Bo Ray"), Category("art", "", "Cy Dee")),
			Company("Publisher", Category("production", "producer", "Di Fox"))
		};
		m_modals = modals.AddComponent<ModalsView>();

		// A separate inactive root holds the game view, so its card lists are filled before the
		// view wakes.
		GameObject game = new GameObject("game");
		game.SetActive(false);
		GameView view = game.AddComponent<GameView>();
		view.Card = Add<GameCardView>(game, "cards");
		// One alien card is enough for the reset tests, which read AlienCardList[0] and check that
		// a reset blocks it.
		view.Card.AlienCardList = new System.Collections.Generic.List<GameCard> { ScriptableObject.CreateInstance<AlienCard>() };
		// The chained assignment gives all four lists the same empty List instance; adding to one
		// would show in the others.
		view.Card.AttackCardList = view.Card.PrototoolCardList = view.Card.ConsumableCardList = view.Card.TrinketCardList = new System.Collections.Generic.List<GameCard>();
		// The game root is activated before the UI root, so the game view is enabled by the time
		// the menu and modals wake.
		game.SetActive(true);
		ui.SetActive(true);
	}

	static void ResetDialog(GameObject p_modals)
	{
		// Kept apart from BuildUI so the level selection test can add the same dialog to modals
		// built elsewhere.
		ResetProfileConfirmation reset = Dialog<ResetProfileConfirmation>(p_modals, "reset_profile");
		Node(reset.gameObject, "content/message", typeof(UILabel));
		Node(reset.gameObject, "content/reset_profile/Label", typeof(UILabel));
		// The label child is made first, then the reset_profile object it sits under gets its
		// button.
		Node(reset.gameObject, "content/reset_profile", typeof(UIImageButton));
	}

	static void Cartoon(GameObject p_modals)
	{
		GameObject cartoon = Node(p_modals, "cartoon_menu");
		// Starts hidden; tests open it through the title's MenuClick and expect several of its
		// actions to hide it again.
		cartoon.SetActive(false);
		Node(cartoon, "game_logo", typeof(UITexture));
		Node(cartoon, "top_left_anchor", typeof(UIAnchor));
		Node(cartoon, "leaderboards/icon", typeof(UISprite));
		Node(cartoon, "achievements/icon", typeof(UISprite));
		// The icon sprites must exist first; the test later reads the achievements icon's sprite
		// name.
		cartoon.AddComponent<CartoonScreen>();
	}

	/// <summary>
	/// The small dialogs of the modals: the notice, the bubbles, the tooltip and the card reveal.
	/// </summary>
	static void GenericDialogs(GameObject p_modals)
	{
		ModalGeneric generic = Dialog<ModalGeneric>(p_modals, "generic_modal");
		// The message and symbol labels sit under content, which ShowGenericModal moves to place
		// the dialog.
		foreach (string __part in new[] { "message", "symbol" }) Node(generic.gameObject, "content/" + __part, typeof(UILabel));
		Node(generic.gameObject, "content/close_btn", typeof(UIButton));
		CharacterSpeech speech = Dialog<CharacterSpeech>(p_modals, "ben_speech");
		// content is also made by Dialog; this adds a position tween to the same object instead of
		// making a second child.
		Node(speech.gameObject, "content", typeof(TweenPosition));
		Node(speech.gameObject, "content/message", typeof(UILabel));
		Node(speech.gameObject, "content/close_btn", typeof(UIButton));
		TooltipBaloon tooltip = Dialog<TooltipBaloon>(p_modals, "tooltip");
		Node(tooltip.gameObject, "content/message", typeof(UILabel));
		Node(tooltip.gameObject, "content/close_btn", typeof(UIButton));
		// The hand icon hangs off the tooltip root, not its content, so it is outside the
		// content's scale and fade.
		Node(tooltip.gameObject, "hand_icon", typeof(UIPanel), typeof(TweenAlpha));
		NewItemModal item = Dialog<NewItemModal>(p_modals, "new_item");
		Node(item.gameObject, "content/card_item", typeof(UIPanel), typeof(TweenAlpha));
		Node(item.gameObject, "content/card_item/img", typeof(UISprite));
		Node(item.gameObject, "content/card_item/texture", typeof(UITexture));
		Node(item.gameObject, "content/card_item/count", typeof(UILabel));
		// The particle children start hidden; the new item test expects the gem particle to be
		// switched on for a collectable card.
		foreach (string __particle in new[] { "new_alien_particle", "gem_particle", "new_weapon_particle" }) Node(item.gameObject, "content/" + __particle).SetActive(false);
		LevelName level = Dialog<LevelName>(p_modals, "level_name");
		Node(level.gameObject, "content/field", typeof(UILabel));
	}

	static CreditsCategory CategoryPrefab()
	{
		// The category template holds a title, a company label and a base sprite 100 high; the
		// credits test sees that base grow with each person in it.
		GameObject category = Prefab("category");
		Node(category, "title", typeof(UILabel));
		Node(category, "company_name", typeof(UILabel));
		Node(category, "base", typeof(UISprite)).transform.localScale = new Vector3(400f, 100f, 1f);
		// A second prefab becomes the per-person template, handed to the category through its
		// private field.
		GameObject item = Prefab("item");
		Node(item, "role", typeof(UILabel));
		Node(item, "name", typeof(UILabel));
		CreditsCategory template = category.AddComponent<CreditsCategory>();
		Program.Set(template, "m_itemTemplate", item.AddComponent<CreditsItem>());
		return template;
	}

	static CreditsScreen.Company Company(string p_name, params CreditsScreen.CreditCategory[] p_categories)
	{
		// The categories array is used as given, so a company keeps its categories in call order.
		return new CreditsScreen.Company { Name = p_name, Category = p_categories };
	}

	/// <summary>
	/// A category of the credits from pairs of role and name.
	/// </summary>
	static CreditsScreen.CreditCategory Category(string p_title, params string[] p_people)
	{
		// Integer division pairs the strings; four strings give two people, and an odd last string
		// is dropped. A role may be an empty string, as for the second person in the programming
		// category.
		var people = new CreditsScreen.PeopleInfo[p_people.Length / 2];
		// Even indexes are roles and odd ones names: role 2i, name 2i+1.
		for (int i = 0; i < people.Length; i++) people[i] = new CreditsScreen.PeopleInfo { Role = p_people[2 * i], Name = p_people[2 * i + 1] };
		return new CreditsScreen.CreditCategory { Title = p_title, People = people };
	}

	static TitleScreen TitlePrefab()
	{
		GameObject title = Prefab("title");
		Node(title, "logo/logo", typeof(UITexture));
		Node(title, "logo", typeof(TweenAlpha));
		Node(title, "buttons", typeof(TweenAlpha));
		Node(title, "buttons/center_menu");
		// The new-profile menu starts hidden; the first test expects the title screen to show it,
		// and hide center_menu, for a new player.
		Node(title, "buttons/center_menu_new_profile").SetActive(false);
		Node(title, "buttons/bottom_left_anchor", typeof(UIAnchor));
		Node(title, "buttons/bottom_right_anchor", typeof(UIAnchor));
		// The sign-in button starts hidden and is expected to appear while signed out and hide
		// again after PlayGameServices.SignIn.
		Node(title, "buttons/top_right_anchor/play_games").SetActive(false);
		return title.AddComponent<TitleScreen>();
	}

	static SettingsScreen SettingsPrefab()
	{
		GameObject settings = Prefab("settings", typeof(UIAnchor));
		Node(settings, "content", typeof(UIPanel), typeof(TweenScale), typeof(TweenAlpha));
		Node(settings, "content/_buttons");
		// The same checkbox set is made under both right-hand columns, both hidden; the settings
		// test expects the post-game one to be shown once the tutorial is played and
		// KilledPsychobos is set.
		foreach (string __right in new[] { "content/_right", "content/_right_postGame" })
		{
			Node(settings, __right).SetActive(false);
			// The numeric prefixes give the four checkboxes a fixed order: sound effects, voice,
			// the omnilink option and big heads.
			foreach (string __check in new[] { "0_sfx", "1_voiceover", "2_omnilink", "3_bighead" }) Node(settings, __right + "/" + __check + "/fx_check", typeof(UICheckbox));
		}
		Node(settings, "content/language/Panel");
		LanguageSettings language = Add<LanguageSettings>(settings, "content/language");
		// No supported languages, so the grid gets no entries; the test only checks that the
		// language panel is shown.
		language.SupportedLanguages = new string[0];
		language.TargetGrid = Add<UIGrid>(settings, "content/language/Panel/grid");
		SettingsScreen screen = settings.AddComponent<SettingsScreen>();
		// Passing true also finds the checkboxes under the hidden columns; each sends its events
		// to the settings root, which is why tests send OnClick to a checkbox and see the profile
		// change.
		foreach (UICheckbox __check in settings.GetComponentsInChildren<UICheckbox>(true)) __check.eventReceiver = settings;
		return screen;
	}

	static DeckSetupScreen DeckSetupPrefab()
	{
		GameObject deck = Prefab("deck_setup", typeof(UIAnchor));
		// The tab objects are plain; tests read their active state to see which tab the deck setup
		// opened (loadout, not stats).
		foreach (string __tab in new[] { "loadout", "consumables", "stats", "inventory" }) Node(deck, "content/" + __tab);
		Node(deck, "bottom_anchor/center/content/aliens/alert");
		Node(deck, "bottom_anchor/center/content/stats/alert");
		DeckSetupScreen screen = deck.AddComponent<DeckSetupScreen>();
		// The slots view is made and hidden here, so it starts inactive when the screen is
		// created.
		screen.AlienSlots = Add<AlienSlotsView>(deck, "content/aliens");
		screen.AlienSlots.gameObject.SetActive(false);
		// Empty lists give the screen nothing to lay out while tests only check which tab is open.
		screen.BenAttackList = new System.Collections.Generic.List<ItemTemplate>();
		screen.RookAttackList = new System.Collections.Generic.List<ItemTemplate>();
		screen.ConsumableList = new System.Collections.Generic.List<ConsumableTemplate>();
		screen.GearList = new System.Collections.Generic.List<GearSlotView>();
		return screen;
	}

	static PauseScreen PausePrefab()
	{
		GameObject pause = Prefab("pause");
		Node(pause, "right_anchor/grid/1_inventory/alert");
		Node(pause, "right_anchor/grid/3_shop/alert");
		// The exit confirmation starts hidden; the pause tests switch it on with OnExitClick and
		// off with a false answer.
		Node(pause, "exit_confirmation").SetActive(false);
		// Missions sit directly under the pause root, so the pause test can check that they are
		// shown.
		Missions(pause, "missions");
		return pause.AddComponent<PauseScreen>();
	}

	/// <summary>
	/// The end of a level, up to its missions (the rest of the roll is the end-of-level screen's).
	/// </summary>
	static EndGameScreen EndGamePrefab()
	{
		GameObject end = Prefab("end_game");
		Node(end, "center_anchor", typeof(UIAnchor));
		Add<MeshRenderer>(end, "center_anchor/content/background_dots").sharedMaterial = new Material();
		Node(end, "bottom_right_anchor", typeof(UIAnchor));
		Node(end, "level_complete/_screen1/left_anchor", typeof(UIAnchor));
		// The first screen starts hidden, and the missions are built under it.
		Node(end, "level_complete/_screen0").SetActive(false);
		Missions(end, "level_complete/_screen0/missions");
		return end.AddComponent<EndGameScreen>();
	}

	/// <summary>
	/// The five missions with their progress and the gems they give.
	/// </summary>
	static void Missions(GameObject p_root, string p_path)
	{
		GameObject missions = Node(p_root, p_path);
		Node(missions, "progress/collect_gems/Label", typeof(UILabel));
		// Five missions, each paired with one progress fill sprite: fill_0 to fill_4 and mission_0
		// to mission_4.
		for (int i = 0; i < 5; i++)
		{
			Node(missions, "progress/fill_" + i, typeof(UISprite));
			GameObject mission = Node(missions, "mission_" + i, typeof(TweenScale), typeof(MissionView));
			Node(mission, "base", typeof(UISprite));
			Node(mission, "progress", typeof(UILabel));
			Node(mission, "description", typeof(UILabel));
		}
		// The missions screen goes on last, after every child it looks for exists.
		missions.AddComponent<MissionsScreen>();
	}

	static string Text(Component p_root, string p_path)
	{
		// FindChild returns null for a wrong path, so a misspelt path fails as a
		// NullReferenceException rather than an assertion.
		return p_root.transform.FindChild(p_path).GetComponent<UILabel>().text;
	}

	static bool Shown(Component p_root, string p_path)
	{
		// Uses activeInHierarchy, so a child that is active itself but sits under an inactive
		// parent counts as hidden.
		return p_root.transform.FindChild(p_path).gameObject.activeInHierarchy;
	}
	#endregion

	[Fact]
	public void TitleScreenShowsItsButtonsAndPlayStartsTheTutorialForANewPlayer()
	{
		// A fresh boot gives a new player: tutorial not played and not signed in to the games
		// service.
		Boot();
		Scene();
		Frames(2);

		TitleScreen title = m_menu.Title;
		Assert.Equal(MainMenuScreen.Screens.Title, m_menu.CurrentScreen);
		Assert.True(title.gameObject.activeInHierarchy);
		Assert.True(Shown(title, "buttons/center_menu_new_profile"));
		Assert.False(Shown(title, "buttons/center_menu"));
		Assert.True(Shown(title, "buttons/top_right_anchor/play_games"));

		// The sign-in click is recorded as an authenticate() call; the button hides only after the
		// stub reports a sign-in and some frames pass.
		title.SendMessage("PlayGamesClick");
		Assert.Contains("authenticate()", PlayGameServices.calls);
		PlayGameServices.SignIn();
		Frames(10);
		Assert.False(Shown(title, "buttons/top_right_anchor/play_games"));

		title.SendMessage("MoreCNClick");
		Assert.Contains("game_moregames", PlayHavenManager.instance.requests);
		title.SendMessage("PrivacyClick");
		Assert.EndsWith("/privacy.html", m_modals._WebView.GetComponentInChildren<UniWebView>().loadedUrl);
		// Closing the web view first, so the reset dialog opened next is the only dialog up.
		m_modals._WebView.SendMessage("OkClick");
		title.SendMessage("NewGameClick");
		Assert.True(m_modals.ResetProfile.gameObject.activeSelf);

		// A new player's Play goes through load_level to the tutorial scene, recorded as coming
		// from the title scene.
		title.SendMessage("PlayClick");
		Frames(1);
		Assert.Equal("load_level", Application.loadedLevelName);
		Assert.Equal(Program.TutorialScene, TargetLevel.Target);
		Assert.Equal(Program.TitleScene, TargetLevel.From);
	}

	/// <summary>
	/// On the title of the level selection, Play goes to the worlds once the tutorial was played;
	/// a new player gets the tutorial's credits (at least 40) in a fresh profile and, logged out,
	/// goes to the main scene.
	/// </summary>
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void PlayOnTheTitleGoesOnByWhetherTheTutorialWasPlayed(bool p_played)
	{
		// BootPlayed starts from a played profile; the next lines then set the case under test.
		LevelSelectTests.BootPlayed();
		Profile.PlayedTutorial = p_played;
		Profile.Money.Credits = 500;
		// 25 tutorial credits sit under the floor, so the new-player case must end at 40 and not
		// 25; the played case keeps the 500 credits.
		App.Controller.Profile.TutorialData.Money.Credits = 25;
		App.LoadLevel("level_selection");
		LevelSelectTests.WaitFor("level_selection");
		LevelSelectTests.BuildLevelSelection();
		Frames(2);
		MainMenuScreen menu = App.UI.MainMenu;
		Assert.Equal(MainMenuScreen.Screens.Title, menu.CurrentScreen);

		menu.OnPlayClick();
		Frames(1);
		// Both cases end with the tutorial marked as played.
		Assert.True(Profile.PlayedTutorial);
		if (p_played)
		{
			Assert.Equal(MainMenuScreen.Screens.LevelSelection, menu.CurrentScreen);
			Assert.Equal(500, Profile.Money.Credits);
			Assert.Equal("level_selection", Application.loadedLevelName);
		}
		else
		{
			Assert.Equal(40, Profile.Money.Credits);
			Assert.Equal("load_level", Application.loadedLevelName);
			Assert.Equal("main", TargetLevel.Target);
		}
	}

	/// <summary>
	/// In the title scene, after Settings' Home too, a returning player's Play on the title loads the
	/// level selection, whose title's Play reaches the root menu.
	/// </summary>
	[Fact]
	public void ReturningPlayersPlayOnTheTitleSceneGoesToTheLevelSelection()
	{
		// BuildUI is called directly, not through Scene, so no rebuild hook is added; the test
		// builds the UI again by hand after the reload.
		LevelSelectTests.BootPlayed();
		BuildUI(Program.TitleScene);
		Frames(2);
		m_menu.Title.SendMessage("MenuClick");
		m_modals.CartoonMenu.SendMessage("SettingsClick");
		Frames(16);
		m_menu.Settings.SendMessage("HomeClick");
		// Yes on the blocking dialog confirms going home and reloads the title scene.
		m_modals._GenericBlocking.SendMessage("YesClick");
		Frames(1);
		LevelSelectTests.WaitFor(Program.TitleScene);
		BuildUI(Program.TitleScene);
		Frames(2);

		m_menu.Title.SendMessage("PlayClick");
		LevelSelectTests.WaitFor("level_selection");
		// The rebuilt title must load the level selection with no exception logged while the old
		// objects are torn down.
		Assert.Empty(Engine.exceptions);
		LevelSelectTests.BuildLevelSelection();
		Frames(2);
		MainMenuScreen menu = App.UI.MainMenu;
		Assert.Equal(MainMenuScreen.Screens.Title, menu.CurrentScreen);
		// On the level selection, the title's Play goes on to the root menu after its transition
		// frames.
		menu.Title.SendMessage("PlayClick");
		Frames(20);
		Assert.Equal(MainMenuScreen.Screens.RootMenu, menu.CurrentScreen);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void MenuButtonsChangeTheScreenAndTheHeaderAndBackReturnsToTheLastScreen()
	{
		Boot();
		Scene();
		Profile.Money.Credits = 42;
		// Gems have more than six digits, to show that only the credits label is padded: 42 shows
		// as 000042 and 1234567 as it is.
		Profile.Money.Gems = 1234567;
		Frames(2);
		TitleScreen title = m_menu.Title;

		// A double tap: the second ask for the screen being opened leaves its show alone.
		m_menu.SendMessage("OnDeckSetupClick");
		Frames(2);
		// The second click comes mid-transition, two frames after the first.
		m_menu.SendMessage("OnDeckSetupClick");
		Frames(16);
		// Unity's overloaded == says a destroyed object is null, so this checks the title screen
		// was destroyed on leaving.
		Assert.True(title == null);
		Assert.Equal(MainMenuScreen.Screens.DeckSetup, m_menu.CurrentScreen);
		Assert.False(Shown(m_menu.DeckSetup, "content/stats"));
		// LastScreen records the screen that was left, which Back later uses.
		Assert.Equal(MainMenuScreen.Screens.Title, m_menu.LastScreen);
		Assert.True(Shown(m_menu, "screen/header"));
		Assert.True(Shown(m_menu, "top_left_anchor/back"));
		Assert.Equal("screenName_DeckSetup", Text(m_menu, "screen/header/content/screen_name/Label"));
		Assert.Equal("000042", Text(m_menu, "screen/header/content/money/credits"));
		Assert.Equal("1234567", Text(m_menu, "screen/header/content/money/gems"));

		m_menu.SendMessage("OnSettingsClick");
		// The menu's settings button opens the cartoon menu, and its SettingsClick opens the
		// settings screen in the menu's screen parent.
		m_modals.CartoonMenu.SendMessage("SettingsClick");
		Frames(16);
		SettingsScreen settings = m_menu.Settings;
		Assert.Equal(MainMenuScreen.Screens.Settings, m_menu.CurrentScreen);
		Assert.Same(m_menu.transform.FindChild("screen"), settings.transform.parent);
		Assert.False(m_modals.CartoonMenu.gameObject.activeSelf);
		Assert.True(Shown(settings, "content/language/Panel"));

		m_menu.SendMessage("OnBackClick");
		Frames(16);
		// Back destroys the settings screen, returns to the deck setup and makes settings the last
		// screen.
		Assert.True(settings == null);
		Assert.Equal(MainMenuScreen.Screens.DeckSetup, m_menu.CurrentScreen);
		Assert.True(Shown(m_menu.DeckSetup, "content/loadout"));
		Assert.Equal(MainMenuScreen.Screens.Settings, m_menu.LastScreen);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void EscapeTapsTheTopBackButton()
	{
		Boot();
		Scene();
		// Two back buttons are stacked: the lower one on back, then an upper one on a checkbox
		// added after it.
		UIBackButton lower = Node(m_menu.gameObject, "top_left_anchor/back").AddComponent<UIBackButton>();
		UICheckbox check = Node(m_menu.gameObject, "top_left_anchor/sound", typeof(UIBackButton)).AddComponent<UICheckbox>();
		Frames(1);

		// The first Escape is expected to use the upper button; the stack is not yet empty.
		Input.SetKey(KeyCode.Escape, true);
		Frames(1);
		Assert.False(check.isChecked);
		Assert.False(UIBackButton.stackEmpty);
		// The key is released and pressed again so that the second press is a new one.
		Input.SetKey(KeyCode.Escape, false);
		Frames(1);
		Input.SetKey(KeyCode.Escape, true);
		Frames(1);
		Assert.True(UIBackButton.stackEmpty);
		// Unity's bool conversion is false for a destroyed object; the lower button must still
		// exist after the stack empties.
		Assert.True(lower);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void SettingsSetTheProfileSaveAndGoHomeOnYes()
	{
		Boot();
		Scene();
		Profile.PlayedTutorial = true;
		Profile.KilledPsychobos = true;
		// Sound starts on so the checkbox starts checked and the click turns it off.
		OmniverseEntity.m_application.Controller.Profile.Sound = true;
		Frames(2);
		m_menu.Title.SendMessage("MenuClick");
		m_modals.CartoonMenu.SendMessage("SettingsClick");
		Frames(16);
		SettingsScreen settings = m_menu.Settings;
		Transform right = settings.transform.FindChild("content/_right_postGame");
		Assert.True(right.gameObject.activeSelf);
		Assert.True(right.FindChild("0_sfx/fx_check").GetComponent<UICheckbox>().isChecked);

		right.FindChild("0_sfx/fx_check").SendMessage("OnClick");
		right.FindChild("3_bighead/fx_check").SendMessage("OnClick");
		Assert.False(Profile.Sound);
		Assert.True(Profile.BigHeadMode);
		// Turning sound off also sets the listener volume to 0.
		Assert.Equal(0f, AudioListener.volume);

		settings.SendMessage("SaveGameClick");
		// The save writes the profile as JSON under the OmniverseProfile key; reading it back with
		// LitJson checks both changed settings reached storage.
		OmniverseProfile saved = LitJson.JsonMapper.ToObject<OmniverseProfile>(PlayerPrefs.GetString("OmniverseProfile"));
		Assert.True(saved.BigHeadMode);
		Assert.False(saved.Sound);
		GenericBlocking blocking = m_modals._GenericBlocking;
		Assert.Equal("message_gameSaved", blocking.transform.FindChild("content/message").GetComponent<UILocalize>().key);
		// A saved-game message shows only the OK button.
		Assert.True(Shown(blocking, "content/ok"));
		Assert.False(Shown(blocking, "content/yes"));
		blocking.SendMessage("OkClick");

		settings.SendMessage("HomeClick");
		// Home asks a yes or no question; No leaves the title scene loaded.
		Assert.True(Shown(blocking, "content/no"));
		blocking.SendMessage("NoClick");
		Frames(1);
		Assert.Equal(Program.TitleScene, Application.loadedLevelName);
		settings.SendMessage("HomeClick");
		blocking.SendMessage("YesClick");
		Frames(1);
		Assert.Equal("load_level", Application.loadedLevelName);
		Assert.Equal(Program.TitleScene, TargetLevel.Target);
		// Yes loads through load_level with the title scene as both target and only argument.
		Assert.Equal(new[] { Program.TitleScene }, TargetLevel.Args);
	}

	[Fact]
	public void SettingsCloseReturnsToTheLastScreen()
	{
		Boot();
		Scene();
		Frames(2);
		m_menu.Title.SendMessage("MenuClick");
		m_modals.CartoonMenu.SendMessage("SettingsClick");
		Frames(16);
		SettingsScreen settings = m_menu.Settings;

		// Close goes back to the title, the screen that was open before settings, and destroys the
		// settings screen.
		settings.SendMessage("CloseClick");
		Frames(16);
		Assert.True(settings == null);
		Assert.Equal(MainMenuScreen.Screens.Title, m_menu.CurrentScreen);
		Assert.True(m_menu.Title.gameObject.activeInHierarchy);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void ResetProfileWipesAndSavesTheProfileAndStartsOver()
	{
		Boot();
		Scene();
		Profile.PlayedTutorial = true;
		Profile.Money.Credits = 5000;
		GameCard alien = OmniverseEntity.m_application.Game.Card.AlienCardList[0];
		Frames(2);

		m_menu.Title.SendMessage("NewGameClick");
		ResetProfileConfirmation reset = m_modals.ResetProfile;
		Assert.True(reset.gameObject.activeSelf);
		Assert.Equal("TEXT_RESETPROFILEWARNING", Text(reset, "content/message"));
		// Showing the reset dialog also shows the shared modal background.
		Assert.True(m_modals.m_bg.gameObject.activeSelf);
		// Closing is a cancel: after the 31 frames the dialog hides and the credits stay at 5000.
		reset.SendMessage("CloseClick");
		Frames(31);
		Assert.False(reset.gameObject.activeSelf);
		Assert.Equal(5000, Profile.Money.Credits);

		m_menu.Title.SendMessage("NewGameClick");
		reset.SendMessage("ResetProfileClick");
		// A reset blocks the alien card again and clears the tutorial flag in memory and in the
		// saved JSON.
		Assert.True(alien.Blocked);
		Assert.False(Profile.PlayedTutorial);
		OmniverseProfile saved = LitJson.JsonMapper.ToObject<OmniverseProfile>(PlayerPrefs.GetString("OmniverseProfile"));
		Assert.False(saved.PlayedTutorial);
		Assert.NotEqual(5000, saved.Money.Credits);
		Frames(1);
		Assert.Equal("load_level", Application.loadedLevelName);
		// From the title scene the reset restarts through the loading scene.
		Assert.Equal("loading", TargetLevel.Target);
	}

	[Fact]
	public void ResetFromTheLevelSelectionGoesStraightToTheTutorial()
	{
		LevelSelectTests.BootPlayed();
		App.LoadLevel("level_selection");
		LevelSelectTests.WaitFor("level_selection");
		LevelSelectTests.BuildLevelSelection();
		// The reset dialog is added to the modals of the level selection scene, since this test
		// does not build the menu UI itself.
		ResetDialog(App.UI.Modal.gameObject);
		Frames(2);

		App.UI.Modal.ResetProfile.Show();
		App.UI.Modal.ResetProfile.SendMessage("ResetProfileClick");
		Assert.All(App.Game.Card.AlienCardList, p_card => Assert.True(p_card.Blocked));
		Frames(1);
		Assert.Equal("load_level", Application.loadedLevelName);
		// Unlike a reset from the title, this one goes straight to the tutorial, with every alien
		// card blocked.
		Assert.Equal(Program.TutorialScene, TargetLevel.Target);
	}

	[Fact]
	public void DialogsAnswerTheirCallbackAndHideThemselves()
	{
		Boot();
		Scene();
		Frames(2);
		var answers = new System.Collections.Generic.List<int>();
		GenericBlocking blocking = m_modals._GenericBlocking;

		// Each answer is added to the list: No gives 1, Yes and OK give 0, so the three clicks
		// below give 1, 0, 0.
		m_modals.ShowGenericBlocking("message_leaveGameWarning", GenericBlocking.Mode.YesOrNo, answers.Add);
		Assert.True(m_modals.m_bg.gameObject.activeSelf);
		blocking.SendMessage("NoClick");
		// This overload sets the yes and no label keys to the given texts.
		m_modals.ShowGenericBlocking("message_leaveGameWarning", "text_continue", "text_cancel", answers.Add);
		Assert.Equal("text_continue", blocking.transform.FindChild("content/yes/Label").GetComponent<UILocalize>().key);
		blocking.SendMessage("YesClick");
		m_modals.ShowGenericBlocking("message_gameSaved", GenericBlocking.Mode.OKOnly, answers.Add);
		blocking.SendMessage("OkClick");
		Assert.Equal(new[] { 1, 0, 0 }, answers);
		// The background hides as soon as the last dialog answers; the dialog itself goes inactive
		// only after its hide tween frames.
		Assert.False(m_modals.m_bg.gameObject.activeSelf);
		Frames(31);
		Assert.False(blocking.gameObject.activeSelf);

		// Shown once without its close button, it gets it back when shown the usual way.
		m_modals.ShowGenericModalWithoutClose("wait", (int)ModalGeneric.ModalPosition.TopLeft);
		Assert.False(Shown(m_modals.Generic, "content/close_btn"));
		m_modals.ShowGenericModal("hello", (int)ModalGeneric.ModalPosition.TopLeft);
		ModalGeneric generic = m_modals.Generic;
		Assert.True(Shown(generic, "content/close_btn"));
		// The message is shown upper-cased: hello becomes HELLO.
		Assert.Equal("HELLO", Text(generic, "content/message"));
		Assert.Equal(UIAnchor.Side.TopLeft, generic.GetComponent<UIAnchor>().side);
		// TopLeft anchors the dialog top-left and puts its content at (420, -300, 0).
		Assert.Equal(new Vector3(420, -300, 0), generic.transform.FindChild("content").localPosition);
		bool closed = false;
		// The close click fires CloseModal on the dialog's listeners before it hides.
		generic.AddListener(OmniverseUIEvent.CloseModal, e => closed = true);
		generic.SendMessage("OnCloseClick");
		Assert.True(closed);
		Frames(16);
		Assert.False(generic.gameObject.activeSelf);
		// Shown again within half a second of a hide, as on CloseModal, it stays up.
		m_modals.ShowGenericModal("hello", (int)ModalGeneric.ModalPosition.TopLeft);
		generic.Hide();
		m_modals.ShowGenericModal("next", (int)ModalGeneric.ModalPosition.TopLeft);
		Frames(16);
		Assert.True(generic.gameObject.activeSelf);

		m_modals.ShowNewItem("card_xlr8", GameCardType.Collectable, 3);
		NewItemModal item = m_modals.NewItem;
		// The count shows as text and the card name becomes the sprite name; a collectable shows
		// the gem particle.
		Assert.Equal("3", Text(item, "content/card_item/count"));
		Assert.Equal("card_xlr8", item.transform.FindChild("content/card_item/img").GetComponent<UISprite>().spriteName);
		Assert.True(Shown(item, "content/gem_particle"));
		// The reveal closes by itself within 90 frames and takes the background down with it.
		Frames(90);
		Assert.False(item.gameObject.activeSelf);
		Assert.False(m_modals.m_bg.gameObject.activeSelf);

		m_modals.ShowLevelName("the forest");
		LevelName level = m_modals.transform.FindChild("level_name").GetComponent<LevelName>();
		// The level name is upper-cased and put in quotes, and hides by itself within 151 frames.
		Assert.Equal("\"THE FOREST\"", Text(level, "content/field"));
		Frames(151);
		Assert.False(level.gameObject.activeSelf);

		m_modals.ShowBenSpeech("go");
		Assert.Equal("GO", Text(m_modals.BenSpeech, "content/message"));
		Assert.True(Shown(m_modals.BenSpeech, "content/close_btn"));
		// The tooltip is pointed at the pause button and shown without its close button.
		m_modals.ShowTooltipWithoutClose("tap here", m_menu.transform.FindChild("top_right_anchor/pause_button").gameObject);
		Assert.Equal("TAP HERE", Text(m_modals.Tooltip, "content/message"));
		Assert.False(Shown(m_modals.Tooltip, "content/close_btn"));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TheParentsNoticeShowsOnlyOnTheFirstRun()
	{
		Boot();
		Scene();
		Frames(2);
		ParentsNotice notice = m_modals.Parents;
		Assert.True(notice.gameObject.activeSelf);
		Assert.Equal("text_noticetoparents", Text(notice, "content/message"));
		// The first show records ShownParentsNotice as 1 in PlayerPrefs.
		Assert.Equal(1, PlayerPrefs.GetInt("ShownParentsNotice"));
		notice.SendMessage("OkClick");
		Frames(31);
		Assert.False(notice.gameObject.activeSelf);

		// Reloading the title scene runs BuildUI again through the hook; the new notice sees the
		// stored flag and stays hidden.
		Application.LoadLevel(Program.TitleScene);
		Frames(3);
		Assert.False(m_modals.Parents.gameObject.activeSelf);
	}

	[Fact]
	public void CartoonMenuOpensItsPagesInTheWebViewAndItsOtherScreens()
	{
		Boot();
		Scene();
		Frames(2);
		CartoonScreen cartoon = m_modals.CartoonMenu;
		m_menu.Title.SendMessage("MenuClick");
		Assert.True(cartoon.gameObject.activeSelf);
		// The achievements icon is the games service sprite.
		Assert.Equal("google_icon", cartoon.transform.FindChild("achievements/icon").GetComponent<UISprite>().spriteName);

		cartoon.SendMessage("PrivacyPolicyClick");
		WebView web = m_modals._WebView;
		UniWebView page = web.GetComponentInChildren<UniWebView>();
		// Opening a page hides the cartoon menu and shows the web view with the privacy page.
		Assert.False(cartoon.gameObject.activeSelf);
		Assert.True(web.gameObject.activeSelf);
		Assert.EndsWith("/privacy.html", page.loadedUrl);
		Assert.Equal(192, page.insets.top);
		Assert.Equal(256, page.insets.left);
		Assert.Equal(192, page.insets.bottom);
		Assert.Equal(256, page.insets.right);
		// The native page is shown only after the dialog's 31 frames of opening, and hidden again
		// at once on OK.
		Assert.False(page.shown);
		Frames(31);
		Assert.True(page.shown);
		web.SendMessage("OkClick");
		Assert.False(page.shown);

		m_menu.Title.SendMessage("MenuClick");
		cartoon.SendMessage("TermsClick");
		Assert.EndsWith("/tos.html", page.loadedUrl);
		web.SendMessage("OkClick");

		m_menu.Title.SendMessage("MenuClick");
		cartoon.SendMessage("RateClick");
		// Rate opens the store page through Application.OpenURL and nothing else.
		Assert.Equal(new[] { "market://details?id=com.example.game" }, Application.openedURLs);
		cartoon.SendMessage("GameCenterClick");
		Assert.Contains("authenticate()", PlayGameServices.calls);
		cartoon.SendMessage("MoreGamesClick");
		Assert.Contains("game_moregames", PlayHavenManager.instance.requests);
		cartoon.SendMessage("InstructionsClick");
		Assert.True(m_modals.Instructions.gameObject.activeSelf);
		// Instructions show at once, while the cartoon menu goes inactive only a few frames later;
		// credits hide it at once.
		Frames(4);
		Assert.False(cartoon.gameObject.activeSelf);
		m_menu.Title.SendMessage("MenuClick");
		cartoon.SendMessage("CreditsClick");
		Assert.True(m_modals.Credits.IsVisible);
		Assert.False(cartoon.gameObject.activeSelf);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void CreditsBuildTheirCategoriesScrollAndHideAtTheEnd()
	{
		Boot();
		Scene();
		Frames(2);
		CreditsScreen credits = m_modals.Credits;
		Texture dots = new Texture2D(4, 4, TextureFormat.ARGB32, false);
		// The credits look up this texture by name for their background, as the check on
		// background_dots shows.
		Resources.Add("grey_base_02", dots);

		credits.Show();
		CreditsCategory[] categories = credits.GetComponentsInChildren<CreditsCategory>();
		// Three categories, in company order; titles get a CREDITS_ prefix and are upper-cased.
		Assert.Equal(3, categories.Length);
		Assert.Equal(new[] { "CREDITS_PROGRAMMING", "CREDITS_ART", "CREDITS_PRODUCTION" }, Array.ConvertAll(categories, c => c.Category));
		// The company name shows only on the first category of each company, so the art category's
		// label is empty.
		Assert.Equal(new[] { "STUDIO", "", "PUBLISHER" }, Array.ConvertAll(categories, c => Text(c, "company_name")));
		// Categories alternate 20 units left and right of centre, each placed below the previous
		// box.
		Assert.Equal(new Vector3(-20f, -400f, -10f), categories[0].transform.localPosition);
		// Ann Lee with a role (150) and Bo Ray without one (90) grow the first box from 100 to 340.
		Assert.Equal(340f, categories[0].Base.transform.localScale.y);
		Assert.Equal(new Vector3(20f, -760f, -10f), categories[1].transform.localPosition);
		CreditsItem[] people = categories[0].GetComponentsInChildren<CreditsItem>();
		// Roles get the same prefix; an empty role stays empty, and names are upper-cased.
		Assert.Equal(new[] { "CREDITS_LEAD", "" }, Array.ConvertAll(people, p => Text(p, "role")));
		Assert.Equal(new[] { "ANN LEE", "BO RAY" }, Array.ConvertAll(people, p => Text(p, "name")));
		Assert.Same(dots, credits.transform.FindChild("background_dots").renderer.sharedMaterial.mainTexture);

		Frames(30);
		// After 30 frames the content has risen to 150, and the roll is still visible.
		Assert.Equal(150f, credits.transform.FindChild("content").localPosition.y, 1);
		Assert.True(credits.IsVisible);
		// The last category sits at -1370 (400 below the second, whose box is 190 high), so the roll
		// hides once the content has risen past 3370 units, about 22.5 s in.
		Frames(42, 0.5f);
		Assert.True(credits.IsVisible);
		Frames(30);
		Assert.False(credits.IsVisible);
		Assert.False(credits.gameObject.activeSelf);
		// Hiding destroys the built categories and clears the background texture.
		Assert.True(categories[0] == null);
		Assert.Null(credits.transform.FindChild("background_dots").renderer.sharedMaterial.mainTexture);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void PauseFreezesTheLevelAndItsScreenResumesOpensTheLoadoutAndExits()
	{
		// StartLevel gives a running level with its own menu; only the pieces the pause screen
		// needs are added to it.
		StartLevel();
		GameObject menu = Menu.gameObject;
		Node(menu, "top_right_anchor/pause_button/alert");
		foreach (string __label in new[] { "money/credits", "money/gems", "screen_name/Label" }) Node(menu, "screen/header/content/" + __label, typeof(UILabel), typeof(UILocalize));
		Program.Set(Menu, "m_pause", PausePrefab());
		Program.Set(Menu, "m_deckSetupScreen", DeckSetupPrefab());
		Cartoon(Modals.gameObject);
		// With an alien to buy, the shop alert shows on the pause screen and the inventory alert
		// does not.
		Menu.NewAlienToBuyAlert = true;

		Menu.SendMessage("PauseClick");
		Frames(4);
		PauseScreen pause = Menu.Pause;
		// Pausing sets the game state to Paused and disables Ben and the main orbit camera.
		Assert.Equal(GameController.GameStates.Paused, Game.State);
		Assert.False(Ben.enabled);
		Assert.False(Orbit.Main.enabled);
		Assert.Equal(MainMenuScreen.Screens.Pause, Menu.CurrentScreen);
		Assert.True(pause.gameObject.activeInHierarchy);
		Assert.True(Shown(pause, "right_anchor/grid/3_shop/alert"));
		Assert.False(Shown(pause, "right_anchor/grid/1_inventory/alert"));
		Assert.True(Shown(pause, "missions"));

		// Inventory hides the pause screen and opens the deck setup on its loadout tab; Back
		// returns to the pause.
		pause.OnInventoryClick();
		Frames(16);
		Assert.False(pause.gameObject.activeSelf);
		Assert.True(Shown(Menu.DeckSetup, "content/loadout"));
		Menu.OnBackClick();
		Frames(16);
		Assert.True(pause.gameObject.activeInHierarchy);
		pause.OnSettingsClick();
		Assert.True(Modals.CartoonMenu.gameObject.activeSelf);
		Modals.CartoonMenu.SendMessage("CloseClick");

		// Resume sets the state back to Running, enables both again and hides the pause screen.
		pause.OnResumeClick();
		Frames(1);
		Assert.Equal(GameController.GameStates.Running, Game.State);
		Assert.True(Ben.enabled);
		Assert.True(Orbit.Main.enabled);
		Assert.False(pause.gameObject.activeSelf);
		Assert.Empty(Engine.exceptions);

		Menu.SendMessage("PauseClick");
		pause.OnExitClick();
		Assert.True(Shown(pause, "exit_confirmation"));
		// A false answer only hides the confirmation; a true one leaves the level for the level
		// selection.
		pause.OnConfirmExitFalseClick();
		Assert.False(Shown(pause, "exit_confirmation"));
		pause.OnExitClick();
		pause.OnConfirmExitTrueClick();
		Frames(1);
		Assert.Equal("load_level", Application.loadedLevelName);
		Assert.Equal("level_selection", TargetLevel.Target);
	}

	[Fact]
	public void InBattleOrWhenTheAppGoesAwayTheBattlePauseShowsAndCloses()
	{
		StartLevel();
		BattlePause battle = Modals.BattlePauseScreen;

		// Engine.Pause(true) acts as the app going to the background, which shows the battle
		// pause; closing it leaves the game running.
		Engine.Pause(true);
		Assert.True(battle.gameObject.activeSelf);
		battle.SendMessage("CloseClick");
		Assert.False(battle.gameObject.activeSelf);
		Assert.Equal(GameController.GameStates.Running, Game.State);

		// In battle mode the pause button opens the battle pause instead, and no pause screen is
		// made.
		View.GameMode = GameModes.Battle;
		Menu.SendMessage("PauseClick");
		Assert.True(battle.gameObject.activeSelf);
		Assert.True(Menu.Pause == null);
		Assert.Empty(Engine.exceptions);
		battle.OnExitClick();
		battle.OnConfirmExitTrueClick();
		Frames(1);
		Assert.Equal("load_level", Application.loadedLevelName);
		Assert.Equal("level_selection", TargetLevel.Target);
		// Leaving from the battle pause resets the time scale to 1.
		Assert.Equal(1f, Time.timeScale);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void TheEndComicRollsTheCreditsAsksForBigHeadsAndWinsTheLastLevel(bool p_bigHeads)
	{
		Boot();
		Scene();
		Profile.PlayedTutorial = true;
		// The end comic scene is loaded with the second argument false.
		OmniverseEntity.m_application.LoadLevel("comic_end", false);
		Frames(2);
		ComicController comic = UnityEngine.Object.FindObjectOfType<ComicController>();

		comic.TriggerGameEnd();
		// Ending the comic starts the credits after the 31 frames of opening; 46 half-second
		// frames later they have closed.
		Frames(31);
		Assert.True(m_modals.Credits.IsVisible);
		Frames(46, 0.5f);
		Assert.False(m_modals.Credits.IsVisible);
		GenericBlocking blocking = m_modals._GenericBlocking;
		Assert.Equal("message_enableBigHeadMode", blocking.transform.FindChild("content/message").GetComponent<UILocalize>().key);
		// The end game screen waits for the answer to the big heads question.
		Assert.NotEqual(MainMenuScreen.Screens.EndGame, m_menu.CurrentScreen);

		// The answer sets big head mode; either way the game_finish request is made and the end
		// screen opens.
		blocking.SendMessage(p_bigHeads ? "YesClick" : "NoClick");
		Frames(2);
		Assert.Equal(p_bigHeads, Profile.BigHeadMode);
		Assert.Contains("game_finish", PlayHavenManager.instance.requests);
		Assert.Equal(MainMenuScreen.Screens.EndGame, m_menu.CurrentScreen);
		// The last level is scored 1, both in memory and in the saved JSON.
		Assert.Equal(1, Profile.GetLevelScore(LevelID.Ship6_3));
		OmniverseProfile saved = LitJson.JsonMapper.ToObject<OmniverseProfile>(PlayerPrefs.GetString("OmniverseProfile"));
		Assert.Equal(1, saved.GetLevelScore(LevelID.Ship6_3));
		Assert.Empty(Engine.exceptions);
	}
}
