using System.Collections.Generic;
using LitJson;
using UnityEngine;
using Xunit;

/// <summary>
/// The boot: from the boot scene the saved profile is loaded and the title scene is loaded; the
/// profile is saved, reset and read back; scenes change through load_level.
/// </summary>
public class BootTests : EngineTest
{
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
	/// Boots, then has each scene load with the content that these jobs reach.
	/// </summary>
	static void BootWithScenes()
	{
		Boot();
		Engine.sceneLoader = BuildScene;
	}

	static void BuildScene(string p_scene)
	{
		Program.BuildScene(p_scene);
		if (p_scene.Contains("."))
		{
			// A level with its game view; the two heroes have no art.
			CharacterLibrary heroes = ScriptableObject.CreateInstance<CharacterLibrary>();
			heroes.Characters = new List<CharacterActor> { null, null };
			OmniverseEntity.m_application.Resource = heroes;
			new GameObject("game").AddComponent<GameView>();
		}
	}
}
