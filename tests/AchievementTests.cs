/*
 * Drives the achievement controller through game events, profile money calls and menu messages,
 * then checks what results: the pop-ups, the achievements and missions screens, the profile saved
 * to PlayerPrefs, the Play Games call log, the level-up unlocks and the star scores. BuildPopups
 * adds to the level's Modals and Menu, so each test that uses it calls it after StartLevel. Save
 * writes a profile to PlayerPrefs before the game starts, so the controller starts from that
 * progress. Most tests end by asserting that the engine recorded no exceptions.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;

/// <summary>
/// Achievements and missions moved on by the game's events, with their pop-ups, the profile and
/// Play Games; the achievements and missions screens; the level-up notifications; the scores.
/// </summary>
public class AchievementTests : LevelTest
{
	/// <summary>
	/// Into the level's UI: the achievement, mission and unlock pop-ups, the menu's header and
	/// achievements alert, and the achievements screen prefab with its tile.
	/// </summary>
	void BuildPopups()
	{
		// The achievement, mission and unlock pop-ups start inactive, so a later activeSelf
		// assertion shows that game code opened them.
		GameObject modals = Modals.gameObject;
		Add<TweenPosition>(modals, "achievement_unlocked/content");
		Add<UISprite>(modals, "achievement_unlocked/content/icon");
		Add<UILabel>(modals, "achievement_unlocked/content/title");
		Node(modals, "achievement_unlocked/content/achievement_particle").SetActive(false);
		Add<AchievementUnlockedView>(modals, "achievement_unlocked").gameObject.SetActive(false);
		Add<UIPanel>(modals, "mission_complete/content").gameObject.AddComponent<TweenPosition>();
		Add<UILabel>(modals, "mission_complete/content/title");
		Node(modals, "mission_complete/content/base");
		Add<MissionCompleteView>(modals, "mission_complete").gameObject.SetActive(false);
		Add<UIPanel>(modals, "item_unlocked/content").gameObject.AddComponent<TweenPosition>();
		Add<UILabel>(modals, "item_unlocked/content/title").gameObject.AddComponent<TweenScale>();
		Add<UILabel>(modals, "item_unlocked/content/description");
		Node(modals, "item_unlocked/content/frame");
		Add<UISprite>(modals, "item_unlocked/content/frame_consumable");
		Add<UISprite>(modals, "item_unlocked/content/image");
		Add<UISprite>(modals, "item_unlocked/content/image_consumable");
		Add<PlaySoundAction>(modals, "item_unlocked/voice");
		// The unlock pop-up's anchor and modal share one object, which is then switched off like
		// the other pop-ups.
		Add<UIAnchor>(modals, "item_unlocked").gameObject.AddComponent<ItemUnlockedModal>();
		Node(modals, "item_unlocked").SetActive(false);

		GameObject menu = Menu.gameObject;
		Add<UILabel>(menu, "screen/header/content/money/credits");
		Add<UILabel>(menu, "screen/header/content/money/gems");
		Add<UILabel>(menu, "screen/header/content/screen_name/Label").gameObject.AddComponent<UILocalize>();
		// The achievements alert sprite is the one
		// FiveCompleteMissionsPayTheirBlockAndTheNextBlockComes expects to stay off.
		Add<UISprite>(menu, "right_anchor/buttons/achievements/alert").gameObject.AddComponent<TweenColor>();

		GameObject screen = Engine.CreatePrefab("achievements");
		screen.AddComponent<UIAnchor>();
		screen.AddComponent<AchievementsScreen>();
		Add<UIPanel>(screen, "content").gameObject.AddComponent<TweenAlpha>();
		Add<UIPanel>(screen, "content/buttons").gameObject.AddComponent<TweenAlpha>();
		// Builds both tabs the same way, each with its button, selected marker, panel and slide,
		// since the tests switch between them with OnMissionsClick and OnAchievementsClick.
		foreach (string tab in new[] { "achievements", "missions" })
		{
			Add<MenuButton>(screen, "content/buttons/" + tab);
			Node(screen, "content/buttons/" + tab + "/selected");
			Add<TweenAlpha>(screen, "content/buttons/" + tab + "/_Panel");
			Add<TweenPosition>(screen, "content/buttons/" + tab + "/_Panel/slide");
		}
		Node(screen, "content/title2");
		Node(screen, "content/scroll");
		Add<UIPanel>(screen, "content/items").gameObject.AddComponent<UIDraggablePanel>();
		Add<UIDragPanelContents>(screen, "content/drag").gameObject.AddComponent<BoxCollider>();
		Add<MissionsScreen>(screen, "content/missions");
		Add<UIButton>(screen, "content/missions/progress/collect_gems");
		Add<UILabel>(screen, "content/missions/progress/collect_gems/Label");
		// Five mission slots, each with a fill sprite; MissionViews reads exactly slots 0 to 4,
		// and a full block holds five missions.
		for (int i = 0; i < 5; i++)
		{
			GameObject mission = Add<MissionView>(screen, "content/missions/mission_" + i).gameObject;
			mission.AddComponent<TweenScale>();
			Add<UISprite>(mission, "base");
			Add<UILabel>(mission, "progress");
			Add<UILabel>(mission, "description");
			Add<UISprite>(screen, "content/missions/progress/fill_" + i);
		}
		// Stores the built screen in the menu's m_achievements, the screen that Menu.Achievements
		// returns in the tests.
		Set(Menu, "m_achievements", screen.GetComponent<AchievementsScreen>());

		// The tile stored as the screen's m_badgeTemplate;
		// TheAchievementsScreenListsThemInOrderWithTheirState expects one AchievementItem per
		// achievement under content/items.
		GameObject tile = Engine.CreatePrefab("badge");
		tile.AddComponent<UIPanel>();
		AchievementItem item = tile.AddComponent<AchievementItem>();
		Add<UISprite>(tile, "content/icons/icon").gameObject.AddComponent<TweenAlpha>();
		Add<UISprite>(tile, "content/base").gameObject.AddComponent<TweenAlpha>();
		Add<UILabel>(tile, "content/name").gameObject.AddComponent<TweenAlpha>();
		Add<UILabel>(tile, "content/description").gameObject.AddComponent<TweenAlpha>();
		Add<UIButton>(tile, "content/button");
		Set(screen.GetComponent<AchievementsScreen>(), "m_badgeTemplate", item);
	}

	static AchievementController Achievements
	{
		get { return App.Controller.Achievement; }
	}

	static T Find<T>() where T : GameAchievement
	{
		// Looks through the achievements first, then the missions, and casts the first one of type
		// T; First throws if neither list holds one.
		return (T)Achievements.AchievementList.Concat(Achievements.MissionList).First(a => a is T);
	}

	/// <summary>
	/// A saved game in the given mission block whose progress is the given text tokens.
	/// </summary>
	static void Save(int p_block, params string[] p_tokens)
	{
		OmniverseProfile saved = ScriptableObject.CreateInstance<OmniverseProfile>();
		saved.Money = new OmniverseProfileController.Money();
		// Reset runs after Money is set, and the block and achievement tokens are set after Reset.
		// Each token gets ";\n" after it, so Save(1, "a", "b") stores "a;\nb;\n" and Save(0)
		// stores an empty string.
		saved.Reset();
		saved.CurrentMissionBlock = p_block;
		saved.Achievements = string.Concat(p_tokens.Select(t => t + ";\n"));
		PlayerPrefs.SetString("OmniverseProfile", JsonMapper.ToJson(saved));
	}

	[Fact]
	public void TheAntQueensDeathCompletesAntKillerWithItsPopUpSavedAndReported()
	{
		// Play Games is reset and signed in before the level starts, so its calls log holds only
		// this test's calls.
		PlayGameServices.Reset();
		PlayGameServices.SignIn();
		// The shop tutorial is marked as played because, as
		// AchievementsWaitForTheShopTutorialThenGoOnFromTheSavedProgress shows, events do not move
		// achievements on before it.
		StartLevel(p => p.PlayedShopTutorial = true);
		BuildPopups();
		CharacterActor queen = SpawnEnemy(new Vector3(4f, 0f, 0f));
		queen.Type = CharacterType.AntQueen;
		Game.OnEnemyDeath(queen);
		Frames(2);

		Assert.True(Find<AntKiller>().IsComplete);
		Transform popup = Modals.AchievementUnlocked.transform;
		Assert.True(popup.gameObject.activeSelf);
		Assert.Equal("ACHIEVEMENTNAME_ANTKILLER", popup.FindChild("content/title").GetComponent<UILabel>().text);
		Assert.Equal("badge_AntKiller", popup.FindChild("content/icon").GetComponent<UISprite>().spriteName);
		Assert.Contains("step:1,class:AntKiller", PlayerPrefs.GetString("OmniverseProfile"));
		Assert.Contains("unlockAchievement(AntKiller, True)", PlayGameServices.calls);
		// Besides the unlock, the log must hold a Brainpower increment of 0.
		Assert.Contains("incrementAchievement(YOUR_ACHIEVEMENT_ID_BRAINPOWER, 0)", PlayGameServices.calls);

		// The next scene's controller loads it back from the profile.
		App.LoadLevel(Program.TitleScene, false);
		// After the scene load, AntKiller is complete again and AntiVirus is still not, so the
		// state comes from the saved profile.
		Frames(2);
		Assert.True(Find<AntKiller>().IsComplete);
		Assert.False(Find<AntiVirus>().IsComplete);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TheAchievementsScreenListsThemInOrderWithTheirState()
	{
		StartLevel(p => p.PlayedShopTutorial = true);
		BuildPopups();
		// The AntQueen boss kill completes AntKiller, so only the first tile shows its badge and
		// the other five show badge_incomplete.
		Achievements.Notify(GameEventType.KillBoss, CharacterType.AntQueen);
		Menu.OnAchievementsClick();
		Seconds(1f);
		Menu.Achievements.SendMessage("OnAchievementsClick");
		Frames(2);

		AchievementItem[] tiles = Menu.Achievements.transform.FindChild("content/items").GetComponentsInChildren<AchievementItem>();
		Assert.Equal(new[] { "ANTKILLER", "CRASHINGTHEBOULDER", "DOUBLEDEFEAT", "ANTIVIRUS", "BRAINPOWER", "DESTRUCTOR" },
			tiles.Select(t => t.transform.FindChild("content/name").GetComponent<UILabel>().text.Replace("ACHIEVEMENTNAME_", "")));
		Assert.Equal(new[] { "badge_AntKiller" }.Concat(Enumerable.Repeat("badge_incomplete", 5)),
			tiles.Select(t => t.transform.FindChild("content/icons/icon").GetComponent<UISprite>().spriteName));
		// Three tiles to a column: the fourth heads the second.
		Assert.Equal(new Vector3(455f, 195f, 0f), tiles[3].transform.localPosition);

		// Opened again, the tab shows each achievement once.
		Menu.Achievements.SendMessage("OnMissionsClick");
		// After a switch to missions and back, the tab still holds six tiles.
		Menu.Achievements.SendMessage("OnAchievementsClick");
		Frames(2);
		Assert.Equal(6, Menu.Achievements.transform.FindChild("content/items").GetComponentsInChildren<AchievementItem>().Length);
		Assert.Empty(Engine.exceptions);
	}

	/// <summary>
	/// The mission views that show, as "description step/total".
	/// </summary>
	static string[] MissionViews(Transform p_missions)
	{
		// The texts are sorted, so the assertions do not depend on which slot a mission lands in;
		// a slot shows as, for example, "COLLECTCREDITSMISSION 2/3".
		return Enumerable.Range(0, 5).Select(i => p_missions.FindChild("mission_" + i)).Where(m => m.gameObject.activeSelf)
			.Select(m => m.FindChild("description").GetComponent<UILabel>().text.Replace("ACHIEVEMENTDESCRIPTION_", "") + " " + m.FindChild("progress").GetComponent<UILabel>().text)
			.OrderBy(t => t).ToArray();
	}

	[Fact]
	public void FiveCompleteMissionsPayTheirBlockAndTheNextBlockComes()
	{
		StartLevel(p => p.PlayedShopTutorial = true);
		BuildPopups();
		// Two credit pick-ups give the credits mission 2 of 3, as the first assertion expects.
		App.Controller.Profile.OnCreditCollect(1);
		App.Controller.Profile.OnCreditCollect(1);
		Menu.OnAchievementsClick();
		Seconds(1.5f);
		Transform missions = Menu.Achievements.transform.FindChild("content/missions");
		Assert.Equal(new[] { "BEATPUZZLEMISSION 0/1", "COLLECTCREDITSMISSION 2/3", "COLLECTGEMMISSION 0/1", "EXPLOREROOMMISSION 0/1", "OPENCHESTMISSION 0/1" }, MissionViews(missions));
		Assert.Equal("1", missions.FindChild("progress/collect_gems/Label").GetComponent<UILabel>().text);

		// The third credit and the gem, chest, puzzle and room events finish all five missions,
		// which opens the mission complete pop-up.
		App.Controller.Profile.OnCreditCollect(1);
		App.Controller.Profile.OnGemCollect(1);
		Achievements.Notify(GameEventType.OpenChest);
		Achievements.Notify(GameEventType.BeatPuzzle);
		Achievements.Notify(GameEventType.ExploreRoom);
		Frames(1);
		Assert.True(Modals.MissionComplete.gameObject.activeSelf);
		int gems = Profile.Money.Gems;
		// CollectGems must add one gem and move to block 2, which has no current missions.
		missions.SendMessage("CollectGems");
		Seconds(3f);

		Assert.Equal(gems + 1, Profile.Money.Gems);
		Assert.Equal(2, Profile.CurrentMissionBlock);
		Assert.Empty(Achievements.GetCurrentMissions());
		// With nothing left to collect the menu's achievements alert stays off.
		Menu.Show(true);
		Assert.False(Menu.transform.FindChild("right_anchor/buttons/achievements/alert").gameObject.activeSelf);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void ALevelUpShowsWhatItUnlockedOneAfterAnother()
	{
		// The level's progression table: level 2 at 100 XP.
		CharacterData progression = ScriptableObject.CreateInstance<CharacterData>();
		// The level has 0 XP at level 1, 100 at level 2 and 200 at level 3, so the Xp of 100 set
		// below reaches level 2.
		Set(progression, "m_xpCurve", new AnimationCurve(new Keyframe(1, 0), new Keyframe(2, 100), new Keyframe(3, 200)));
		StartLevel(p =>
		{
			System.Action<string> host = Engine.sceneLoader;
			// Wraps the scene loader so that each loaded scene's profile controller gets this
			// progression table.
			Engine.sceneLoader = s =>
			{
				host(s);
				UnityEngine.Object.FindObjectOfType<OmniverseProfileController>().ProgressionTable = progression;
			};
		});
		BuildPopups();
		AlienCard xlr8 = ScriptableObject.CreateInstance<AlienCard>();
		xlr8.Category = GameCardType.AlienForm;
		xlr8.Type = CharacterType.XLR8;
		xlr8.Sprite = "XLR8";
		// The card unlocks at level 2, so it is the fifth unlock shown on that level-up.
		xlr8.UnlockingLevel = 2;
		Cards.AlienCardList.Add(xlr8);
		Cards.GameCardList = null;

		Profile.Xp = 100;
		List<string> shown = new List<string>();
		// Each pass waits one frame for the next pop-up, reads its description, then waits 8
		// seconds for it to close.
		for (int i = 0; i < 5; i++)
		{
			Frames(1);
			shown.Add(Modals.ItemUnlocked.transform.FindChild("content/description").GetComponent<UILabel>().text);
			Seconds(8f);
		}
		Assert.Equal(new[] { "SLOTNAME_BENATTACKSLOT_2", "SLOTNAME_ROOKATTACKSLOT_2", "SLOTNAME_CONSUMABLESLOT_2", "SLOTNAME_ALIENSLOT_2", "ALIENNAME_XLR8" }, shown);
		// The image expected is the card's Sprite followed by " 1".
		Assert.Equal("XLR8 1", Modals.ItemUnlocked.transform.FindChild("content/image").GetComponent<UISprite>().spriteName);
		// Shown again within half a second of a hide, by either overload, it stays up.
		foreach (System.Action show in new System.Action[] { () => Modals.ItemUnlocked.Show(xlr8, "again"), () => Modals.ItemUnlocked.Show(false, "again") })
		{
			// Show comes in the same frame as Hide, and after a second the pop-up must still be
			// up.
			Modals.ItemUnlocked.Hide();
			show();
			Seconds(1f);
			Assert.True(Modals.ItemUnlocked.gameObject.activeSelf);
		}
		Assert.Empty(Engine.exceptions);
	}
	[Fact]
	public void AchievementsWaitForTheShopTutorialThenGoOnFromTheSavedProgress()
	{
		// Brainpower is saved at step 29, next to an unknown class and a token with no fields; the
		// load still gives step 29 and records no exception.
		Save(1, "step:29,class:Brainpower", "step:5,class:NoSuchAchievement", "broken");
		StartLevel();
		BuildPopups();
		// Before the shop tutorial the event does not change the step, though it still goes into
		// History.
		Achievements.Notify(GameEventType.BeatPuzzle);
		Assert.Equal(29, Find<Brainpower>().Step);
		Assert.Equal(GameEventType.BeatPuzzle, Achievements.History.Last().Type);

		Profile.PlayedShopTutorial = true;
		// Once the tutorial is played, one more puzzle event from step 29 completes Brainpower and
		// shows its badge.
		Achievements.Notify(GameEventType.BeatPuzzle);
		Frames(1);
		Assert.True(Find<Brainpower>().IsComplete);
		Assert.Equal("badge_Brainpower", Modals.AchievementUnlocked.transform.FindChild("content/icon").GetComponent<UISprite>().spriteName);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TheFirstEventKeepsTheMissionsTheStartActivated()
	{
		// A profile saved in block 0; after the first event the profile is in block 1 with five
		// current missions.
		Save(0);
		Boot();
		Achievements.Notify(GameEventType.BeatPuzzle);
		Assert.Equal(1, Profile.CurrentMissionBlock);
		Assert.Equal(5, Achievements.GetCurrentMissions().Count);
	}

	[Fact]
	public void TheEndScreenShowsTheLevelsTalliesAndStars()
	{
		StartLevel();
		LevelSelectTests.EndGamePrefab(Menu, Modals);
		// Two pick-ups of 5 credits each show as "2" in the tally, which counts pick-ups and not
		// credits.
		App.Controller.Profile.OnCreditCollect(5);
		App.Controller.Profile.OnCreditCollect(5);
		App.Controller.Profile.OnGemCollect(1);
		// The minion, champion and boss kills make the enemy tally of 3; the other events add one
		// chest, one puzzle and one room.
		foreach (GameEventType e in new[] { GameEventType.KillMinion, GameEventType.KillChampion, GameEventType.KillBoss, GameEventType.OpenChest, GameEventType.BeatPuzzle, GameEventType.ExploreRoom })
		{
			Achievements.Notify(e);
		}
		// A score of 250 passes the 200 needed for three stars, so the third star particle is on.
		Game.Score = 250;
		Game.GameWin();
		Seconds(10f);

		Transform stats = Menu.EndGame.transform.FindChild("level_complete/_screen1/center_anchor/stats");
		// Enemies, chests, puzzles, credit pick-ups, gems.
		Assert.Equal(new[] { "3", "1", "1", "2", "1" }, Enumerable.Range(0, 5).Select(i => stats.GetChild(i).FindChild("score").GetComponent<UILabel>().text));
		Assert.Equal(1, App.Controller.Profile.Score.RoomsExplored);
		Assert.True(Menu.EndGame.transform.FindChild("level_complete/_screen1/center_anchor/star_particle_03").gameObject.activeSelf);
		Assert.Equal(3, App.Controller.Profile.Score.GetStars(LevelID.Forest2_2));
		Assert.Empty(Engine.exceptions);
	}

	[Theory]
	[InlineData(0, 0)]
	[InlineData(1, 1)]
	[InlineData(99, 1)]
	[InlineData(100, 2)]
	[InlineData(199, 2)]
	[InlineData(200, 3)]
	public void StarsGoByTheLevelsThresholds(int p_score, int p_stars)
	{
		Boot();
		// Fire4_3's thresholds are 1 for one star, 100 for two and 200 for three, with 0 giving
		// none, as the cases show. Fire4_4 stays at 0, so a score counts only for its own level.
		Profile.AddToLevelScore(LevelID.Fire4_3, p_score);
		Assert.Equal(p_stars, App.Controller.Profile.Score.GetStars(LevelID.Fire4_3));
		Assert.Equal(0, App.Controller.Profile.Score.GetStars(LevelID.Fire4_4));
	}
}
