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
	bool m_skipMainScene = true;

	[Fact]
	public void BootLoadsTheSavedProfileAndGoesToTheTitleScene()
	{
		OmniverseProfile saved = ScriptableObject.CreateInstance<OmniverseProfile>();
		saved.Money = new OmniverseProfileController.Money();
		saved.Reset();
		saved.Money.Credits = 1234;
		saved.PlayedTutorial = true;
		PlayerPrefs.SetString("OmniverseProfile", JsonMapper.ToJson(saved));
		PlayerPrefs.Save();

		Boot();

		Assert.Equal(Program.TitleScene, Application.loadedLevelName);
		OmniverseProfile profile = OmniverseEntity.m_application.Controller.Profile.Data;
		Assert.Equal(1234, profile.Money.Credits);
		Assert.True(profile.PlayedTutorial);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void EachSceneWakesWithOneLocalizationAndRunsItsControllerByName()
	{
		BootWithScenes();
		LocalizationBen10 title = AssertWoke(Program.TitleScene);

		OmniverseEntity.m_application.LoadLevel("comic_intro");
		Frames(1);
		AssertWoke("load_level");
		Frames(2);
		AssertWoke("comic_intro");
		Assert.True(OmniverseEntity.m_application.GetComponent<TransitionController>().enabled);

		OmniverseEntity.m_application.LoadLevel("forest_2.3", false);
		Frames(2);
		LocalizationBen10 level = AssertWoke("forest_2.3");
		Assert.Equal(1, OmniverseEntity.m_application.Controller.Game.XpMultiplier);
		// A level fades in with the NGUI fade and switches the other one off.
		Assert.False(OmniverseEntity.m_application.GetComponent<TransitionController>().enabled);
		Assert.True(OmniverseEntity.m_application.GetComponentInChildren<UISprite>().enabled);
		Assert.NotSame(title, level);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void UnreadableSavedProfileStartsFresh()
	{
		PlayerPrefs.SetString("OmniverseProfile", "{\"Money\":{\"Credits\":5");
		PlayerPrefs.Save();

		Boot();

		Assert.Equal(Program.TitleScene, Application.loadedLevelName);
		OmniverseProfile profile = OmniverseEntity.m_application.Controller.Profile.Data;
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
		profile.AlienForms.Add(CharacterType.XLR8);
		profile.AddAlien(CharacterType.XLR8);
		profile.AddToBen10AttackCards(AttackType.SpecialA2, 3);
		profile.ConsumableSlots[1].State = Slot.States.Empty;
		profile.AddToLevelScore(LevelID.Forest2_2, 4200);
		application.Controller.Profile.Sound = false;
		application.Controller.Profile.BigHeadMode = true;
		application.Controller.Achievement.Notify(GameEventType.BeatPuzzle);
		application.Controller.Achievement.Notify(GameEventType.BeatPuzzle);
		application.LoadLevel("level_selection");
		string achievements = profile.Achievements;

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
		application.LoadLevel("forest_2.1", false);
		Frames(2);

		AlienCard fourArms = ScriptableObject.CreateInstance<AlienCard>();
		fourArms.Type = CharacterType.FourArms;
		GameCardView cards = new GameObject("cards").AddComponent<GameCardView>();
		cards.AlienCardList = new List<GameCard> { fourArms };
		cards.AttackCardList = cards.PrototoolCardList = cards.ConsumableCardList = cards.TrinketCardList = new List<GameCard>();
		application.Game.Card = cards;
		GameObject confirmation = new GameObject("reset_profile");
		confirmation.AddComponent<UIAnchor>();
		confirmation.AddComponent<ResetProfileConfirmation>();
		confirmation.SendMessage("ResetProfileClick");
		Frames(8);

		Assert.Equal(Program.TitleScene, Application.loadedLevelName);
		Assert.True(fourArms.Blocked);
		profile = OmniverseEntity.m_application.Controller.Profile.Data;
		Assert.Equal(0, profile.Money.Credits);
		Assert.Equal(40, profile.Money.Gems);
		Assert.False(profile.PlayedTutorial);
		Assert.Empty(profile.AlienForms);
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

		application.LoadLevel(WorldID.Undertown, 1);
		Frames(1);

		Assert.Equal("load_level", Application.loadedLevelName);
		Assert.Equal(Program.TitleScene, TargetLevel.From);
		Assert.Contains("\"Credits\":777", PlayerPrefs.GetString("OmniverseProfile"));
		Frames(2);
		Assert.Equal("undertown_3.2", Application.loadedLevelName);
		Assert.Equal(GameController.GameStates.Running, application.Controller.Game.State);

		application.LoadLevel(Program.TitleScene, true, "lab");
		Frames(3);

		Assert.Equal(Program.TitleScene, Application.loadedLevelName);
		Assert.Equal("undertown_3.2", TargetLevel.From);
		Assert.Equal(new List<string> { "lab" }, TargetLevel.Args);
		Assert.Empty(Engine.exceptions);
	}

	/// <summary>
	/// Puts a fresh engine in the state of a first start and boots it, each scene loading with the
	/// content that these jobs reach.
	/// </summary>
	void BootWithScenes()
	{
		Program.Boot();
		Engine.sceneLoader = BuildScene;
		Frames(5);
	}

	/// <summary>
	/// The scene's application object, then its content: a level's game view (the two heroes have
	/// no art).
	/// </summary>
	void BuildScene(string p_scene)
	{
		Program.BuildScene(p_scene);
		if (p_scene == "loading")
		{
			Object.FindObjectOfType<LoadingController>().SkipMainScene = m_skipMainScene;
		}
		else if (p_scene.Contains("."))
		{
			CharacterLibrary heroes = ScriptableObject.CreateInstance<CharacterLibrary>();
			heroes.Characters = new List<CharacterActor> { null, null };
			OmniverseEntity.m_application.Resource = heroes;
			new GameObject("game").AddComponent<GameView>();
		}
	}

	/// <summary>
	/// The scene has loaded and woken its own application with the one localization object.
	/// </summary>
	static LocalizationBen10 AssertWoke(string p_scene)
	{
		Assert.Equal(p_scene, Application.loadedLevelName);
		Object[] localizations = Object.FindObjectsOfType(typeof(LocalizationBen10));
		LocalizationBen10 localization = Assert.IsType<LocalizationBen10>(Assert.Single(localizations));
		Assert.Equal("localization", localization.name);
		Assert.Same(OmniverseEntity.m_application.transform, localization.transform.parent);
		return localization;
	}
}
