// The start, written for this port: it plays the engine's part. It builds each scene's application
// object as the scene file would (the game's own classes, their serialized values set by name),
// loads the boot scene and runs frames until the title scene has loaded.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// The title menu: the scene in which MainMenuScreen opens its title screen.
	/// </summary>
	public const string TitleScene = "start_menu";
	public const string TutorialScene = "ship_1.1";
	/// <summary>
	/// The store's product ids of the gem packs, smallest first.
	/// </summary>
	public static readonly string[] GemProducts = { "gems_pack_1", "gems_pack_2", "gems_pack_3" };

	static OmniverseProfile s_profile;
	static OmniverseProfile s_tutorialProfile;
	static CharacterData s_progression;
	static LocalizationBen10 s_localization;
	static CharacterLibrary s_characters;
	static Localization s_texts;

	/// <summary>
	/// Boots the game with the prefs in the folder given as first argument (or a temporary one)
	/// and ends with 0 once the title scene has loaded.
	/// </summary>
	public static int Main(string[] p_args)
	{
		string prefs = p_args.Length > 0 ? p_args[0] : Path.Combine(Path.GetTempPath(), "omniverse-host");
		Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS_DIR", prefs);
		Debug.Log("PlayerPrefs in " + prefs);
		Boot();
		int after = -1;
		for (int frame = 0; frame < 600 && after != 0; frame++)
		{
			Engine.Frame(1f / 30f);
			if (after < 0 && Application.loadedLevelName != "loading") after = 5;
			if (after > 0) after--;
		}
		Engine.Quit();
		return Application.loadedLevelName == TitleScene ? 0 : 1;
	}

	/// <summary>
	/// Lists the scenes in build order, makes the assets the scenes share, puts the scene loader in
	/// place and asks for the boot scene, which the next frame loads.
	/// </summary>
	public static void Boot()
	{
		// The preloader comes first: once its splashes are shown it loads the scene after it.
		Engine.levels.AddRange(new[] { "preloader", "loading", "main", "start_menu", "load_level", "level_selection", "comic_intro" });
		for (LevelID level = LevelID.Forest2_1; level <= LevelID.Ship6_3; level++) Engine.levels.Add(OmniverseApplication.ToSceneName(level));
		Engine.levels.Add("comic_end");

		// The profile asset and the tutorial's (played on in ship_1.1) hold a fresh profile; the progression table its default curves.
		s_profile = ScriptableObject.CreateInstance<OmniverseProfile>();
		s_profile.Money = new OmniverseProfileController.Money();
		s_profile.Reset();
		s_tutorialProfile = ScriptableObject.CreateInstance<OmniverseProfile>();
		s_tutorialProfile.Money = new OmniverseProfileController.Money();
		s_tutorialProfile.Reset();
		s_progression = ScriptableObject.CreateInstance<CharacterData>();

		GameObject localization = Engine.CreatePrefab("localization");
		s_localization = localization.AddComponent<LocalizationBen10>();
		s_localization.Language = new List<LocalizationTable> { NewTable("English"), NewTable("Arabic") };
		s_texts = localization.AddComponent<Localization>();

		// The library of the level's characters, one slot per character type: a slot the scene does
		// not fill is loaded from Resources by the type's name.
		s_characters = ScriptableObject.CreateInstance<CharacterLibrary>();
		s_characters.Characters = new List<CharacterActor>(new CharacterActor[(int)CharacterType.Tuchanka]);

		Engine.sceneLoader = BuildScene;
		Application.LoadLevel("loading");
	}

	/// <summary>
	/// Puts the scene's application object in place: built inactive, its fields set, then
	/// activated, so that every script wakes with its serialized values as on a scene load.
	/// </summary>
	public static void BuildScene(string p_scene)
	{
		Debug.Log("Load scene [" + p_scene + "]");
		GameObject root = new GameObject("application");
		root.SetActive(false);
		OmniverseApplication application = root.AddComponent<OmniverseApplication>();
		Set(application, "m_localizationAsset", s_localization);
		root.AddComponent<Ben10Controller>();
		root.AddComponent<TransitionController>();

		OmniverseProfileController profile = root.AddComponent<OmniverseProfileController>();
		Set(profile, "m_data", s_profile);
		profile.TutorialData = s_tutorialProfile;
		profile.ProgressionTable = s_progression;
		profile.Ben10AttackSlotsPriceAndLevel = Prices(0, 1000, 2500);
		profile.RookAttackSlotsPriceAndLevel = Prices(0, 1000, 2500);
		profile.ConsumableSlotsPriceAndLevel = Prices(0, 500, 1500, 3000);
		profile.AlienSlotsPriceAndLevel = Prices(0, 800, 2000, 4000, 8000);
		profile.GoldResearchPrice = new OmniverseProfileController.Money { Credits = 1500 };
		profile.SilverResearchPrice = new OmniverseProfileController.Money { Credits = 1000 };
		profile.BronzeReseachPrice = new OmniverseProfileController.Money { Credits = 500 };
		profile.ResearchMinutePrice = new OmniverseProfileController.Money { Gems = 1 };
		// The score table, which the level selection and the end of a level read.
		profile.Score = root.AddComponent<ScoreController>();
		profile.Score.StarScores = new List<ScoreController.LevelScore>();
		for (LevelID level = LevelID.Forest2_1; level <= LevelID.Ship6_3; level++)
		{
			profile.Score.StarScores.Add(new ScoreController.LevelScore { Level = level, TwoStarsScore = 100, ThreeStarsScore = 200 });
		}

		GameObject fade = new GameObject("transition");
		fade.transform.parent = root.transform;
		fade.AddComponent<UISprite>();
		fade.AddComponent<TransitionControllerNGUI>();

		if (p_scene == "loading")
		{
			LoadingController loading = root.AddComponent<LoadingController>();
			loading.TitleScene = TitleScene;
			loading.TutorialScene = TutorialScene;
			root.AddComponent<LoadController>();
		}
		else if (p_scene == "main")
		{
			// The entry scene: its controller and the movie it waits for (the login screen is content).
			MainController main = root.AddComponent<MainController>();
			main.TitleScene = TitleScene;
			main.TutorialScene = TutorialScene;
			GameObject movie = new GameObject("movie");
			movie.transform.parent = root.transform;
			main.Movie = movie.AddComponent<MovieController>();
		}
		else if (p_scene == "load_level")
		{
			root.AddComponent<LoadLevelController>().Args = new List<string>();
		}
		else if (p_scene == "level_selection")
		{
			LevelSelectController select = root.AddComponent<LevelSelectController>();
			select.CheckPointList = new List<Transform>();
			select.Planets = new List<GameObject>();
		}
		else if (p_scene.Contains("."))
		{
			// A level: its game controller, the characters' library, and the scenes in build order
			// for the end screen's Next.
			root.AddComponent<GameController>();
			Set(root.AddComponent<ReadSceneNames>(), "m_scenes", Engine.levels.ToArray());
			application.Resource = s_characters;
			profile.TutorialMonsterHP = 10;
			profile.TutorialMonsterStr = 1;
		}
		else if (p_scene.StartsWith("comic_"))
		{
			// The comic's controller, its pages with no art to swap.
			GameObject comic = new GameObject("comic");
			comic.transform.parent = root.transform;
			comic.AddComponent<ComicController>().MaterialsToChange = new Material[0];
			if (p_scene == "comic_end")
			{
				// The end comic wins the last level: its game controller and the characters' library.
				root.AddComponent<GameController>();
				application.Resource = s_characters;
			}
		}
		if (p_scene == TitleScene || p_scene == "level_selection" || p_scene.Contains("."))
		{
			// The scenes with the menus sell gems through the store.
			root.AddComponent<OmniverseGoogleIAB>();
			root.AddComponent<OmniversePurchaseController>().Ids_Android = GemProducts;
		}
		if (p_scene.Contains("."))
		{
			// A level's music: the world's theme on a source of its own and the room themes (blank
			// clips), at the volumes the scene sets; the challenge rooms use the battle theme.
			GameObject audio = new GameObject("audio");
			audio.transform.parent = root.transform;
			AudioController music = audio.AddComponent<AudioController>();
			GameObject theme = new GameObject("level_theme");
			theme.transform.parent = audio.transform;
			music.LevelTheme = theme.AddComponent<AudioSource>();
			music.LevelTheme.clip = new AudioClip { name = "level_theme" };
			music.LevelTheme.loop = true;
			music.ShipTutorialVolume = 0.5f;
			music.ForestVolume = 0.6f;
			music.UndertownVolume = 0.7f;
			music.FireVolume = 0.8f;
			music.DiamondVolume = 0.9f;
			music.ShipVolume = 1f;
			music.BattleTheme = new AudioClip { name = "battle_theme" };
			music.PuzzleTheme = new AudioClip { name = "puzzle_theme" };
			music.BossTheme = new AudioClip { name = "boss_theme" };
			music.GameOverTheme = new AudioClip { name = "game_over_theme" };
			music.EndLevelTheme = new AudioClip { name = "end_level_theme" };
			music.BattleVolume = music.PuzzleVolume = music.BossVolume = 0.8f;
			music.GameOverVolume = music.EndLevelVolume = 1f;
		}
		// NGUI's Localization beside the tables reads the same texts, one text asset per table, as
		// they are when the scene's localization object is made from the asset.
		s_texts.languages = s_localization.Language.ConvertAll(Texts).ToArray();
		root.SetActive(true);
	}

	static LocalizationTable NewTable(string p_language)
	{
		return new LocalizationTable { Name = p_language, StringData = new List<LocalizationTable.StringEntry>(), AssetData = new List<LocalizationTable.AssetEntry>() };
	}

	/// <summary>
	/// The localization asset's table of a language; the game's texts were scene assets and are not
	/// written, so a test puts in it the texts that its check reads before the scene it checks loads.
	/// </summary>
	public static LocalizationTable Table(string p_language)
	{
		return s_localization.Language.Find(p_table => p_table.Name == p_language);
	}

	static TextAsset Texts(LocalizationTable p_table)
	{
		return TextAsset.FromString(p_table.Name, string.Join("\n", p_table.StringData.ConvertAll(p_entry => p_entry.Key + " = " + p_entry.Value)));
	}

	/// <summary>
	/// One entry per slot, in credits; slot i unlocks at level i + 1.
	/// </summary>
	static OmniverseProfileController.PriceAndLevel[] Prices(params int[] p_credits)
	{
		var prices = new OmniverseProfileController.PriceAndLevel[p_credits.Length];
		for (int i = 0; i < prices.Length; i++)
		{
			prices[i] = new OmniverseProfileController.PriceAndLevel { Price = new OmniverseProfileController.Money { Credits = p_credits[i] }, UnlockLevel = i + 1 };
		}
		return prices;
	}

	/// <summary>
	/// Sets a serialized field by name, whatever its access level.
	/// </summary>
	public static void Set(object p_target, string p_field, object p_value)
	{
		p_target.GetType().GetField(p_field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(p_target, p_value);
	}
}
