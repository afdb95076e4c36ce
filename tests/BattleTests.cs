using System;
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

	[Fact]
	public void TapsMoveTheHeroInFocusTargetAnEnemyAndSwitchFocus()
	{
		StartLevel();

		// A tap on the ground: Ben walks there, and the walk is counted.
		Tap(ScreenOf(new Vector3(0f, 0f, 5f)));
		Seconds(1.5f);
		// He stops within half a unit of the spot.
		Assert.True(Vector3.Distance(new Vector3(0f, 0f, 5f), Ben.transform.position) <= 0.5f);
		Assert.True(Profile.DistanceWalked >= 4.5f);

		// A tap on Rook gives him the focus: he takes the touches, Ben follows, the HUD shows it.
		Tap(ScreenOf(Rook.transform.position + Vector3.up));
		Assert.Same(Rook, Player.Focus);
		Assert.Same(Rook, Rook.TouchCollider.Actor);
		Assert.True(Rook.GetComponent<TouchReceiver>().enabled);
		Assert.False(Ben.GetComponent<TouchReceiver>().enabled);
		Assert.True(Ben.GetComponent<FollowCharacterBehaviour>().enabled);
		Assert.True(Hud.transform.FindChild("bottom_anchor/content/rook/portrait/glow").gameObject.activeSelf);

		// Ben's portrait gives it back to him, as NGUI's button sends its message.
		Hud.gameObject.SendMessage("BenPortraitClick");
		Assert.Same(Ben, Player.Focus);
		Assert.False(Hud.transform.FindChild("bottom_anchor/content/rook/portrait/glow").gameObject.activeSelf);

		// In battle a tap on an enemy makes it Ben's target.
		EnterBattle(new Vector3(0f, 0f, 8f));
		CharacterActor enemy = SpawnEnemy(new Vector3(0f, 0f, 12f));
		Tap(ScreenOf(enemy.transform.position + Vector3.up));
		Assert.Same(enemy, Ben.TargetActor);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void AHeroRunsToItsTargetAndHitsOnTheClipsCueLessTheEnemysDefense()
	{
		StartLevel();
		EnterBattle(new Vector3(0f, 0f, 4f));
		CharacterActor enemy = SpawnEnemy(new Vector3(0f, 0f, 9f));
		enemy.GetComponent<Agent>().Lock();
		HUDHpBar bar = UI.EnemyBars[0];
		Assert.Same(enemy, bar.Target);

		Tap(ScreenOf(enemy.transform.position + Vector3.up));
		Assert.Equal(CharacterState.Run, Ben.CurrentState);
		for (int i = 0; i < 60 && Ben.CurrentState != CharacterState.Attack; i++) Frames(1);
		Assert.True(Ben.HasReached);
		Assert.Equal(EnemyData.Health, enemy.Health);

		// One punch, half-way through its clip: (strength 10 x 1 + 2) less 20% defense.
		Seconds(0.3f);
		float hit = (10f * 1f + 2f) * 0.8f;
		Assert.Equal(EnemyData.Health - hit, enemy.Health, 3);
		Assert.Equal((EnemyData.Health - hit) / EnemyData.Health, bar.transform.FindChild("fill").GetComponent<UISprite>().fillAmount, 3);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void ADeadEnemyDropsLootAndGivesXpAndScoreThatLevelTheHeroesUpAndBothHeroesDeadIsGameOver()
	{
		StartLevel();
		GameObject orb = Engine.CreatePrefab("hp_orb");
		orb.AddComponent<Rigidbody>();
		orb.AddComponent<GameItem>().Type = GameItem.ItemType.HpOrb;
		LootData loot = ScriptableObject.CreateInstance<LootData>();
		loot.Chance = 1f;
		loot.DropList = new List<LootData.Drop> { new LootData.Drop { Asset = orb, Count = 2 } };
		Add<GameLoot>(EnemyPrefab.gameObject, "loot").LootList = new List<LootData> { loot };
		EnemyPrefab.BonusScore = 5;

		RoomEntity room = EnterBattle(new Vector3(0f, 0f, 4f));
		CharacterActor enemy = SpawnEnemy(new Vector3(0f, 0f, 7f));
		Game.XpMultiplier = 2;
		Tap(ScreenOf(enemy.transform.position + Vector3.up));
		Seconds(5f);

		// Six punches of 9.6 kill it: its bar goes, two orbs fly out, 40 XP twice over are pending
		// and the score takes them plus its bonus.
		Assert.True(enemy == null);
		Assert.Empty(UI.EnemyBars);
		Assert.Equal(2, View.Item.GetComponentsInChildren<GameItem>().Length);
		Assert.Equal(80f, Game.m_xp);
		Assert.Equal(80 + 5, Game.Score);
		Assert.Equal(0.0, Profile.Xp);

		// A second kill while that XP is pending scores its own XP alone.
		SpawnEnemy(new Vector3(0f, 0f, 7f)).TakeDamage(1000f);
		Seconds(1f);
		Assert.Equal(160f, Game.m_xp);
		Assert.Equal(2 * (80 + 5), Game.Score);

		// Out of battle the XP drains into the profile at 35% a second; the heroes level up (the
		// progression table's top level) with the stats of their curves there.
		View.Disengage();
		Seconds(3.5f);
		Assert.Equal(160.0, Profile.Xp, 3);
		Assert.Equal(25, Ben.Level);
		Assert.Equal(25, Rook.Level);
		Assert.Equal(BenData.MaxHealth, Ben.MaxHealth);
		Assert.Equal("25", Hud.XPBar.transform.FindChild("content/level").GetComponent<UILabel>().text);

		// At level 25 a kill gives no more XP: the score takes the bonus alone.
		EnterBattle(new Vector3(0f, 0f, 10f));
		enemy = SpawnEnemy(Ben.transform.position + new Vector3(0f, 0f, 2f));
		enemy.TakeDamage(1000f);
		Seconds(1f);
		Assert.True(enemy == null);
		Assert.Equal(0f, Game.m_xp);
		Assert.Equal(2 * (80 + 5) + 5, Game.Score);

		// Both beaten before, Octagon's body waits for Rhomboid's; any other enemy goes at once.
		Profile.KilledOctagon = Profile.KilledRhomboid = true;
		CharacterActor octagon = SpawnEnemy(Ben.transform.position + new Vector3(0f, 0f, 2f));
		UI.RemoveEnemyBar(octagon);
		Frames(1);
		octagon.Type = CharacterType.Octagon;
		octagon.TakeDamage(1000f);
		enemy = SpawnEnemy(Ben.transform.position + new Vector3(0f, 0f, 2f));
		enemy.TakeDamage(1000f);
		Seconds(1f);
		Assert.False(octagon == null);
		Assert.True(enemy == null);

		// Ben falls: Rook takes the focus. Rook falls too: the game is lost.
		Ben.TakeDamage(10000f);
		Frames(2);
		Assert.True(Ben.IsDead);
		Assert.Same(Rook, Player.Focus);
		Assert.Equal(GameController.GameStates.Running, Game.State);
		Rook.TakeDamage(10000f);
		Frames(2);
		Assert.Equal(GameController.GameStates.GameOver, Game.State);
		Assert.False(Hud.gameObject.activeSelf);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void AnAttackCardSpendsACardAndManaStartsItsCooldownAndAttacksTheNearestEnemy()
	{
		StartLevel();
		RoomEntity room = EnterBattle(new Vector3(0f, 0f, 4f));
		WaveAction wave = StartWave(room, new Vector3(4f, 0f, 10f), new Vector3(-1f, 0f, 7f));
		CharacterActor near = wave.Enemies.Find(e => e.transform.position.z < 8f);
		Transform card = Hud.transform.FindChild("bottom_anchor/content/ben_cards/0");
		UILabel amount = card.FindChild("amount").GetComponent<UILabel>();
		Assert.Equal("10", amount.text);

		// The HUD card: one card and its mana go, the special attack aims at the nearest enemy.
		float mana = Ben.Mana;
		card.gameObject.SendMessage("OnClick");
		Assert.Equal(9, Profile.GetBen10AttackCardAmount(AttackType.SpecialA1));
		Assert.Equal("9", amount.text);
		Assert.Equal(mana - BenSpecial.ManaCost, Ben.Mana, 3);
		Assert.Same(BenSpecial, Ben.CurrentAttackData);
		Assert.Same(near, Ben.TargetActor);

		// Ben runs there and kicks: (strength 10 x 3 + 5) less 20% defense. Then the card cools down.
		for (int i = 0; i < 90 && near.Health == EnemyData.Health; i++) Frames(1);
		Assert.Equal(EnemyData.Health - (10f * 3f + 5f) * 0.8f, near.Health, 3);
		Seconds(0.4f);
		Assert.True(BenSpecial.IsCooldown);
		Assert.True(card.FindChild("cooldown").GetComponent<UISprite>().fillAmount > 0f);

		// Refused while it cools down, and by key 1 without the mana (the bar shows it); nothing spent.
		mana = Ben.Mana;
		card.gameObject.SendMessage("OnClick");
		Assert.Equal(9, Profile.GetBen10AttackCardAmount(AttackType.SpecialA1));
		Assert.Equal(mana, Ben.Mana);
		Seconds(3f);
		Assert.False(BenSpecial.IsCooldown);
		Ben.Mana = 10f;
		Press(KeyCode.Alpha1);
		Assert.Equal(9, Profile.GetBen10AttackCardAmount(AttackType.SpecialA1));
		Assert.True(Hud.transform.FindChild("bottom_anchor/content/stats/ben_mp/out_of_mana").gameObject.activeSelf);

		// With the mana, key 1 uses a card; with no card left it does nothing.
		Ben.Mana = Ben.MaxMana;
		Press(KeyCode.Alpha1);
		Assert.Equal(8, Profile.GetBen10AttackCardAmount(AttackType.SpecialA1));
		Profile.AddToBen10AttackCards(AttackType.SpecialA1, -8);
		Ben.Mana = Ben.MaxMana;
		Press(KeyCode.Alpha1);
		Assert.Equal(Ben.MaxMana, Ben.Mana, 1);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void ConsumablesFromTheirSlotsHealRestoreManaReviveAndBoost()
	{
		StartLevel(p =>
		{
			SetConsumableSlot(p, 0, ConsumableCardType.Health, ConsumableID.Hp50);
			SetConsumableSlot(p, 1, ConsumableCardType.Mana, ConsumableID.Mp100);
			SetConsumableSlot(p, 2, ConsumableCardType.Variant, ConsumableID.Revive);
			SetConsumableSlot(p, 3, ConsumableCardType.Boost, ConsumableID.Hp100);
			p.AddToConsumableAmount(ConsumableID.Mp100, 2);
			p.AddToConsumableAmount(ConsumableID.Revive, 1);
			p.AddToConsumableAmount(ConsumableID.Hp100, 1);
		});
		EnterBattle(new Vector3(0f, 0f, 4f));
		Transform items = Hud.transform.FindChild("bottom_anchor/content/consumables");
		Assert.Equal("9", items.FindChild("item_1/amount").GetComponent<UILabel>().text);

		// Health (HUD): both heroes get half their health back, one potion is gone.
		Ben.TakeDamage(60f);
		float hurt = Ben.Health;
		items.FindChild("item_1").gameObject.SendMessage("OnClick");
		Assert.Equal(hurt + Ben.MaxHealth * 0.5f, Ben.Health, 3);
		Assert.Equal(Rook.MaxHealth, Rook.Health);
		Assert.Equal(8, Profile.GetConsumableAmount(ConsumableID.Hp50));
		Assert.Equal("8", items.FindChild("item_1/amount").GetComponent<UILabel>().text);
		Assert.Equal(1, Profile.HealthConsumablesUsed);

		// Mana (key W): full mana.
		Ben.Mana = 0f;
		Press(KeyCode.W);
		Assert.Equal(Ben.MaxMana, Ben.Mana, 1);
		Assert.Equal(1, Profile.GetConsumableAmount(ConsumableID.Mp100));

		// Revive (key E): with both heroes standing it is not spent; the fallen Rook stands up
		// with half his health.
		Press(KeyCode.E);
		Assert.Equal(1, Profile.GetConsumableAmount(ConsumableID.Revive));
		Rook.TakeDamage(10000f);
		Frames(2);
		Assert.True(Rook.IsDead);
		Press(KeyCode.E);
		Assert.False(Rook.IsDead);
		Assert.Equal(1f + Rook.MaxHealth * 0.5f, Rook.Health, 3);
		Assert.Equal(0, Profile.GetConsumableAmount(ConsumableID.Revive));

		// Boost (key R): its buff doubles both heroes' defense while it lasts.
		Press(KeyCode.R);
		Assert.Equal(2f * BenData.Defense, Ben.Defense, 3);
		Assert.Equal(2f * RookData.Defense, Rook.Defense, 3);

		// An empty slot spends nothing, and its button stays off when the HUD is filled again.
		Press(KeyCode.E);
		Assert.Equal(0, Profile.GetConsumableAmount(ConsumableID.Revive));
		Hud.UpdateHUD();
		Assert.False(items.FindChild("item_3/button").GetComponent<UIButton>().isEnabled);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TheOmnitrixTurnsBenIntoTheMedalsAlienThatDrainsManaAndTurnsBack()
	{
		// One alien in the deck, its medal worn; its prefab in the library.
		m_buildMore = () =>
		{
			AttackData punch = NewAttack(AttackType.Default, "four_arms_punch", 2f, 2f, 5f, 0f);
			Ben10Actor fourArms = NewActor<Ben10Actor>("FourArms", CharacterType.FourArms, Ben10Layer.PlayerLayer, NewData(200f, 40f, 20f, 10f, 8f, punch), punch);
			fourArms.ManaDrainRate = 1f;
			Library.Characters[(int)CharacterType.FourArms - 1] = fourArms;
		};
		StartLevel(p =>
		{
			p.AlienSlots[0].State = Slot.States.Filled;
			p.AlienSlots[0].Alien = CharacterType.FourArms;
			p.CurrentBenSpecialTrinket = BenSpecialTrinketID.FourArmsMedal;
		});
		Hud.OmnitrixCooldownTime = 2f;
		UISprite cooldown = Hud.transform.FindChild("bottom_anchor/content/ben/omnitrix/cooldown").GetComponent<UISprite>();
		RoomEntity room = EnterBattle(new Vector3(0f, 0f, 4f));
		WaveAction wave = StartWave(room, new Vector3(0f, 0f, 14f));
		Ben10Actor ben = Ben;
		ben.Target = wave.Enemies[0].transform;

		// The press: Ben morphs (invincible) for his clip, then Four Arms stands in his place, with
		// his level, target and full health and mana; the cooldown fills.
		Hud.gameObject.SendMessage("OmnitrixClick");
		Assert.Equal(CharacterState.Morph, ben.CurrentState);
		Assert.True(ben.Invincible);
		Seconds(1.1f);
		Assert.Equal(CharacterType.FourArms, Ben.Type);
		Assert.False(ben.gameObject.activeSelf);
		Assert.Same(Ben, Player.Focus);
		Assert.Equal(ben.Level, Ben.Level);
		Assert.Same(wave.Enemies[0], Ben.TargetActor);
		Assert.Equal(Ben.MaxHealth, Ben.Health);
		Assert.True(cooldown.fillAmount > 0.5f);

		// His mana drains a point a frame; at none Ben is back, and the cooldown starts again.
		Assert.True(Ben.Mana < Ben.MaxMana);
		Seconds(1.5f);
		Assert.Equal(CharacterType.Ben10, Ben.Type);
		Assert.Same(ben, Ben);
		Assert.True(cooldown.fillAmount > 0.5f);
		Seconds(2f);
		Assert.Equal(0f, cooldown.fillAmount);

		// Again by the space key, with half his mana: the alien has half his; a second press after
		// the cooldown turns him back.
		Ben.Mana = Ben.MaxMana / 2f;
		Press(KeyCode.Space);
		Seconds(1.1f);
		Assert.Equal(CharacterType.FourArms, Ben.Type);
		Assert.True(Ben.Mana > Ben.MaxMana / 2f - 5f && Ben.Mana < Ben.MaxMana / 2f);
		Ben.Mana = Ben.MaxMana;
		Press(KeyCode.Space);
		Assert.Equal(CharacterType.FourArms, Ben.Type);
		Seconds(2f);
		Ben.Mana = Ben.MaxMana;
		Press(KeyCode.Space);
		Assert.Equal(CharacterType.Ben10, Ben.Type);

		// Leaving the battle turns him back too.
		Seconds(2f);
		Ben.Mana = Ben.MaxMana;
		Press(KeyCode.Space);
		Seconds(1.1f);
		Assert.Equal(CharacterType.FourArms, Ben.Type);
		Ben.Mana = Ben.MaxMana;
		View.Disengage();
		Frames(2);
		Assert.Equal(CharacterType.Ben10, Ben.Type);

		// Out of battle the Omnitrix does nothing.
		Seconds(2f);
		Hud.gameObject.SendMessage("OmnitrixClick");
		Assert.Equal(CharacterState.Idle, Ben.CurrentState);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void PausingFreezesTheBattleResumingGoesOnAndReachingTheExitWinsTheLevel()
	{
		PlayGameServices.Reset();
		PlayGameServices.SignIn();
		StartLevel(p => p.AddToLevelScore(LevelID.Forest2_2, 30));
		LevelSelectTests.EndGamePrefab(Menu, Modals);
		GameObject exit = new GameObject("exit");
		exit.SetActive(false);
		exit.transform.position = new Vector3(0f, 1f, 24f);
		exit.AddComponent<BoxCollider>().size = new Vector3(8f, 4f, 12f);
		exit.collider.isTrigger = true;
		exit.AddComponent<Animation>().AddClip(Clip("exit_door", 1f), "exit_door");
		ExitTrigger trigger = exit.AddComponent<ExitTrigger>();
		trigger.exitAnimationName = "exit_door";
		trigger.exitFrame = 15;
		trigger.ActionList = new List<GameAction>();
		exit.SetActive(true);

		RoomEntity room = EnterBattle(new Vector3(0f, 0f, 4f));
		WaveAction wave = StartWave(room, new Vector3(0f, 0f, 14f));
		Tap(ScreenOf(wave.Enemies[0].transform.position + Vector3.up));
		Frames(3);

		// The pause button in battle: time stands still, the battle pause shows.
		Menu.gameObject.SendMessage("PauseClick");
		Frames(1);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Modals.BattlePauseScreen.gameObject.activeSelf);
		Vector3 at = Ben.transform.position;
		Seconds(1f);
		Assert.Equal(at, Ben.transform.position);

		// Its close button: time runs again and Ben goes on.
		Modals.BattlePauseScreen.gameObject.SendMessage("CloseClick");
		Frames(3);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Modals.BattlePauseScreen.gameObject.activeSelf);
		Assert.NotEqual(at, Ben.transform.position);

		// The wave beaten (40 points), the heroes walk into the exit: the level is won, the better
		// score kept and posted.
		Seconds(6f);
		Assert.True(wave.Enemies[0] == null);
		// (The XP levels the heroes up, which holds the input for a second.)
		View.Disengage();
		Seconds(3f);
		Tap(ScreenOf(new Vector3(0f, 0f, 24f)));
		Seconds(4f);
		Assert.True(Player.Ben10 == null && Player.Rook == null);
		Assert.Equal(GameController.GameStates.LevelEnd, Game.State);
		Assert.Equal(40, Profile.GetLevelScore(LevelID.Forest2_2));
		Assert.True(Menu.EndGame.gameObject.activeSelf);
		Assert.False(Hud.gameObject.activeSelf);
		Assert.Contains("submitScore(YOUR_LEADERBOARD_ID_SCORE, 40)", PlayGameServices.calls);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TheHudFollowsHealthManaMoneyTimeFocusAndSpeech()
	{
		m_buildMore = () =>
		{
			// Each hero carries the indicator that marks him while he is in focus.
			foreach (PlayerActor hero in new PlayerActor[] { BenPrefab, RookPrefab })
			{
				Add<PlayerIndicator>(hero.gameObject, "indicator").gameObject.AddComponent<ParticleSystem>();
			}
			CharacterSpeech speech = Add<CharacterSpeech>(Modals.gameObject, "ben_speech");
			speech.gameObject.AddComponent<UIAnchor>();
			TweenPosition slide = Add<UIPanel>(speech.gameObject, "content").gameObject.AddComponent<TweenPosition>();
			slide.from = new Vector3(0f, -300f, 0f);
			slide.to = Vector3.zero;
			Add<UILabel>(speech.gameObject, "content/message");
			Add<UIButton>(speech.gameObject, "content/close_btn");
			speech.gameObject.SetActive(false);
		};
		StartLevel();
		ParticleSystem benMark = Ben.GetComponentInChildren<PlayerIndicator>().particleSystem;
		ParticleSystem rookMark = Rook.GetComponentInChildren<PlayerIndicator>().particleSystem;
		Assert.True(benMark.isPlaying);
		Assert.False(rookMark.isPlaying);

		// Health and mana: the bars follow the heroes.
		Ben.TakeDamage(50f);
		Ben.Mana = Ben.MaxMana / 4f;
		Frames(1);
		Assert.Equal(Ben.Health / Ben.MaxHealth, Hud.Ben10Hp.transform.FindChild("fill").GetComponent<UISprite>().fillAmount, 3);
		Assert.Equal(Ben.Mana / Ben.MaxMana, Hud.BenMP, 2);
		Assert.Equal(1f, Hud.RookMP, 3);
		// At or below 40% the bar's alert pulses while Ben's mana comes back, and stops above it.
		TweenColor manaAlert = Hud.transform.FindChild("bottom_anchor/content/stats/ben_mp/fill").GetComponent<TweenColor>();
		Assert.Equal(UITweener.Style.PingPong, manaAlert.style);
		Frames(1);
		Assert.Equal(UITweener.Style.PingPong, manaAlert.style);
		Ben.Mana = Ben.MaxMana / 2f;
		Frames(1);
		Assert.Equal(UITweener.Style.Once, manaAlert.style);

		// Money: credits picked up show on the money display.
		Profile.Money.Credits += 42;
		Frames(1);
		Assert.Equal("000042", Hud.MoneyDisplay.transform.FindChild("credits").GetComponent<UILabel>().text);

		// A room's timer shows minutes and seconds as it runs down.
		Trigger.SetTimer(75.4f);
		Trigger.ShowTimer();
		Trigger.StartTimer();
		Frames(1);
		Assert.True(Hud.TimeDisplay.gameObject.activeSelf);
		Assert.Equal("01:15", Hud.TimeDisplay.transform.FindChild("time").GetComponent<UILabel>().text);
		Seconds(1f);
		Assert.Equal("01:14", Hud.TimeDisplay.transform.FindChild("time").GetComponent<UILabel>().text);
		Trigger.HideTimer();
		Assert.False(Hud.TimeDisplay.gameObject.activeSelf);

		// Focus: the portrait and the indicator move to Rook.
		Hud.gameObject.SendMessage("RookPortraitClick");
		Frames(1);
		Assert.False(benMark.isPlaying);
		Assert.True(rookMark.isPlaying);
		Assert.True(Hud.transform.FindChild("bottom_anchor/content/rook/portrait/glow").gameObject.activeSelf);

		// A speech bubble slides in with its line, and is gone after its time.
		Transform bubble = Modals.BenSpeech.transform.FindChild("content");
		Modals.BenSpeech.Show("hero time", 2f);
		Assert.True(Modals.BenSpeech.gameObject.activeSelf);
		Assert.Equal("HERO TIME", bubble.FindChild("message").GetComponent<UILabel>().text);
		Seconds(1.5f);
		Assert.Equal(0f, bubble.localPosition.y, 3);
		Seconds(1f);
		Assert.False(Modals.BenSpeech.gameObject.activeSelf);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void DamageIsCutByDefenseAndArmourRefusedWhenInvincibleAndTheMedalRevivesOnce()
	{
		StartLevel(p => p.CurrentGenericTrinket = GenericTrinketID.AutoRessMedal);
		EnterBattle(new Vector3(0f, 0f, 4f));

		// Invincible takes nothing; otherwise defense 5 cuts 5%, and a negative amount heals.
		Ben.Invincible = true;
		Ben.TakeDamage(50f);
		Assert.Equal(BenData.Health, Ben.Health);
		Ben.Invincible = false;
		Ben.TakeDamage(50f);
		Assert.Equal(BenData.Health - 47.5f, Ben.Health, 3);
		Ben.TakeDamage(-10f);
		Assert.Equal(BenData.Health - 37.5f, Ben.Health, 3);

		// Rook's armour halves what is left after his defense of 10, but only while he has mana.
		Rook.TakeDamage(40f);
		Assert.Equal(RookData.Health - 40f * 0.5f * 0.9f, Rook.Health, 3);
		float mana = Rook.Mana;
		Rook.Mana = 0f;
		Rook.TakeDamage(40f);
		Assert.Equal(RookData.Health - 18f - 36f, Rook.Health, 3);
		Rook.Mana = mana;

		// The medal stands Ben up once with half his health; the second fall is for good, and a dead
		// hero takes no more.
		Ben.TakeDamage(10000f);
		Frames(2);
		Assert.False(Ben.IsDead);
		Assert.Equal(1f + Ben.MaxHealth * 0.5f, Ben.Health, 3);
		Ben.TakeDamage(10000f);
		Frames(2);
		Assert.True(Ben.IsDead);
		Ben.TakeDamage(-10f);
		Assert.Equal(0f, Ben.Health);

		// A dead hero's cards are refused, as are all but the tutorial's one while the HUD is locked.
		Assert.False(Game.IsAttackFromCardAvailable("0"));
		Assert.True(Game.IsAttackFromCardAvailable("3"));
		Game.LockHud();
		Game.SetHUDLockException("4");
		Assert.False(Game.IsAttackFromCardAvailable("3"));
		Game.UnlockHud();
		Assert.True(Game.IsAttackFromCardAvailable("3"));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void DraggingFromTheHeroAimsInSlowMotionAndTapsWaitForTheRunningGame()
	{
		StartLevel();

		// Out of battle, while the game is not running (paused), a tap does not move the hero.
		Game.State = GameController.GameStates.Paused;
		Vector3 target = Ben.MoveTarget;
		Tap(ScreenOf(Ben.transform.position + new Vector3(-3f, 0f, 2f)));
		Assert.Equal(target, Ben.MoveTarget);
		Game.State = GameController.GameStates.Running;

		RoomEntity room = EnterBattle(new Vector3(0f, 0f, 4f));
		CharacterActor enemy = StartWave(room, new Vector3(2f, 0f, 10f)).Enemies[0];

		// A drag from Ben slows time to a tenth while it aims; let go, time runs again.
		Vector3 from = Ben.transform.position;
		Input.SetMousePosition(ScreenOf(from + Vector3.up));
		Input.SetKey(KeyCode.Mouse0, true);
		Frames(1);
		Input.SetMousePosition(ScreenOf(enemy.transform.position + Vector3.up));
		Frames(3);
		Assert.Equal(0.1f, Time.timeScale, 3);
		Input.SetKey(KeyCode.Mouse0, false);
		Frames(2);
		Assert.Equal(1f, Time.timeScale);
		Assert.Empty(Engine.exceptions);
	}

	Action m_buildMore;

	protected override void BuildMore()
	{
		if (m_buildMore != null) m_buildMore();
	}

	static void SetConsumableSlot(OmniverseProfile p_profile, int p_index, ConsumableCardType p_type, ConsumableID p_id)
	{
		ConsumableSlot slot = p_profile.ConsumableSlots[p_index];
		slot.State = Slot.States.Filled;
		slot.Type = p_type;
		slot.ID = p_id;
	}

	/// <summary>
	/// One frame with p_key down, then one with it up.
	/// </summary>
	static void Press(KeyCode p_key)
	{
		Input.SetKey(p_key, true);
		Frames(1);
		Input.SetKey(p_key, false);
		Frames(1);
	}

	/// <summary>
	/// A wave of the room begins: its enemies spawn at p_positions (their AI locked) and enter its
	/// trigger.
	/// </summary>
	WaveAction StartWave(RoomEntity p_room, params Vector3[] p_positions)
	{
		GameObject go = new GameObject("wave");
		go.SetActive(false);
		go.transform.parent = p_room.transform;
		go.transform.localPosition = Vector3.zero;
		WaveAction wave = go.AddComponent<WaveAction>();
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = new Vector3(30f, 5f, 30f);
		wave.StartActionList = new List<GameAction>();
		wave.CompleteActionList = new List<GameAction>();
		wave.Enemies = new List<CharacterActor>();
		for (int i = 0; i < p_positions.Length; i++)
		{
			SpawnAction spawn = Add<SpawnAction>(go, "spawn_" + i);
			spawn.Type = EnemyType;
			spawn.noSpawnEgg = true;
			spawn.transform.position = p_positions[i];
			wave.StartActionList.Add(spawn);
		}
		go.SetActive(true);
		wave.Run();
		Seconds(0.7f);
		Assert.Equal(p_positions.Length, wave.Enemies.Count);
		foreach (CharacterActor enemy in wave.Enemies) enemy.GetComponent<Agent>().Lock();
		return wave;
	}

	/// <summary>
	/// The heroes walk into a bare room around p_center and the battle begins there, as a room's
	/// trigger starts it.
	/// </summary>
	RoomEntity EnterBattle(Vector3 p_center)
	{
		GameObject go = new GameObject("room");
		go.SetActive(false);
		go.transform.position = p_center;
		RoomEntity room = go.AddComponent<RoomEntity>();
		room.Doors = new List<DoorEntity>();
		room.ConnectOnStart = false;
		go.SetActive(true);
		Trigger.CurrentRoom = room;
		View.ToBattle();
		Seconds(2f);
		Assert.Equal(GameModes.Battle, View.GameMode);
		return room;
	}
}
