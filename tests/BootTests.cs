using LitJson;
using UnityEngine;
using Xunit;

/// <summary>
/// The boot: from the boot scene the saved profile is loaded and the title scene is loaded.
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
}
