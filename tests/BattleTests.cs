using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The battle: the level's start, touch control, combat, death and rewards, attack cards,
/// consumables, the Omnitrix, the end of a level, pause, and the HUD.
/// </summary>
public class BattleTests : LevelTest
{
	[Fact]
	public void LevelStartSpawnsBothHeroesWithBenInFocusAndRookFollowing()
	{
		StartLevel();

		Assert.Equal(Level, Application.loadedLevelName);
		Assert.Equal(GameController.GameStates.Running, Game.State);
		Assert.Equal(1, Game.XpMultiplier);
		Assert.True(View.PlayerSpawned);
		Assert.Equal(GameModes.Exploration, View.GameMode);

		Assert.NotNull(Ben);
		Assert.NotNull(Rook);
		Assert.Equal(CharacterType.Ben10, Ben.Type);
		Assert.True(Ben.gameObject.activeInHierarchy && Rook.gameObject.activeInHierarchy);
		Assert.Equal(Vector3.zero, Ben.transform.position);
		Assert.Equal(new Vector3(2f, 0f, 0f), Rook.transform.position);
		Assert.Same(Ben, Player.Focus);
		Assert.Equal(CharacterState.Idle, Ben.CurrentState);
		Assert.Equal(BenData.Health, Ben.Health);
		Assert.Equal(Ben.MaxMana, Ben.Mana);

		// The hero in focus takes the touches; the other follows him.
		Assert.True(Ben.GetComponent<TouchReceiver>().enabled);
		Assert.False(Ben.GetComponent<FollowCharacterBehaviour>().enabled);
		Assert.True(Rook.GetComponent<FollowCharacterBehaviour>().enabled);

		// The HUD shows both heroes at full health, Ben's portrait selected.
		Assert.Equal(1f, Hud.Ben10Hp.transform.FindChild("fill").GetComponent<UISprite>().fillAmount);
		Assert.Equal(1f, Hud.RookHp.transform.FindChild("fill").GetComponent<UISprite>().fillAmount);
		Assert.True(Hud.transform.FindChild("bottom_anchor/content/ben/portrait/glow").gameObject.activeSelf);
		Assert.False(Hud.transform.FindChild("bottom_anchor/content/rook/portrait/glow").gameObject.activeSelf);
		Assert.Empty(Engine.exceptions);
	}
}
