/*
 * Tests settings behaviour on top of LevelTest: localized labels and the language picker, level
 * and room music, the sprite and screen-quad fades, debug keys and overlays, skip buttons,
 * jaldatec.ui layout and stats, and the per-device atlas and quality choice. Objects are mostly
 * built inactive, given their serialized fields and then activated, so their wake-up code finds a
 * complete setup. The helpers at the top of each region build those objects. NewRun writes private
 * static fields back to their starting values by reflection, so static state left by an earlier
 * test does not carry over. The tests advance fixed frames and end by requiring Engine.exceptions
 * to be empty.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Language and localized text, music and sound, fades, device and quality, debug commands,
/// skipping, and the jaldatec.ui views in the game.
/// </summary>
public class GameSettingsTests : LevelTest
{
	/// <summary>
	/// Used as the Arabic table's languageName entry; the picker test expects it shown after
	/// ArabicFixer.Fix.
	/// </summary>
	const string ARABIC_NAME = "\u0639\u0631\u0628\u064A";

	/// <summary>
	/// Boots to the title scene with the given texts ("Language", "key", "value") in the
	/// localization asset's tables.
	/// </summary>
	static void BootWith(params string[][] p_texts)
	{
		Program.Boot();
		// Entries are added after Program.Boot and before the first frame runs.
		foreach (string[] __text in p_texts)
		{
			// Each entry is {language, key, value}; Program.Table picks the table of the named
			// language.
			Program.Table(__text[0]).StringData.Add(new LocalizationTable.StringEntry { Key = __text[1], Value = __text[2] });
		}
		Frames(5);
	}

	static string[] Text(string p_language, string p_key, string p_value)
	{
		return new[] { p_language, p_key, p_value };
	}

	static UIFont Font(string p_name)
	{
		// A font made as a prefab with the given name, so tests can tell a reference font from its
		// replacements by identity.
		return Engine.CreatePrefab(p_name).AddComponent<UIFont>();
	}

	/// <summary>
	/// A label as a scene holds it: built inactive, its scripts' serialized values set, then woken.
	/// </summary>
	static UILabel Label(string p_name, UIFont p_font, Transform p_parent)
	{
		GameObject __go = new GameObject(p_name);
		// Inactive before the label is added, so nothing wakes until Wake, after the font and any
		// localizer are attached.
		__go.SetActive(false);
		__go.transform.parent = p_parent;
		UILabel __label = __go.AddComponent<UILabel>();
		__label.font = p_font;
		return __label;
	}

	static T Wake<T>(T p_component) where T : Component
	{
		// Activating the object runs the wake-up of every component added while it was inactive.
		p_component.gameObject.SetActive(true);
		return p_component;
	}

	/// <summary>
	/// Gives a static field of the game the value it has when the game starts: each test is a new
	/// run of the game.
	/// </summary>
	static void NewRun(System.Type p_type, string p_field, object p_value)
	{
		// Finds a non-public static field by name; a name that matches nothing makes GetField
		// return null, and SetValue then throws.
		p_type.GetField(p_field, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, p_value);
	}

	static LocalizedLabel Localized(UILabel p_label, string p_key)
	{
		LocalizedLabel __localized = p_label.gameObject.AddComponent<LocalizedLabel>();
		// Program.Set fills the field by name; LocalizedLabel keeps its key in _key and UILocalize
		// (below) in m_key.
		Program.Set(__localized, "_key", p_key);
		return __localized;
	}

	static UILocalize Localize(UILabel p_label, string p_key)
	{
		UILocalize __localize = p_label.gameObject.AddComponent<UILocalize>();
		Program.Set(__localize, "m_key", p_key);
		return __localize;
	}

	#region Localized text and language
	[Fact]
	public void LabelsShowTheTextOfTheCurrentLanguage()
	{
		List<string[]> texts = new List<string[]> { Text("English", "text_play", "Play"), Text("English", "text_ok", "Ok") };
		// Sixteen hints, loadHint_01 to loadHint_16 with two-digit numbers, so any hint the load
		// screen picks has a text.
		for (int i = 1; i <= 16; i++) texts.Add(Text("English", "loadHint_" + i.ToString("00"), "hint " + i));
		BootWith(texts.ToArray());

		// LocalizedLabel goes on play and missing, UILocalize on ok. The asserts expect PLAY, Ok,
		// and the bare key text_none for the key with no entry.
		UILabel play = Label("play", Font("EXO_reference"), null);
		Localized(play, "text_play");
		UILabel ok = Label("ok", Font("plain"), null);
		Localize(ok, "text_ok");
		UILabel missing = Label("missing", Font("plain"), null);
		Localized(missing, "text_none");
		Wake(play);
		Wake(ok);
		Wake(missing);

		// The load screen with its hint and background, as the loading screen holds them.
		GameObject screen = new GameObject("load_screen");
		screen.SetActive(false);
		GameObject anchor = new GameObject("bottom_anchor");
		anchor.transform.parent = screen.transform;
		anchor.AddComponent<UIAnchor>();
		Label("hint", null, anchor.transform).gameObject.SetActive(true);
		GameObject dots = new GameObject("background_dots");
		dots.transform.parent = screen.transform;
		// The background needs a renderer with a material, set before LoadScreen is added and the
		// screen woken.
		dots.AddComponent<MeshRenderer>().sharedMaterial = new Material();
		screen.AddComponent<LoadScreen>();
		screen.SetActive(true);
		Frames(2);

		Assert.Equal("PLAY", play.text);
		Assert.Equal("Ok", ok.text);
		Assert.Equal("text_none", missing.text);
		string hint = anchor.transform.FindChild("hint").GetComponent<UILabel>().text;
		// The hint is one of the sixteen texts, upper-cased.
		Assert.Matches("^HINT ([1-9]|1[0-6])$", hint);
		// The English label keeps a scale of one, unlike the mirrored Arabic labels in the next
		// test.
		Assert.Equal(Vector3.one, play.transform.localScale);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void ChoosingArabicInTheSettingsShowsTheArabicTextsMirrored()
	{
		BootWith(Text("English", "languageName", "English"), Text("Arabic", "languageName", ARABIC_NAME),
			Text("English", "text_play", "Play"), Text("Arabic", "text_play", "\u0627\u0644\u0639\u0628"),
			Text("English", "text_ok", "Ok"), Text("Arabic", "text_ok", "\u0646\u0639\u0645"));

		// The font controller, a localized title on screen and the language list of the settings.
		UIFont exo = Font("EXO_reference");
		UIFont arabicFont = Font("arabic");
		UIFont latinFont = Font("exo_latin");
		GameObject fonts = new GameObject("fonts");
		fonts.SetActive(false);
		// One font entry: labels on EXO_reference take the arabic font for Arabic and exo_latin
		// for any other language.
		fonts.AddComponent<LanguageController>().ReplacementData = new List<LanguageController.FontEntry> {
			new LanguageController.FontEntry { ReferenceFont = exo, DefaultFont = latinFont, SpecialFonts = new[] {
				new LanguageController.LanguageEntry { Font = arabicFont, Languges = new[] { "Arabic" } } } } };
		fonts.SetActive(true);
		UILabel title = Label("title", exo, null);
		title.pivot = UIWidget.Pivot.Left;
		// With a left pivot and a 200 line width, mirroring flips the scale to -1 and moves x from
		// 0 to 200, as asserted after the switch.
		title.lineWidth = 200;
		Localized(title, "text_play");
		UILabel ok = Label("ok", exo, null);
		Localize(ok, "text_ok");
		Wake(title);
		Wake(ok);

		GameObject language = new GameObject("language");
		GameObject panel = new GameObject("Panel");
		panel.transform.parent = language.transform;
		panel.SetActive(false);
		GameObject template = new GameObject("item");
		template.SetActive(false);
		template.transform.parent = panel.transform;
		// The template is cloned into the grid once per supported language. The clones are found
		// as _A_English and _B_Arabic: a letter for the position, then the language.
		LanguageSelectionItem item = template.AddComponent<LanguageSelectionItem>();
		GameObject grid = new GameObject("grid");
		grid.transform.parent = panel.transform;
		GameObject box = new GameObject("checkbox");
		box.transform.parent = template.transform;
		UICheckbox checkbox = box.AddComponent<UICheckbox>();
		checkbox.eventReceiver = template;
		checkbox.functionName = "OnLanguageSelected";
		// Checkboxes sharing the grid as radio root act as one group; the loop below checks that
		// exactly one box is checked.
		checkbox.radioButtonRoot = grid.transform;
		Label("label", exo, template.transform).gameObject.SetActive(true);
		LanguageSettings settings = language.AddComponent<LanguageSettings>();
		settings.TemplateItem = item;
		settings.TargetGrid = grid.AddComponent<UIGrid>();
		settings.SupportedLanguages = new[] { "English", "Arabic" };
		Frames(1);

		settings.Show();
		Frames(2);
		Transform english = grid.transform.FindChild("_A_English");
		Transform arabic = grid.transform.FindChild("_B_Arabic");
		Assert.Equal("ENGLISH", english.GetComponentInChildren<UILabel>().text);
		// The Arabic name is shown in ArabicFixer's form and with the arabic font, while the
		// English name is upper-cased.
		Assert.Equal(ArabicSupport.ArabicFixer.Fix(ARABIC_NAME), arabic.GetComponentInChildren<UILabel>().text);
		Assert.Same(arabicFont, arabic.GetComponentInChildren<UILabel>().font);
		Assert.True(english.GetComponentInChildren<UICheckbox>().isChecked);
		Assert.False(arabic.GetComponentInChildren<UICheckbox>().isChecked);
		Assert.Equal("PLAY", title.text);

		// Tapping the Arabic box switches the language, stores it in the Language pref, mirrors
		// the title, translates ok and points the reference font's replacement at the arabic font.
		arabic.GetComponentInChildren<UICheckbox>().SendMessage("OnClick");
		Frames(1);

		Assert.Equal("Arabic", Localization.instance.currentLanguage);
		Assert.Equal("Arabic", PlayerPrefs.GetString("Language"));
		Assert.Equal("\u0627\u0644\u0639\u0628", title.text);
		Assert.Equal(-1f, title.transform.localScale.x);
		Assert.Equal(200f, title.transform.localPosition.x);
		Assert.Equal("\u0646\u0639\u0645", ok.text);
		Assert.Same(arabicFont, exo.replacement);

		// Each later tap in the same visit leaves the game in the language tapped, its box alone checked.
		foreach (Transform tapped in new[] { arabic, english, arabic, english, arabic })
		{
			tapped.GetComponentInChildren<UICheckbox>().SendMessage("OnClick");
			Frames(1);
			Assert.Equal(tapped == english ? "English" : "Arabic", Localization.instance.currentLanguage);
			Assert.Equal(new[] { tapped }, grid.GetComponentsInChildren<UICheckbox>().Where(c => c.isChecked).Select(c => c.transform.parent));
		}

		// The next scene keeps the choice.
		App.LoadLevel(Program.TitleScene, false);
		// A label created after the scene change reads Arabic and is mirrored, so the choice
		// outlives the scene.
		Frames(2);
		UILabel next = Label("next", exo, null);
		Localized(next, "text_play");
		Wake(next);
		Assert.Equal("\u0627\u0644\u0639\u0628", next.text);
		Assert.Equal(-1f, next.transform.localScale.x);
		Assert.Empty(Engine.exceptions);
	}
	#endregion

	#region Music and sound
	/// <summary>
	/// A WAV file of p_seconds of 8 kHz mono 8-bit sound in the game's streaming assets (in the
	/// test's own folder, removed with it).
	/// </summary>
	static void Wav(string p_name, float p_seconds)
	{
		// Points the data path into the test's prefs folder, so the streaming-assets folder is
		// made there and deleted with it.
		Application.dataPath = System.IO.Path.Combine(System.Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS_DIR"), "data");
		System.IO.Directory.CreateDirectory(Application.streamingAssetsPath);
		// A 44-byte header followed by 8000 one-byte samples a second; 0.5 s gives 44 + 4000 =
		// 4044 bytes.
		byte[] wav = new byte[44 + (int)(8000 * p_seconds)];
		// Writes 8000 at offset 28, where a WAV header keeps the byte rate (8000 bytes a second
		// for 8 kHz mono 8-bit); the other header bytes stay zero.
		System.BitConverter.GetBytes(8000).CopyTo(wav, 28);
		System.IO.File.WriteAllBytes(System.IO.Path.Combine(Application.streamingAssetsPath, p_name), wav);
	}

	[Fact]
	public void ALevelPlaysItsWorldThemeAndTheRoomThemesMutedWhenSoundIsOff()
	{
		// Sound is switched off in the profile as the level starts. The listener volume is then 0,
		// while the level theme still plays at 0.6.
		StartLevel(p_profile => App.Controller.Profile.Sound = false);
		AudioController music = App.Controller.Audio;
		// The controller's own AudioSource plays the room and ending themes; the level theme has
		// its own source.
		AudioSource rooms = music.audio;
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal(0.6f, music.LevelTheme.volume);
		Assert.True(music.LevelTheme.isPlaying);

		View.GameMode = GameModes.Battle;
		Frames(1);
		Assert.False(music.LevelTheme.isPlaying);
		Assert.Same(music.BattleTheme, rooms.clip);
		Assert.True(rooms.isPlaying);
		View.GameMode = GameModes.Exploration;
		Frames(1);
		Assert.True(music.LevelTheme.isPlaying);
		Assert.False(rooms.isPlaying);
		// Game over puts its theme on the room source with looping off.
		Game.State = GameController.GameStates.GameOver;
		Frames(1);
		Assert.Same(music.GameOverTheme, rooms.clip);
		Assert.False(rooms.loop);
		// SwitchMute flips the listener volume from 0 back to 1.
		AudioController.SwitchMute();
		Assert.Equal(1f, AudioListener.volume);

		// A voice line is silenced when voice-overs are off; a streamed sound plays once.
		App.Controller.Profile.VoiceOvers = false;
		GameObject voice = new GameObject("voice");
		voice.SetActive(false);
		AudioSource line = voice.AddComponent<AudioSource>();
		PlaySoundAction say = voice.AddComponent<PlaySoundAction>();
		// Voice-overs are off, so the line's AudioSource and PlaySoundAction end up disabled.
		voice.AddComponent<DisableSoundBySetting>().DisableIfVoiceOverDisabled = true;
		Wav("intro.wav", 0.5f);
		GameObject streamed = new GameObject("streamed");
		streamed.SetActive(false);
		streamed.AddComponent<PlayStreamedAudio>().AudioName = "intro.wav";
		voice.SetActive(true);
		streamed.SetActive(true);
		Frames(2);
		Assert.False(line.enabled);
		Assert.False(say.enabled);
		// The streamed file plays as a one-shot on the _proxy object, named after the file without
		// its extension, and its own object then deactivates.
		AudioClip intro = GameObject.Find("_proxy").audio.oneShots[0];
		Assert.Equal("intro", intro.name);
		// Compared to three decimal places: 4000 samples at 8000 a second is 0.5 s.
		Assert.Equal(0.5f, intro.length, 3);
		Assert.False(streamed.activeSelf);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void EachRoomModeHasItsThemeAndTheEndsTheirs()
	{
		StartLevel();
		AudioController music = App.Controller.Audio;
		AudioSource rooms = music.audio;
		// Treasure shares the puzzle theme and Miniboss the boss theme. Each mode plays at 0.8 and
		// pauses the level theme until exploration resumes.
		var themes = new Dictionary<GameModes, AudioClip> {
			{ GameModes.Challenge, music.BattleTheme }, { GameModes.Puzzle, music.PuzzleTheme }, { GameModes.Treasure, music.PuzzleTheme },
			{ GameModes.Miniboss, music.BossTheme }, { GameModes.Boss, music.BossTheme } };
		foreach (KeyValuePair<GameModes, AudioClip> theme in themes)
		{
			View.GameMode = theme.Key;
			Frames(1);
			Assert.Same(theme.Value, rooms.clip);
			Assert.Equal(0.8f, rooms.volume);
			Assert.False(music.LevelTheme.isPlaying);
			View.GameMode = GameModes.Exploration;
			Frames(1);
			Assert.True(music.LevelTheme.isPlaying);
		}
		// Outside a running game the mode changes no music.
		Game.State = GameController.GameStates.Paused;
		View.GameMode = GameModes.Battle;
		Frames(1);
		Assert.True(music.LevelTheme.isPlaying);
		// Level end puts its theme on the room source with looping off.
		Game.State = GameController.GameStates.LevelEnd;
		Frames(1);
		Assert.Same(music.EndLevelTheme, rooms.clip);
		Assert.False(rooms.loop);
		Assert.Equal(1f, AudioListener.volume);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void RawSoundFillsTheMixOnceAndTheOutputRateIsAskedFor()
	{
		Boot();
		GameObject raw = new GameObject("raw");
		raw.SetActive(false);
		raw.AddComponent<AudioSource>();
		RawAudio sound = raw.AddComponent<RawAudio>();
		// Six samples in two channels make three source frames: (0.1, 0.2), (0.3, 0.4) and (0.5,
		// 0.6).
		sound.Audio = new[] { 0.1f, 0.2f, 0.3f, 0.4f, 0.5f, 0.6f };
		sound.Channels = 2;
		GameObject rate = new GameObject("rate");
		rate.SetActive(false);
		rate.AddComponent<SetOutputSampleRate>().SampleRateToSet = 22050;
		raw.SetActive(true);
		rate.SetActive(true);
		Frames(1);

		// Each output frame takes the next source frame's first sample on both channels.
		float[] mix = new float[8];
		// A four-frame stereo buffer: three frames take 0.1, 0.3 and 0.5 on both channels, and the
		// fourth stays 0 because the sound has run out.
		Engine.FilterAudio(mix, 2);
		Assert.Equal(new[] { 0.1f, 0.1f, 0.3f, 0.3f, 0.5f, 0.5f, 0f, 0f }, mix);
		Assert.True(raw.activeSelf);
		// The frame after the sound ran out deactivates its object; reactivating it starts again
		// from the first sample, 0.1.
		Frames(1);
		Assert.False(raw.activeSelf);
		raw.SetActive(true);
		Frames(1);
		Engine.FilterAudio(mix, 2);
		Assert.Equal(0.1f, mix[0]);
		Assert.Equal(22050, AudioSettings.outputSampleRate);
		Assert.Empty(Engine.exceptions);
	}
	#endregion

	#region Fades
	[Fact]
	public void ALevelFadesInWithTheSpriteAndTheTitleWithTheScreenQuad()
	{
		// The screen-quad fade's private statics go back to no fade and zero alpha, so the level's
		// fades start as on a first run.
		NewRun(typeof(TransitionController), "m_fadeState", TransitionController.FadeType.None);
		NewRun(typeof(TransitionController), "m_lastFadeState", TransitionController.FadeType.None);
		NewRun(typeof(TransitionController), "m_alpha", 0f);
		StartLevel();
		UISprite sprite = GameObject.Find("transition").GetComponent<UISprite>();
		Assert.True(TransitionControllerNGUI.IsFading);
		// One frame into the level, the sprite is partway through its fade-in while the
		// screen-quad controller is disabled.
		Assert.InRange(sprite.alpha, 0.1f, 0.9f);
		Assert.False(GameObject.Find("application").GetComponent<TransitionController>().enabled);
		Frames(30);
		Assert.True(TransitionControllerNGUI.IsFadeInFinished());
		Assert.False(sprite.enabled);
		TransitionControllerNGUI.FadeOut();
		// After 31 frames the fade-out has finished and the sprite is shown at full alpha.
		Frames(31);
		Assert.True(TransitionControllerNGUI.IsFadeOutFinished());
		Assert.True(sprite.enabled);
		Assert.True(sprite.alpha >= 1f);

		// The title scene fades with the screen-quad TransitionController instead of the sprite.
		App.LoadLevel(Program.TitleScene, false);
		Frames(2);
		Assert.True(TransitionController.IsFading());
		Frames(40);
		Assert.True(TransitionController.IsFadeInFinished());
		TransitionController.FadeOut();
		// Ten frames leave the quad's fade-out unfinished; the FadeIn asked for during it is
		// dropped, and the fade-out completes within 30 more frames.
		Frames(10);
		Assert.False(TransitionController.IsFadeOutFinished());
		// A fade asked for while another runs is not taken.
		TransitionController.FadeIn();
		Frames(30);
		Assert.True(TransitionController.IsFadeOutFinished());
		Assert.False(TransitionController.IsFadeInFinished());
		Assert.Empty(Engine.exceptions);
	}
	#endregion

	#region Debug
	/// <summary>
	/// Presses p_key for one frame, then releases it for one.
	/// </summary>
	static void Key(KeyCode p_key)
	{
		Input.SetKey(p_key, true);
		Frames(1);
		Input.SetKey(p_key, false);
		Frames(1);
	}

	[Fact]
	public void TheCheatWordOpensTheLevelButtonsAndTheKeysAddMoneyAndAliens()
	{
		StartLevel();
		App.DisplayFPS = true;
		GameObject debug = new GameObject("debug");
		debug.SetActive(false);
		DebugCommands commands = debug.AddComponent<DebugCommands>();
		ChangeLevelGUI levels = debug.AddComponent<ChangeLevelGUI>();
		levels.LevelList = new List<string> { "level_selection", "forest_2.1" };
		// The level buttons start disabled; typing the cheat word enables them.
		levels.enabled = false;
		debug.AddComponent<FPSComponent>();
		UILabel fps = Label("fps", null, null);
		fps.gameObject.AddComponent<FPSComponentNGUI>();
		UILabel version = Label("version", null, null);
		version.gameObject.AddComponent<BuildVersionNGUI>().versionText = TextAsset.FromString("version", "1.0.4 (212)");
		debug.SetActive(true);
		Wake(fps);
		Wake(version);
		AlienCard xlr8 = ScriptableObject.CreateInstance<AlienCard>();
		xlr8.Type = CharacterType.XLR8;
		AlienCard fourArms = ScriptableObject.CreateInstance<AlienCard>();
		fourArms.Type = CharacterType.FourArms;
		// XLR8 appears twice, and the asserts expect the profile to hold it only once.
		Cards.AlienCardList.AddRange(new[] { xlr8, fourArms, xlr8 });
		ProtoToolCard sword = ScriptableObject.CreateInstance<ProtoToolCard>();
		sword.Type = ProtoToolType.Sword;
		Cards.PrototoolCardList.Add(sword);
		Cards.GameCardList = null;
		int credits = Profile.Money.Credits, gems = Profile.Money.Gems;

		// Before the cheat word is typed, key 1 leaves the credits unchanged.
		Key(KeyCode.Alpha1);
		Assert.Equal(credits, Profile.Money.Credits);
		// The word is typed in two parts a frame apart, so the commands must gather it across
		// frames.
		Input.Type("id");
		Frames(1);
		Input.Type("kfa");
		Frames(1);
		Assert.True(levels.enabled);
		// Between them, keys 1 to 4 add one credit, one gem, the listed aliens and the sword.
		Key(KeyCode.Alpha1);
		Key(KeyCode.Alpha2);
		Key(KeyCode.Alpha3);
		Key(KeyCode.Alpha4);
		// Thirty more frames bring the overlay past one whole second.
		Frames(30);

		Assert.Equal(credits + 1, Profile.Money.Credits);
		Assert.Equal(gems + 1, Profile.Money.Gems);
		Assert.Single(Profile.AlienForms.FindAll(p_alien => p_alien == CharacterType.XLR8));
		Assert.Contains(CharacterType.FourArms, Profile.AlienForms);
		Assert.Contains(ProtoToolType.Sword, Profile.ProtoTools);
		Assert.Equal("1.0.4 (212)", version.text);
		// At 1/30 s frames the NGUI label reads about 30 FPS, then the level name in brackets on
		// the next line.
		Assert.Matches(@"^FPS: (29\.9\d*|30(\.0\d*)?)\n\[" + Level + @"\]$", fps.text);
		// The overlay: its frame rate over half-second windows, the whole seconds since it woke.
		Assert.Equal(3, GUI.shownLabels.Count);
		Assert.Matches("^(28|29|30) fps$", GUI.shownLabels[0]);
		Assert.Equal(new[] { "1 seconds", "[" + Level + "]" }, GUI.shownLabels.GetRange(1, 2));
		Assert.Empty(Engine.exceptions);

		// The first level button, at the top left of the screen.
		Input.SetMousePosition(new Vector3(2f, Screen.height - 2f, 0f));
		Key(KeyCode.Mouse0);
		// The button loads through load_level, with level_selection, the first name in the list,
		// as the target.
		Assert.Equal("load_level", Application.loadedLevelName);
		Assert.Equal("level_selection", TargetLevel.Target);
	}
	#endregion

	#region Skip
	[Fact]
	public void SkipShowsItsLabelAndSkipsTheTutorialStep()
	{
		// The skip text is added to the English table as the level starts, before the label reads
		// it.
		StartLevel(p_profile => Program.Table("English").StringData.Add(new LocalizationTable.StringEntry { Key = "text_Skip", Value = "Skip" }));
		GameObject skip = new GameObject("skip");
		skip.SetActive(false);
		skip.transform.parent = Modals.transform;
		skip.AddComponent<UIAnchor>();
		skip.AddComponent<SkipButton>();
		UILabel label = Add<UILabel>(skip, "Button/Label");
		GameObject tutorial = new GameObject("tutorial");
		TutorialModule module = tutorial.AddComponent<TutorialModule>();
		TutorialStep talk = Add<TutorialStep>(tutorial, "talk");
		AudioSource voice = talk.gameObject.AddComponent<AudioSource>();
		voice.clip = new AudioClip();
		voice.loop = true;
		TutorialStep walk = Add<TutorialStep>(tutorial, "walk");
		module.List = new List<TutorialStep> { talk, walk };
		module.CompleteList = new List<TutorialStep>();
		module.OnCompleteActionList = new List<GameAction>();
		// The module runs its first step, talk, and the step's looping voice plays, so the skip
		// can be seen to stop it.
		module.Run();
		voice.Play();

		// Show ties the skip button to the tutorial and to the object of the current step.
		App.UI.Modal.Skip.Show(tutorial, talk.gameObject);
		Frames(1);
		Assert.True(skip.activeSelf);
		Assert.Equal("Skip", label.text);
		skip.SendMessage("OnSkip");
		Frames(1);

		// The skip stops the voice, moves the module to walk, records talk as complete and hides
		// the button.
		Assert.False(voice.isPlaying);
		Assert.Same(walk, module.Current);
		Assert.Equal(new[] { talk }, module.CompleteList);
		Assert.False(skip.activeSelf);

		// A movie's skip hides it and runs the action that follows it.
		GameObject movie = new GameObject("movie");
		GameObject next = new GameObject("next");
		GameObject after = new GameObject("after");
		after.SetActive(false);
		SetActiveAction show = next.AddComponent<SetActiveAction>();
		show.Target = after;
		show.Active = true;
		next.SetActive(false);
		SkipController skipMovie = new GameObject("skip_movie").AddComponent<SkipController>();
		skipMovie.Target = movie;
		skipMovie.OnSkipAction = next;
		// With no frame run, Target is hidden and OnSkipAction is activated, and its
		// SetActiveAction shows after.
		skipMovie.SendMessage("Skip");
		Assert.False(movie.activeSelf);
		Assert.True(next.activeSelf);
		Assert.True(after.activeSelf);
		Assert.Empty(Engine.exceptions);
	}
	#endregion

	#region jaldatec.ui in the game
	static T Named<T>(jaldatec.ui.ContainerObject p_parent, string p_name) where T : jaldatec.ui.DisplayObject
	{
		// Makes a T, names it and adds it as a child, so the stats view and the container's name
		// indexer can find it.
		T __object = jaldatec.ui.UI.Instantiate<T>();
		__object.name = p_name;
		p_parent.AddChild(__object);
		return __object;
	}

	static AutoLayout Layout(jaldatec.ui.ContainerObject p_container, float p_aspect)
	{
		// A layout for panels made at aspect p_aspect, set to change x to 40 and width to 300.
		AutoLayout __layout = p_container.gameObject.AddComponent<AutoLayout>();
		__layout.Aspect = p_aspect;
		__layout.ChangeX = __layout.ChangeW = true;
		__layout.PosX = 40f;
		__layout.Width = 300f;
		return __layout;
	}

	[Fact]
	public void AWideScreenMovesThePanelsMadeForItAndTheStatsShowTheirValues()
	{
		// 1280x720 is an aspect of about 1.78.
		Screen.SetResolution(1280, 720, true);
		Boot();
		jaldatec.ui.Stage stage = jaldatec.ui.UI.Instantiate<jaldatec.ui.Stage>();
		jaldatec.ui.ContainerObject stats = Named<jaldatec.ui.ContainerObject>(stage, "stats");
		stats.position = new Vector2(10f, 20f);
		stats.size = new Vector2(200f, 150f);
		// The five fields use the names the asserts read back through the container's name
		// indexer.
		foreach (string field in new[] { "strenght", "defense", "speed", "hp", "mp" }) Named<jaldatec.ui.TextField>(stats, field);
		// At 1.78, the panel made for 1.5 is expected to move to x 40 with width 300, while the
		// one made for 2 (below) keeps its 10 and 200.
		Layout(stats, 1.5f);
		CharacterStatsView view = stats.gameObject.AddComponent<CharacterStatsView>();
		jaldatec.ui.ContainerObject wider = Named<jaldatec.ui.ContainerObject>(stage, "wider");
		wider.position = new Vector2(10f, 20f);
		wider.size = new Vector2(200f, 150f);
		Layout(wider, 2f);
		Frames(4);
		// Values go in field order and show as text after a frame.
		view.SetStats(12, 8, 5, 100, 40);
		Frames(1);

		Assert.Equal(new Vector2(40f, 20f), stats.position);
		Assert.Equal(new Vector2(300f, 150f), stats.size);
		Assert.Equal(new Vector2(10f, 20f), wider.position);
		Assert.Equal(new Vector2(200f, 150f), wider.size);
		string[] shown = new string[5];
		string[] names = { "strenght", "defense", "speed", "hp", "mp" };
		for (int i = 0; i < 5; i++) shown[i] = stats[names[i]].Cast<jaldatec.ui.TextField>().text;
		Assert.Equal(new[] { "12", "8", "5", "100", "40" }, shown);
		Assert.Empty(Engine.exceptions);
	}
	#endregion

	#region Device and quality
	/// <summary>
	/// A reference atlas whose HD and SD atlases (with their materials) are in Resources.
	/// </summary>
	static UIAtlas ReferenceAtlas(out UIAtlas p_sd, out UIAtlas p_hd, bool p_withSd = true)
	{
		// Without the SD atlas, only the HD one is registered in Resources.
		p_sd = p_withSd ? Atlas("ui_sd") : null;
		p_hd = Atlas("ui_hd");
		if (p_withSd) Resources.Add("ui_sd", p_sd.gameObject);
		Resources.Add("ui_hd", p_hd.gameObject);
		// The reference atlas starts with no replacement; the quality script points it at one of
		// the two.
		return Engine.CreatePrefab("ui_reference").AddComponent<UIAtlas>();
	}

	static UIAtlas Atlas(string p_name)
	{
		UIAtlas __atlas = Engine.CreatePrefab(p_name).AddComponent<UIAtlas>();
		// Each atlas gets a 4x4 texture, so the test can see which one still has a material after
		// the choice.
		__atlas.spriteMaterial = new Material { mainTexture = new Texture2D(4, 4, TextureFormat.ARGB32, false) };
		return __atlas;
	}

	/// <summary>
	/// The quality settings' choice is made once per run of the game: each test is a new run.
	/// </summary>
	static DynamicQualitySettings Quality(DynamicQualitySettings.QualitySetting p_method, params UIAtlas[] p_atlases)
	{
		// firstTimeInit goes back to true, so this object makes its choice when it wakes.
		NewRun(typeof(DynamicQualitySettings), "firstTimeInit", true);
		GameObject __go = new GameObject("quality");
		__go.SetActive(false);
		DynamicQualitySettings __quality = __go.AddComponent<DynamicQualitySettings>();
		__quality.Method = p_method;
		__quality.atlasesToSwitch = p_atlases;
		// Activating runs the choice immediately, with the method and atlases already set.
		__go.SetActive(true);
		return __quality;
	}

	[Fact]
	public void AHighDensityPhoneGetsTheHdAtlasAndAKindleKeepsItsRotationFixed()
	{
		Screen.SetResolution(1280, 800, true);
		// 1280x800 at 320 dpi is above 280 dpi, so AutoDetect picks HD.
		Screen.dpi = 320f;
		SystemInfo.deviceModel = "Amazon KFTHWI";
		Boot();
		GameObject fixer = new GameObject("kindle");
		fixer.AddComponent<KindleRotationFixer>();
		UIAtlas sd, hd;
		UIAtlas reference = ReferenceAtlas(out sd, out hd);
		int level = QualitySettings.level;
		Quality(DynamicQualitySettings.QualitySetting.AutoDetect, reference);
		Input.deviceOrientation = DeviceOrientation.LandscapeRight;
		Frames(2);

		Assert.Same(hd, reference.replacement);
		Assert.NotNull(hd.spriteMaterial.mainTexture);
		// The unused SD atlas is expected to lose its material.
		Assert.Null(sd.spriteMaterial);
		// Picking HD also raises the quality level by one step.
		Assert.Equal(level + 1, QualitySettings.level);
		// With the device in LandscapeRight, the fixer sets the screen to LandscapeLeft, and the
		// reverse after the scene change, which the fixer survives.
		Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
		Application.LoadLevel(Program.TitleScene);
		Input.deviceOrientation = DeviceOrientation.LandscapeLeft;
		Frames(2);
		Assert.True(fixer != null);
		Assert.Equal(ScreenOrientation.LandscapeRight, Screen.orientation);

		// SetFullScreen toggles: the first call leaves full screen, the second returns to it,
		// still 1280 wide.
		OmniverseEntity.m_application.SetFullScreen();
		Assert.False(Screen.fullScreen);
		OmniverseEntity.m_application.SetFullScreen();
		Assert.True(Screen.fullScreen);
		Assert.Equal(1280, Screen.width);
		Assert.Empty(Engine.exceptions);
	}

	[Theory]
	[InlineData(0f, 1024, 768, DynamicQualitySettings.QualitySetting.AutoDetect, true, "Amazon KFAPWA", true, "ui_hd", 1)]
	[InlineData(0f, 1024, 640, DynamicQualitySettings.QualitySetting.AutoDetect, true, "Stand-in host", false, "ui_sd", 1)]
	[InlineData(160f, 1024, 768, DynamicQualitySettings.QualitySetting.AutoDetect, true, "Stand-in host", false, "ui_hd", 1)]
	[InlineData(200f, 800, 480, DynamicQualitySettings.QualitySetting.AutoDetect, true, "Amazon KFSOWI", true, "ui_sd", 0)]
	[InlineData(200f, 800, 480, DynamicQualitySettings.QualitySetting.ForceHD, true, "Stand-in host", false, "ui_hd", 1)]
	[InlineData(320f, 1280, 800, DynamicQualitySettings.QualitySetting.ForceSD, true, "Amazon KF", false, "ui_sd", 0)]
	[InlineData(200f, 800, 480, DynamicQualitySettings.QualitySetting.AutoDetect, false, "Stand-in host", false, "ui_hd", 0)]
	public void TheAtlasQualityAndRotationFollowTheDevice(float p_dpi, int p_width, int p_height, DynamicQualitySettings.QualitySetting p_method, bool p_withSd, string p_model, bool p_kindle, string p_atlas, int p_steps)
	{
		// Without a dpi the height decides (HD textures over 600 px, HD layout over 691 px); with one
		// a tablet of 6 inches or more, or 280 dpi and more, gets HD; the method overrides both; with
		// no SD atlas HD is used. Only the Kindle models listed keep the rotation fixer.
		Screen.SetResolution(p_width, p_height, true);
		// Examples: 1024x640 with no dpi gets the SD atlas (640 is not over 691) but a quality
		// step (640 is over 600). At 160 dpi, 1024x768 is an 8-inch diagonal, so HD. At 200 dpi,
		// 800x480 is about 4.7 inches, so SD with no step.
		Screen.dpi = p_dpi;
		SystemInfo.deviceModel = p_model;
		UIAtlas sd, hd;
		UIAtlas reference = ReferenceAtlas(out sd, out hd, p_withSd);
		int level = QualitySettings.level;
		Quality(p_method, reference);
		// The fixer is added after the quality object. Comparing fixer with null relies on a
		// destroyed object comparing equal to null.
		GameObject fixer = new GameObject("kindle");
		fixer.AddComponent<KindleRotationFixer>();
		Frames(1);

		Assert.Equal(p_atlas, reference.replacement.name);
		Assert.Equal(level + p_steps, QualitySettings.level);
		// The rows marked true keep the fixer; the "Amazon KF" row, like the others, loses it.
		Assert.Equal(p_kindle, fixer != null);
		Assert.Empty(Engine.exceptions);
	}
	#endregion

	#region Rules of localized text
	[Fact]
	public void LanguageRulesForMissingTextsFontsAndMirroring()
	{
		BootWith(Text("English", "text_play", "Play"), Text("Arabic", "text_play", "\u0627\u0644\u0639\u0628"));
		UIFont exo = Font("EXO_reference"), latin = Font("exo_latin"), arabic = Font("arabic"), other = Font("other");
		GameObject fonts = new GameObject("fonts");
		fonts.SetActive(false);
		LanguageController controller = fonts.AddComponent<LanguageController>();
		controller.ReplacementData = new List<LanguageController.FontEntry> {
			new LanguageController.FontEntry { ReferenceFont = exo, DefaultFont = latin, SpecialFonts = new[] {
				new LanguageController.LanguageEntry { Font = arabic, Languges = new[] { "Arabic" } } } } };
		fonts.SetActive(true);
		GameObject settings = new GameObject("language");
		LanguageSettings language = settings.AddComponent<LanguageSettings>();
		UILabel title = Label("title", exo, null);
		title.pivot = UIWidget.Pivot.TopLeft;
		title.lineWidth = 120;
		// Top-left pivot, 120 width and x 10: mirrored for Arabic, the label moves to 10 + 120 =
		// 130.
		title.transform.localPosition = new Vector3(10f, 0f, 0f);
		Localized(title, "text_play");
		Wake(title);
		Frames(1);

		// A key missing from a table reads as a visible marker; an unknown language gives nothing.
		Assert.Equal("invalid_key[text_none]", LocalizationBen10.GetFromLanguage<string>("text_none", "English"));
		Assert.Null(LocalizationBen10.GetFromLanguage<string>("text_play", "Klingon"));
		// A reference font without a special font for the language takes its default; others stay.
		Assert.Same(latin, controller.GetFontForLanguage(exo, "English"));
		Assert.Same(other, controller.GetFontForLanguage(other, "Arabic"));

		// Mirrored once for Arabic, whatever the refreshes; back in place for English.
		language.OnLanguageSelected("Arabic");
		// Deactivating and reactivating runs the label's wake-up again. The position stays 130,
		// not 250, so the mirroring is applied once.
		title.gameObject.SetActive(false);
		title.gameObject.SetActive(true);
		Frames(1);
		Assert.Equal(new Vector3(130f, 0f, 0f), title.transform.localPosition);
		Assert.Equal(-1f, title.transform.localScale.x);
		language.OnLanguageSelected("English");
		// Back in English, the label returns to x 10 and scale 1, reads PLAY, and the reference
		// font's replacement is the latin font again.
		Frames(1);
		Assert.Equal("PLAY", title.text);
		Assert.Equal(new Vector3(10f, 0f, 0f), title.transform.localPosition);
		Assert.Equal(1f, title.transform.localScale.x);
		Assert.Same(latin, exo.replacement);
		Assert.Empty(Engine.exceptions);
	}
	#endregion
}
