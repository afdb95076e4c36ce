/*
 * Builds the level selection scene by hand inside a booted game, drives it with messages, mouse
 * input and frames, and checks the screens, worlds, locks, labels, rewards and end-of-level
 * results. Tree turns "path:Type,Type" specs into objects and components, and Prefixed and
 * LevelItem produce those specs. ToLevelSelection chains BootPlayed, a scene load, WaitFor and
 * BuildLevelSelection, which wires the scene's LevelSelectController and then calls Catalogue and
 * BuildMenu. The build has to run right after WaitFor and before the test runs more frames. The
 * end-of-level tests instead start through LevelTest.StartLevel and attach the end screen with
 * EndGamePrefab.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The level selection scene: where the player lands by where he came from, the worlds, their locked
/// levels and warnings, playing a level, PlayHaven rewards; and the end-of-level screen.
/// </summary>
public class LevelSelectTests : LevelTest
{
	/// <summary>
	/// The order of this array is the world index: it sets each checkpoint's angle (index times 72
	/// degrees, five worlds around 360) and names the little_balls indicators 0_world to 4_world.
	/// </summary>
	static readonly string[] s_worlds = { "forest", "undertown", "fire", "diamond", "ship" };

	/// <summary>
	/// An object with children along "path/to/child:Type,Type" specs, each component added by
	/// its type's name once the child is in place.
	/// </summary>
	internal static GameObject Tree(GameObject p_root, params string[] p_specs)
	{
		foreach (string spec in p_specs)
		{
			// parts[0] is the path and parts[1], if present, the type list. For example,
			// "content:UIPanel,TweenAlpha" gives node "content" with two types, and ":NewRootMenu"
			// puts its component on the root itself.
			string[] parts = spec.Split(':');
			// An empty path means the root. Otherwise Node resolves the path under p_root.
			Transform node = parts[0].Length > 0 ? Node(p_root, parts[0]).transform : p_root.transform;
			// A spec without a colon, such as "/lock" or "ship_stuff", only places the node.
			if (parts.Length < 2) continue;
			foreach (string type in parts[1].Split(','))
			{
				// Looks through every loaded assembly for a Component type whose simple name
				// matches. Assemblies without a match yield null, and First takes the first
				// non-null result, so a name no assembly holds makes First throw.
				Type t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetTypes().FirstOrDefault(x => x.Name == type && typeof(Component).IsAssignableFrom(x))).First(x => x != null);
				// A type already on the node is not added again, so repeating a path only adds the
				// types it lacks.
				if (node.GetComponent(t) == null) node.gameObject.AddComponent(t);
			}
		}
		// Returning the root lets callers chain, as in Tree(...).GetComponent<T>() or FindChild
		// from the root.
		return p_root;
	}

	static string[] Prefixed(string p_prefix, params string[] p_specs)
	{
		// Prepends the prefix to each spec. Under "x", "/base:UISprite" becomes "x/base:UISprite"
		// and ":LevelItem" becomes "x:LevelItem", which puts the component on the prefixed node
		// itself.
		return p_specs.Select(s => p_prefix + s).ToArray();
	}

	static string[] LevelItem(string p_path)
	{
		// One level item: the LevelItem component on the node, plus its sprites, lock node, labels
		// and button, all read by the tests through Item.
		return Prefixed(p_path, ":LevelItem", "/base:UISprite", "/star_1:UISprite", "/star_2:UISprite", "/star_3:UISprite", "/lock",
			"/base_selected:UISprite", "/number:UILabel", "/score:UILabel", "/button:UIImageButton");
	}

	/// <summary>
	/// The level selection scene as its file holds it: the planets' checkpoints and cameras that
	/// the application object's LevelSelectController points at, the root menu, the UI with the main
	/// menu (its title, level selection and end game prefabs) and the modals. Run in the frame after
	/// the scene's load, before its scripts start.
	/// </summary>
	internal static LevelSelectController BuildLevelSelection()
	{
		// The controller comes from the loaded scene, so if the scene has none, the first use of
		// select below throws.
		LevelSelectController select = UnityEngine.Object.FindObjectOfType<LevelSelectController>();
		GameObject universe = Tree(new GameObject("universe"), "camera:Camera", "title_camera:Camera", "planet_camera:Camera");
		foreach (string world in s_worlds)
		{
			// Tree returns the universe, so FindChild from it locates the checkpoint just made.
			Transform point = Tree(universe, "checkpoints/" + world).transform.FindChild("checkpoints/" + world);
			// The list's count before the Add serves as the world's index. Starting from an empty
			// list, forest sits at 0 degrees, (0, 0, 100), and undertown at 72 degrees, about
			// (95.1, 0, 30.9).
			point.position = Quaternion.Euler(0f, 72f * select.CheckPointList.Count, 0f) * new Vector3(0f, 0f, 100f);
			select.CheckPointList.Add(point);
			// Planets are added in the same order as checkpoints, so both lists share the world
			// index.
			select.Planets.Add(Tree(universe, "planets/" + world).transform.FindChild("planets/" + world).gameObject);
		}
		select.CameraTransform = universe.transform.FindChild("camera");
		select.UniverseCamera = select.CameraTransform.gameObject;
		select.TitleCamera = universe.transform.FindChild("title_camera").gameObject;
		select.PlanetCamera = universe.transform.FindChild("planet_camera").camera;
		// One clip per world keeps PlanetNames the same length as s_worlds.
		select.PlanetNames = s_worlds.Select(w => new AudioClip()).ToArray();
		select.RootMenu = Tree(new GameObject("root_menu"), ":NewRootMenu", "content:UIPanel,TweenAlpha",
			"content/right_anchor:UIAnchor", "content/right_anchor/center_menu/ben10:TweenPosition", "content/right_anchor/center_menu/rook:TweenPosition",
			"ship_stuff").GetComponent<NewRootMenu>();
		// ShipStuff is assigned by hand because Tree only adds components and sets no fields.
		select.RootMenu.ShipStuff = select.RootMenu.transform.FindChild("ship_stuff");

		// The card catalogue and the UI are built as new roots in the same frame as the controller
		// wiring.
		Catalogue();
		BuildMenu();
		return select;
	}

	/// <summary>
	/// The UI of the menu and level scenes: the main menu with its title, level selection and end
	/// game prefabs, and the modals.
	/// </summary>
	internal static MainMenuScreen BuildMenu()
	{
		GameObject ui = Tree(new GameObject("ui"), ":UIView", "camera:Camera,UICamera");
		Tree(ui, "main_menu:MainMenuScreen,UIEventListener", "main_menu/left_anchor:UIAnchor", "main_menu/left_anchor/buttons:UIPanel,TweenPosition",
			"main_menu/left_anchor/buttons/settings:MenuButton", "main_menu/right_anchor:UIAnchor", "main_menu/right_anchor/play:TweenPosition",
			"main_menu/right_anchor/buttons:UIPanel,TweenPosition", "main_menu/right_anchor/buttons/deck_setup:MenuButton",
			"main_menu/right_anchor/buttons/azmuth:MenuButton", "main_menu/right_anchor/buttons/level_selection:MenuButton",
			"main_menu/right_anchor/buttons/achievements:MenuButton", "main_menu/right_anchor/buttons/achievements/alert:UISprite,TweenColor",
			"main_menu/top_right_anchor:UIAnchor", "main_menu/top_right_anchor/pause_button:UIImageButton,TweenPosition",
			"main_menu/top_right_anchor/pause_button/alert", "main_menu/top_right_anchor/fullscreen_button:UIButton,TweenPosition",
			"main_menu/top_right_anchor/audio_button:UIButton,TweenPosition", "main_menu/top_left_anchor:UIAnchor", "main_menu/top_left_anchor/back",
			"main_menu/saving_gizmo", "main_menu/_TransitionSprite:UIAnchor,UIStretch", "main_menu/screen:UIPanel",
			"main_menu/screen/center_anchor:UIAnchor", "main_menu/screen/center_anchor/scale/background_circuit:MeshRenderer",
			"main_menu/screen/header:UIAnchor", "main_menu/screen/header/content/money/credits:UILabel", "main_menu/screen/header/content/money/gems:UILabel",
			"main_menu/screen/header/content/screen_name/Label:UILabel,UILocalize");
		Tree(ui, "modals:ModalsView", "modals/bg:UIButton");
		MainMenuScreen menu = ui.GetComponentInChildren<MainMenuScreen>();
		// The circuit renderer is given a material so that code reading sharedMaterial finds one.
		menu.transform.FindChild("screen/center_anchor/scale/background_circuit").renderer.sharedMaterial = new Material();

		GameObject title = Tree(Engine.CreatePrefab("title"), ":TitleScreen", "logo:TweenAlpha", "logo/logo:UITexture", "buttons:TweenAlpha",
			"buttons/center_menu", "buttons/center_menu_new_profile", "buttons/bottom_left_anchor:UIAnchor", "buttons/bottom_right_anchor:UIAnchor",
			"buttons/top_right_anchor/play_games");
		// Program.Set assigns the menu's field by name, here m_title, since Tree sets no fields.
		Program.Set(menu, "m_title", title.GetComponent<TitleScreen>());

		GameObject screen = Tree(Engine.CreatePrefab("level_selection"), ":LevelSelectionScreen,UIEventListener", "left_arrow:UIAnchor", "right_arrow:UIAnchor",
			"top_anchor/world_name:UILabel,TweenPosition", "top_anchor/back_shadow:TweenScale", "bottom_anchor:UIAnchor",
			"bottom_anchor/level_info:UIPanel,TweenPosition", "bottom_anchor/level_info/base:UISprite", "bottom_anchor/level_info/level_name:UILabel",
			"bottom_anchor/level_info/best_score:UILabel", "bottom_anchor/final_level:UIPanel,TweenPosition", "bottom_anchor/final_level/base:UISprite",
			"bottom_anchor/final_level/level_name:UILabel", "bottom_anchor/final_level/best_score:UILabel",
			"bottom_anchor/final_level/azmuth_warning:CharacterSpeech,UIAnchor", "bottom_anchor/final_level/azmuth_warning/content:UIPanel,TweenPosition,TweenAlpha",
			"bottom_anchor/final_level/azmuth_warning/content/message:UILabel", "bottom_anchor/final_level/azmuth_warning/content/close_btn:UIButton");
		// Normal panel items are numbered 1 to 7, which Item(p_number) relies on; the final panel
		// holds items 1 to 3.
		for (int i = 1; i <= 7; i++) Tree(screen, LevelItem("bottom_anchor/level_info/levels/level_" + i));
		for (int i = 1; i <= 3; i++) Tree(screen, LevelItem("bottom_anchor/final_level/levels/level_" + i));
		for (int i = 0; i < s_worlds.Length; i++) Tree(screen, "bottom_anchor/little_balls/" + i + "_world:UISprite");
		// Both panels tween to Vector3.up, so a panel that has slid in ends exactly there;
		// TheLevelSelectionOpensByWhereThePlayerCameFrom reads that position.
		foreach (string panel in new[] { "level_info", "final_level" }) screen.transform.FindChild("bottom_anchor/" + panel).GetComponent<TweenPosition>().to = Vector3.up;
		// One colour entry per WorldID value, with key set to the lower-cased name (Undertown
		// gives "undertown") and ID set to the enum value plus one.
		Program.Set(screen.GetComponent<LevelSelectionScreen>(), "m_worldColors", Enum.GetValues(typeof(WorldID)).Cast<WorldID>().Select(w =>
			new LevelSelectionScreen.WorldColor { World = w, Key = w.ToString().ToLower(), ID = (int)w + 1, PlanetColor = Color.white }).ToArray());
		Program.Set(menu, "m_levelSelection", screen.GetComponent<LevelSelectionScreen>());

		return menu;
	}

	/// <summary>
	/// The level's menu holds the end game prefab; the header and modals it shows with.
	/// </summary>
	internal static void EndGamePrefab(MainMenuScreen p_menu, ModalsView p_modals)
	{
		// The level's menu from LevelTest has only the header anchor, so the labels the end screen
		// updates are added here.
		Tree(p_menu.gameObject, "screen/header/content/money/credits:UILabel", "screen/header/content/money/gems:UILabel",
			"screen/header/content/screen_name/Label:UILabel,UILocalize");
		// The new item modal is placed inactive.
		Tree(p_modals.gameObject, "new_item:NewItemModal").transform.FindChild("new_item").gameObject.SetActive(false);
		GameObject end = Tree(Engine.CreatePrefab("end_game"), ":EndGameScreen", "center_anchor:UIAnchor", "center_anchor/content/background_dots:MeshRenderer",
			"bottom_right_anchor:UIAnchor", "game_over", "level_complete", "level_complete/_screen0:TweenAlpha", "level_complete/sale_pop_up:SaleScreen",
			"level_complete/_screen1:TweenAlpha", "level_complete/_screen1/left_anchor:UIAnchor", "level_complete/_screen1/center_anchor/score:UILabel",
			"level_complete/_screen1/right_anchor/grid", "level_complete/_screen1/right_anchor/grid_postGame");
		Tree(end, Prefixed("level_complete/_screen0/missions", ":MissionsScreen", "/progress/collect_gems:UIButton", "/progress/collect_gems/Label:UILabel"));
		// Five missions, five progress fills and five stats, indexed 0 to 4.
		for (int i = 0; i < 5; i++)
		{
			Tree(end, Prefixed("level_complete/_screen0/missions/mission_" + i, ":MissionView,TweenScale", "/base:UISprite", "/progress:UILabel", "/description:UILabel"));
			Tree(end, "level_complete/_screen0/missions/progress/fill_" + i + ":UISprite");
			Tree(end, Prefixed("level_complete/_screen1/center_anchor/stats/" + i, ":EndGameStat", "/title:UILabel", "/score:UILabel"));
			// The stat under node i gets the Stats value i, so node order matches the enum.
			end.transform.FindChild("level_complete/_screen1/center_anchor/stats/" + i).GetComponent<EndGameStat>().StatType = (EndGameStat.Stats)i;
		}
		// Star particles and star sprites are named 01 to 03, matching the names the tests read.
		for (int i = 1; i <= 3; i++) Tree(end, "level_complete/_screen1/center_anchor/star_particle_0" + i, "level_complete/_screen1/center_anchor/star_0" + i + ":UISprite,TweenColor");
		// These start inactive so that the tests' activeSelf checks show only what the end screen
		// itself turned on.
		foreach (string inactive in new[] { "game_over", "level_complete/_screen0", "level_complete/_screen1", "level_complete/sale_pop_up",
			"level_complete/_screen1/center_anchor/star_particle_01", "level_complete/_screen1/center_anchor/star_particle_02", "level_complete/_screen1/center_anchor/star_particle_03" })
		{
			end.transform.FindChild(inactive).gameObject.SetActive(false);
		}
		end.transform.FindChild("center_anchor/content/background_dots").renderer.sharedMaterial = new Material();
		// Set from LevelTest forwards to Program.Set and stores the screen in the menu's
		// m_endGame.
		Set(p_menu, "m_endGame", end.GetComponent<EndGameScreen>());
	}

	/// <summary>
	/// The scene's game view with its card catalogue: one card per alien and per proto tool.
	/// </summary>
	internal static GameCardView Catalogue()
	{
		GameView game = Tree(new GameObject("game"), ":GameView", "cards:GameCardView").GetComponent<GameView>();
		game.Card = game.GetComponentInChildren<GameCardView>();
		// Every list is set, even the empty ones.
		game.Card.AttackCardList = new List<GameCard>();
		game.Card.ConsumableCardList = new List<GameCard>();
		game.Card.TrinketCardList = new List<GameCard>();
		game.Card.AlienCardList = new List<GameCard>();
		// Four aliens, each with its sprite named after its enum value.
		foreach (CharacterType alien in new[] { CharacterType.XLR8, CharacterType.FourArms, CharacterType.Articguana, CharacterType.Diamondhead })
		{
			AlienCard card = ScriptableObject.CreateInstance<AlienCard>();
			card.Category = GameCardType.AlienForm;
			card.Type = alien;
			card.Sprite = alien.ToString();
			game.Card.AlienCardList.Add(card);
		}
		game.Card.PrototoolCardList = new List<GameCard>();
		foreach (ProtoToolType tool in new[] { ProtoToolType.Whip, ProtoToolType.Pistol })
		{
			ProtoToolCard card = ScriptableObject.CreateInstance<ProtoToolCard>();
			card.Category = GameCardType.ProtoTool;
			card.Type = tool;
			card.Sprite = tool.ToString();
			game.Card.PrototoolCardList.Add(card);
		}
		return game.Card;
	}

	/// <summary>
	/// Boots with a profile that has played the tutorial and the given "key = value" texts in the
	/// English table, past the parents' notice.
	/// </summary>
	internal static void BootPlayed(params string[] p_strings)
	{
		// Set before the boot so the notice is treated as already shown.
		PlayerPrefs.SetInt("ShownParentsNotice", 1);
		Program.Boot();
		foreach (string text in p_strings)
		{
			// Splits on every " = ". For "message_locked_level = Finish the level before" the key
			// is "message_locked_level"; a text without " = " leaves no pair[1] and throws.
			string[] pair = text.Split(new[] { " = " }, StringSplitOptions.None);
			Program.Table("English").StringData.Add(new LocalizationTable.StringEntry { Key = pair[0], Value = pair[1] });
		}
		// The tutorial flag is set after these frames, on the profile the application holds by
		// then.
		Frames(5);
		OmniverseEntity.m_application.Controller.Profile.Data.PlayedTutorial = true;
	}

	/// <summary>
	/// Runs frames until the scene has loaded: its application object is in place, its content is
	/// not yet.
	/// </summary>
	internal static void WaitFor(string p_scene)
	{
		// Waits at most ten frames, then the assertion fails the test if the scene has not loaded.
		for (int i = 0; i < 10 && Application.loadedLevelName != p_scene; i++) Frames(1);
		Assert.Equal(p_scene, Application.loadedLevelName);
	}

	/// <summary>
	/// From the title scene the game loads the level selection, as the title's menu does, or, given
	/// p_from, as a level of that name does when it ends; then the scene is built.
	/// </summary>
	static LevelSelectController ToLevelSelection(string p_from = null, params string[] p_strings)
	{
		BootPlayed(p_strings);
		// Without p_from the load goes through the application. With it, TargetLevel records the
		// level left before Application loads the scene directly.
		if (p_from == null)
		{
			OmniverseEntity.m_application.LoadLevel("level_selection");
		}
		else
		{
			TargetLevel.Path.Add(p_from);
			TargetLevel.Target = "level_selection";
			Application.LoadLevel("level_selection");
		}
		WaitFor("level_selection");
		// Built right after the load, before the tests run further frames.
		return BuildLevelSelection();
	}

	/// <summary>
	/// The level item of the normal panel, numbered from 1.
	/// </summary>
	static LevelItem Item(int p_number)
	{
		return OmniverseEntity.m_application.UI.MainMenu.LevelSelection.transform.FindChild("bottom_anchor/level_info/levels/level_" + p_number).GetComponent<LevelItem>();
	}

	[Fact]
	public void LevelSelectionOpensOnTheTitleAndTurnsBetweenWorlds()
	{
		LevelSelectController select = ToLevelSelection();
		Profile.AlienForms.Add(CharacterType.XLR8);
		// A score on the first Undertown level opens the second one.
		Profile.AddToLevelScore(LevelID.Undertown3_1, 150);
		Frames(2);
		MainMenuScreen menu = OmniverseEntity.m_application.UI.MainMenu;
		Assert.Equal(MainMenuScreen.Screens.Title, menu.CurrentScreen);

		menu.Title.SendMessage("PlayClick");
		// Thirty frames let the screen transition finish before the check.
		Frames(30);
		Assert.Equal(MainMenuScreen.Screens.RootMenu, menu.CurrentScreen);
		select.RootMenu.PlayClick();
		Frames(30);
		Assert.Equal(MainMenuScreen.Screens.LevelSelection, menu.CurrentScreen);
		Transform screen = menu.LevelSelection.transform;
		Assert.Equal("PLANETNAME_FOREST", screen.FindChild("top_anchor/world_name").GetComponent<UILabel>().text);

		screen.SendMessage("RightArrowClick");
		Frames(30);
		Assert.Equal(WorldID.Undertown, select.GetCurrentWorld());
		Assert.Equal("PLANETNAME_UNDERTOWN", screen.FindChild("top_anchor/world_name").GetComponent<UILabel>().text);
		LevelItem first = Item(1), second = Item(2), third = Item(3);
		// The score of 150 is shown padded to six digits.
		Assert.Equal("000150", first.transform.FindChild("score").GetComponent<UILabel>().text);
		// A score of 150 lights two stars at full alpha and leaves the third at 0.4.
		Assert.Equal(new[] { 1f, 1f, 0.4f }, new[] { "star_1", "star_2", "star_3" }.Select(n => first.transform.FindChild(n).GetComponent<UISprite>().color.a));
		Assert.False(second.IsLocked);
		Assert.True(third.IsLocked);
		Assert.True(third.transform.FindChild("lock").gameObject.activeSelf);

		screen.SendMessage("LeftArrowClick");
		Frames(30);
		Assert.Equal("PLANETNAME_FOREST", screen.FindChild("top_anchor/world_name").GetComponent<UILabel>().text);
		// Any exception raised during the run would have been collected here.
		Assert.Empty(Engine.exceptions);
	}

	/// <summary>
	/// Each row gives the scene the player left and the screen and world the selection must open
	/// on.
	/// </summary>
	[Theory]
	[InlineData("start_menu", MainMenuScreen.Screens.Title, WorldID.Forest)]
	[InlineData("fire_4.3", MainMenuScreen.Screens.RootMenu, WorldID.Ship)]
	[InlineData("forest_2.7", MainMenuScreen.Screens.LevelSelection, WorldID.Undertown)]
	[InlineData("diamond_5.7", MainMenuScreen.Screens.LevelSelection, WorldID.Ship)]
	public void TheLevelSelectionOpensByWhereThePlayerCameFrom(string p_from, MainMenuScreen.Screens p_screen, WorldID p_world)
	{
		LevelSelectController select = ToLevelSelection(p_from);
		Frames(2);
		Assert.Equal(p_screen, OmniverseEntity.m_application.UI.MainMenu.CurrentScreen);
		Assert.Equal(p_world, select.GetCurrentWorld());
		// The Ship world's panel slides in and the normal one out; every other world the reverse.
		if (p_screen == MainMenuScreen.Screens.LevelSelection)
		{
			// Forty more frames let the panel tweens reach their end.
			Frames(40);
			Transform panels = OmniverseEntity.m_application.UI.MainMenu.LevelSelection.transform.FindChild("bottom_anchor");
			// Each panel counts as slid in when its position equals the Vector3.up set in
			// BuildMenu.
			Assert.Equal(new[] { p_world != WorldID.Ship, p_world == WorldID.Ship }, new[] { "level_info", "final_level" }.Select(n => panels.FindChild(n).localPosition == Vector3.up));
		}
		Assert.Empty(Engine.exceptions);
	}

	/// <summary>
	/// A press on the planets (whose button sends StartPlanetSwype) dragged across the screen over
	/// ten frames, then released.
	/// </summary>
	static void Swipe(LevelSelectController p_select, float p_fromX, float p_toX)
	{
		Input.SetMousePosition(new Vector3(p_fromX, 300f, 0f));
		Input.SetKey(KeyCode.Mouse0, true);
		// The press is held for one frame before StartPlanetSwype, so the swipe starts from
		// p_fromX.
		Frames(1);
		p_select.SendMessage("StartPlanetSwype");
		for (int i = 1; i <= 10; i++)
		{
			// Linear steps: from 800 to 200, step i puts the mouse at 800 - 60i, which is 740, 680
			// and so on down to 200.
			Input.SetMousePosition(new Vector3(p_fromX + (p_toX - p_fromX) * i / 10f, 300f, 0f));
			Frames(1);
		}
		Input.SetKey(KeyCode.Mouse0, false);
		// After the release, thirty frames let the planets turn to the next world.
		Frames(30);
	}

	[Fact]
	public void ASwipeTurnsToTheNextOrThePreviousWorld()
	{
		LevelSelectController select = ToLevelSelection("forest_2.7");
		Frames(30);
		UILabel name = OmniverseEntity.m_application.UI.MainMenu.LevelSelection.transform.FindChild("top_anchor/world_name").GetComponent<UILabel>();
		// Dragging right to left moves from Undertown to Fire; the reverse drag returns.
		Swipe(select, 800f, 200f);
		Assert.Equal(WorldID.Fire, select.GetCurrentWorld());
		Assert.Equal("PLANETNAME_FIRE", name.text);
		Swipe(select, 200f, 800f);
		Assert.Equal(WorldID.Undertown, select.GetCurrentWorld());
		Assert.Equal("PLANETNAME_UNDERTOWN", name.text);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void ALevelOpensAfterAStarAndAWorldWithoutItsAliensWarns()
	{
		// The warning's {0} is filled with 1, and the label shows both texts upper-cased.
		LevelSelectController select = ToLevelSelection("forest_2.7", "text_warning_undertown = Azmuth: you need {0} alien to land here",
			"message_locked_level = Finish the level before");
		Frames(30);
		Transform screen = OmniverseEntity.m_application.UI.MainMenu.LevelSelection.transform;
		CharacterSpeech warning = OmniverseEntity.m_application.UI.MainMenu.LevelSelection.AzmuthWarning;
		Assert.True(warning.gameObject.activeSelf);
		Assert.Equal("AZMUTH: YOU NEED 1 ALIEN TO LAND HERE", warning.transform.FindChild("content/message").GetComponent<UILabel>().text);
		// Without any alien, all seven levels of Undertown stay locked.
		Assert.True(Enumerable.Range(1, 7).All(i => Item(i).IsLocked));

		// With an alien the world opens: its first level, and the next once the first has a star.
		Profile.AlienForms.Add(CharacterType.XLR8);
		Profile.AddToLevelScore(LevelID.Undertown3_1, 10);
		// Turning away and back redraws the world with the alien and the star just added.
		screen.SendMessage("LeftArrowClick");
		Frames(30);
		screen.SendMessage("RightArrowClick");
		Frames(30);
		Assert.False(warning.gameObject.activeSelf);
		Assert.Equal(new[] { false, false, true }, new[] { Item(1).IsLocked, Item(2).IsLocked, Item(3).IsLocked });
		// Clicking a locked level replaces the warning with the locked message.
		Item(3).SendMessage("OnClick");
		Assert.True(warning.gameObject.activeSelf);
		Assert.Equal("FINISH THE LEVEL BEFORE", warning.transform.FindChild("content/message").GetComponent<UILabel>().text);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void ChoosingALevelPlaysIt()
	{
		LevelSelectController select = ToLevelSelection("forest_2.7");
		Profile.AlienForms.Add(CharacterType.XLR8);
		Profile.AddToLevelScore(LevelID.Undertown3_1, 10);
		Frames(30);

		Item(2).SendMessage("OnClick");
		Frames(5);
		// Choosing a level sets the shop tutorial flag and saves it to the "OmniverseProfile"
		// preference.
		Assert.True(Profile.PlayedShopTutorial);
		Assert.Equal("undertown_3.2", TargetLevel.Target);
		Assert.Equal("level_selection", TargetLevel.From);
		Assert.Contains("\"PlayedShopTutorial\":true", PlayerPrefs.GetString("OmniverseProfile"));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void APlayHavenRewardAddsGemsWhileTheLevelSelectionIsUp()
	{
		GameObject playHaven = new GameObject("playhaven");
		// The manager survives the scene loads, so it can still give rewards after the scene is
		// left.
		UnityEngine.Object.DontDestroyOnLoad(playHaven);
		PlayHavenManager manager = playHaven.AddComponent<PlayHavenManager>();
		ToLevelSelection();
		Frames(2);
		// Opening the selection requests the title screen reward placement.
		Assert.Contains("title_screen_reward", manager.requests);
		int gems = Profile.Money.Gems;

		manager.GiveReward(1, new PlayHaven.Reward { quantity = 3 });
		Assert.Equal(gems + 3, Profile.Money.Gems);

		// Once the scene is left its controller no longer hears rewards.
		OmniverseEntity.m_application.LoadLevel("start_menu", false);
		Frames(2);
		manager.GiveReward(2, new PlayHaven.Reward { quantity = 3 });
		// The gem count is unchanged from after the first reward.
		Assert.Equal(gems + 3, Profile.Money.Gems);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TheEndOfALevelCountsTheScoreUpWithItsStarsAndGoesOn()
	{
		// The loaded profile starts with 1000 seconds of play time.
		StartLevel(p => p.PlayTime = 1000);
		EndGamePrefab(Menu, Modals);
		Game.Score = 150;
		Game.GameWin();
		// Ten seconds are 300 frames, since Seconds runs 30 frames per second.
		Seconds(10f);

		Transform end = Menu.EndGame.transform;
		// The score appears after its key, padded to seven digits.
		Assert.Equal("TEXT_ENDGAME_SCORE 0000150", end.FindChild("level_complete/_screen1/center_anchor/score").GetComponent<UILabel>().text);
		// Two stars for 150 show the first two star particles.
		Assert.Equal(new[] { true, true, false }, new[] { 1, 2, 3 }.Select(i => end.FindChild("level_complete/_screen1/center_anchor/star_particle_0" + i).gameObject.activeSelf));
		// Forest2_2 is the LevelTest level "forest_2.2", so the win stored its score.
		Assert.Equal(150, Profile.GetLevelScore(LevelID.Forest2_2));
		Assert.Equal(2, App.Controller.Profile.Score.GetStars(LevelID.Forest2_2));
		// The autosave, 13 seconds in, adds the time played in the level to the saved play time.
		Seconds(4f);
		// The lower bound is the 1000 seconds set at the start plus the 13 seconds until the
		// autosave; the upper bound allows for all time elapsed.
		Assert.InRange(Profile.PlayTime, 1013.0, 1000.0 + Time.time);

		end.SendMessage("OnReplayClick");
		Assert.Equal(Level, TargetLevel.Target);
		// Next level moves from forest_2.2 to forest_2.3.
		end.SendMessage("OnNextLevelClick");
		Assert.Equal("forest_2.3", TargetLevel.Target);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void ALostLevelShowsGameOverAndKeepsNoScore()
	{
		StartLevel();
		EndGamePrefab(Menu, Modals);
		Game.Score = 150;
		Game.GameLose();
		Seconds(5f);

		Transform end = Menu.EndGame.transform;
		Assert.True(end.FindChild("game_over").gameObject.activeSelf);
		Assert.False(end.FindChild("level_complete").gameObject.activeSelf);
		// A lost level stores neither a score nor stars.
		Assert.Equal(0, Profile.GetLevelScore(LevelID.Forest2_2));
		Assert.Equal(0, App.Controller.Profile.Score.GetStars(LevelID.Forest2_2));
		Assert.Empty(Engine.exceptions);
	}
}
