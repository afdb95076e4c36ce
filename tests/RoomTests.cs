/*
 * Drives a level through its rooms frame by frame and checks what the game does. Each test starts
 * the level and builds its objects under an inactive parent, so they wake only once configured. It
 * then advances time with Frames or Seconds and asserts on the scene, the HUD, the profile and the
 * score. The builders in the Room region all place their pieces around RoomAt, inside the room's
 * ten-unit box, and EnterRoom walks Ben there until the mode leaves Exploration. Every test ends
 * by demanding that Engine.exceptions stayed empty, so any script error along the way fails it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The rooms of a level: their flow, waves, doors, chests, puzzles, triggers and actions, the
/// level's exit, the room timer, pick-ups, the camera and the boss rooms already beaten.
/// </summary>
public class RoomTests : LevelTest
{
	/// <summary>
	/// Centre of every built room. Spawn points, the chest, crystals and pillars sit at most three
	/// units from it, well inside the room's 10 by 10 trigger box.
	/// </summary>
	static readonly Vector3 RoomAt = new Vector3(0f, 0f, 20f);

	[Fact]
	public void BothHeroesInARoomLockItsDoorsRunItsWaveAndItsEndOpensThemForExploring()
	{
		StartLevel();
		// The sign is set by the fill callback, which runs while the level is still inactive. Its
		// enabled flag shows whether the room has woken its doors' animation events.
		jaldatec.component.AnimationScriptEvent sign = null;
		RoomEntity room = BuildRoom(GameModes.Battle, p_mode =>
		{
			Wave(p_mode, "wave_1", true, 1);
			sign = Add<jaldatec.component.AnimationScriptEvent>(p_mode.transform.parent.gameObject, "door_south/sign");
		});
		WaveAction wave = room.GetComponentInChildren<WaveAction>();
		Frames(2);
		Assert.Empty(Engine.exceptions);
		// BuildRoom gives the SceneTrigger an empty list and adds no RandomSelectionAction. So
		// this passes only if waking the room both creates that component and enters it in the
		// list.
		Assert.Contains(room.GetComponent<RandomSelectionAction>(), room.transform.parent.GetComponent<SceneTrigger>().ActionList);
		// Doors start Open by default, so their blocking colliders are off before the heroes
		// enter.
		Assert.False(room.Doors[0].BlockingCollider.enabled);
		// The animation events of the room and its doors are off until the heroes come in.
		Assert.False(sign.enabled);

		EnterRoom();
		Assert.True(sign.enabled);
		Assert.Same(room, Trigger.CurrentRoom);
		Assert.Equal(GameModes.Battle, View.GameMode);
		foreach (DoorEntity door in room.Doors) Assert.True(door.BlockingCollider.enabled);
		// One and a half seconds is past the egg's one-second hatch delay set in Wave, so the
		// enemy exists when it is read.
		Seconds(1.5f);
		CharacterActor enemy = wave.Enemies[0];
		Assert.Equal(EnemyType, enemy.Type);
		Assert.Contains(UI.EnemyBars, p_bar => p_bar.Target == enemy);

		// Zero health kills the only enemy. The second after it lets the enemy be destroyed and
		// the wave's end return the view to Exploration, which opens the doors.
		enemy.Health = 0f;
		Seconds(1f);
		// Unity's overloaded == reports a destroyed object as null, which is why the check uses ==
		// rather than Assert.Null.
		Assert.True(enemy == null);
		Assert.Equal(GameModes.Exploration, View.GameMode);
		foreach (DoorEntity door in room.Doors) Assert.False(door.BlockingCollider.enabled);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void AWaveHatchesItsEnemiesFromEggsWithBarsAndItsEndStartsTheNextWave()
	{
		StartLevel();
		WaveAction first = null, second = null;
		RoomEntity room = BuildRoom(GameModes.Battle, p_mode =>
		{
			// Only the first wave goes on the mode's enter list; the second one starts only when
			// the first ends.
			first = Wave(p_mode, "wave_1", true, 2);
			second = Wave(p_mode, "wave_2", false, 1);
		});
		Frames(2);
		EnterRoom();
		// Right after entry the eggs exist but have not hatched, so there are no enemies and no
		// bars yet.
		Frames(2);
		Assert.Same(first, Trigger.CurrentWave);
		Assert.Equal(2, first.GetComponentsInChildren<SpawnEffect>().Length);
		Assert.Empty(first.Enemies);
		Assert.Empty(UI.EnemyBars);

		// 1.2 s is past the 1 s egg delay, so both eggs have become two enemies with a bar each.
		// The count skips null entries of the bar list.
		Seconds(1.2f);
		Assert.Empty(first.GetComponentsInChildren<SpawnEffect>());
		Assert.Equal(2, first.Enemies.Count);
		Assert.Equal(2, UI.EnemyBars.FindAll(p_bar => p_bar != null).Count);
		Assert.Empty(second.Enemies);

		// Killing one of two enemies leaves the first wave current even 1.5 s later: a wave ends
		// only when all of its enemies are gone.
		first.Enemies[0].Health = 0f;
		Seconds(1.5f);
		Assert.Same(first, Trigger.CurrentWave);
		first.Enemies[1].Health = 0f;
		// 0.7 s after the last kill, the second wave is current and has laid its one egg, which
		// hatches within the next 1.2 s.
		Seconds(0.7f);
		Assert.Same(second, Trigger.CurrentWave);
		Assert.Equal(1, second.GetComponentsInChildren<SpawnEffect>().Length);
		Seconds(1.2f);
		Assert.Single(second.Enemies);
		// The mode stays Battle between waves. Only the end of the last wave returns Exploration
		// and clears the enemy bars.
		Assert.Equal(GameModes.Battle, View.GameMode);

		second.Enemies[0].Health = 0f;
		Seconds(1f);
		Assert.Equal(GameModes.Exploration, View.GameMode);
		Assert.Empty(UI.EnemyBars);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void DoorsCloseLockAndOpenWithTheirClipsAndBlockOnlyWhenShut()
	{
		StartLevel();
		// With Closed as the starting state, the door plays its close clip on waking and its
		// collider blocks.
		RoomEntity room = BuildRoom(GameModes.Battle, p_mode => Wave(p_mode, "wave_1", true, 1), DoorEntity.States.Closed);
		DoorEntity door = room.Doors[0];
		// The clips play on the Animation of the door's model child, as Door builds it.
		Animation model = door.GetComponentInChildren<Animation>();
		Frames(2);
		Assert.True(model.IsPlaying("door_close"));
		Assert.True(door.BlockingCollider.enabled);

		// Not ready: a door only locks once its room has engaged.
		door.Lock();
		Assert.False(model.IsPlaying("door_lock"));
		// The same Lock that did nothing before now plays the lock clip, once the room has locked
		// its doors; the collider keeps blocking.
		room.LockDoors();
		Assert.True(model.IsPlaying("door_lock"));
		Assert.True(door.BlockingCollider.enabled);
		// Every door clip is half a second long, so after one second nothing is playing.
		Seconds(1f);
		Assert.False(model.isPlaying);

		// The room's end opens its doors.
		room.transform.FindChild("end").GetComponent<ScriptAction>().Run();
		Assert.True(model.IsPlaying("door_open"));
		Assert.False(door.BlockingCollider.enabled);
		Seconds(1f);
		Assert.False(model.isPlaying);
		Assert.False(door.BlockingCollider.enabled);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void AfterTheBossWaveTheChestShowsAndTheHerosActionOpensItDropsItsLootAndEndsTheRoom()
	{
		StartLevel();
		// The queen is stored in the character library at its enum value minus one, so a spawn of
		// type AntQueen makes a queen.
		CharacterActor queen = NewActor<CharacterActor>("AntQueen", CharacterType.AntQueen, Ben10Layer.EnemyLayer, EnemyData, EnemyAttack);
		queen.gameObject.AddComponent<Agent>();
		Library.Characters[(int)CharacterType.AntQueen - 1] = queen;
		Chest chest = null;
		WaveAction wave = null;
		Counted left = null;
		RoomEntity room = BuildRoom(GameModes.Boss, p_mode =>
		{
			wave = Wave(p_mode, "wave_1", true, 1);
			// Retyping the wave's only spawn point makes it spawn the queen instead of EnemyType.
			wave.transform.FindChild("spawn_0").GetComponent<SpawnAction>().Type = CharacterType.AntQueen;
			// A RewardAction under the mode, with a chest beside it, makes the boss's death reveal
			// the chest rather than end the room.
			Add<RewardAction>(p_mode.gameObject, "reward");
			chest = BuildChest(p_mode.gameObject);
			// Counted records how often the mode's leave actions run, so the test can demand
			// exactly one run.
			p_mode.LeaveModeActionList.Add(left = Add<Counted>(p_mode.gameObject, "left"));
		});
		Frames(2);
		// The chest is hidden until the wave is won.
		Assert.False(chest.gameObject.activeSelf);
		EnterRoom();
		Seconds(1.2f);
		// The boss has the boss bar alone: its enemy bar is gone.
		Assert.Same(wave.Enemies[0], Hud.BossHp.Target);
		Assert.Single(Hud.GetComponentsInChildren<HUDHpBar>(), p_bar => p_bar.Target == wave.Enemies[0]);
		wave.Enemies[0].Health = 0f;
		// After the boss dies, the chest shows and the mode stays Boss; the room ends only when
		// the chest is opened.
		Seconds(1f);
		Assert.True(chest.gameObject.activeInHierarchy);
		Assert.Equal(GameModes.Boss, View.GameMode);
		Transform heavy = chest.transform.FindChild("Dummy_Chest");
		// Dummy_Chest, the chest's model, is off until the chest opens.
		Assert.False(heavy.gameObject.activeSelf);

		// Giving the focused hero the chest as target makes him walk up and act on it, as a tap
		// would.
		Player.Focus.Target = chest.transform;
		// Two seconds cover the walk and the 0.5 s open clip, whose Deliver event at its end drops
		// the loot's three credits.
		Seconds(2f);
		Assert.True(heavy.gameObject.activeSelf);
		Assert.Equal(3, View.Item.GetComponentsInChildren<GameItem>().Length);
		Assert.Equal(GameModes.Exploration, View.GameMode);
		Assert.Equal(1, left.runs);
		foreach (DoorEntity door in room.Doors) Assert.False(door.BlockingCollider.enabled);
		// After delivery the Chest component is gone but its object remains; the object is hidden
		// within ten more seconds.
		Assert.Null(chest.GetComponent<Chest>());
		Seconds(10f);
		Assert.False(chest.gameObject.activeSelf);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void ATapOnAChestBesideTheHeroOpensItAndDropsItsLoot()
	{
		StartLevel();
		Chest chest = null;
		BuildRoom(GameModes.Treasure, p_mode => chest = BuildChest(p_mode.gameObject));
		Frames(2);
		// An empty entry before the room's end is passed over.
		chest.CompleteActionList.Insert(0, null);
		EnterRoom();
		Frames(2);
		// Ben is placed 1.4 units in front of the chest, so the tap needs no long walk.
		Ben.SetPosition(chest.transform.position + new Vector3(0f, 0f, -1.4f));
		Frames(2);

		// ScreenOf turns the chest's world position into a screen point, so the tap lands on the
		// chest's touch collider.
		Tap(ScreenOf(chest.transform.position));
		Seconds(2f);
		Assert.True(chest.transform.FindChild("Dummy_Chest").gameObject.activeSelf);
		Assert.Equal(3, View.Item.GetComponentsInChildren<GameItem>().Length);
		Assert.Equal(GameModes.Exploration, View.GameMode);
		Assert.Null(chest.GetComponent<Chest>());
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TheCrystalPuzzleShowsItsSequenceAndHitInOrderSucceedsWithXpAndScore()
	{
		StartLevel();
		CrystalPuzzle puzzle = null;
		// The mode gets 30 s, enough for the sequence to play and for all three crystals to be
		// hit.
		RoomEntity room = BuildRoom(GameModes.Puzzle, p_mode => puzzle = BuildCrystalPuzzle(p_mode, 30f));
		Frames(2);
		Assert.False(puzzle.gameObject.activeInHierarchy);
		EnterRoom();
		// At 0.6 s the begin trigger's 0.5 s delay has passed. The puzzle is showing and plays its
		// setup clip, the hero's touch input is off and the timer is on screen.
		Seconds(0.6f);
		Assert.True(puzzle.gameObject.activeInHierarchy);
		Assert.True(puzzle.animation.IsPlaying("setup"));
		Assert.False(Ben.GetComponent<TouchReceiver>().enabled);
		Assert.True(Hud.TimeDisplay.gameObject.activeSelf);
		Assert.All(puzzle.PuzzleList, p_crystal => Assert.False(p_crystal.IsEnabled()));

		// The setup clip ends, then the crystals blink in their order and wake.
		Seconds(2.2f);
		// At 2.8 s the 1 s setup has ended and only the first crystal has sounded its note. The
		// third crystal's note comes within the next 5.5 s, after which all three are awake.
		Assert.Single(puzzle.PuzzleList[0].audio.oneShots);
		Assert.Empty(puzzle.PuzzleList[2].audio.oneShots);
		Seconds(5.5f);
		Assert.Single(puzzle.PuzzleList[2].audio.oneShots);
		Assert.All(puzzle.PuzzleList, p_crystal => Assert.True(p_crystal.IsEnabled()));
		Assert.True(Ben.GetComponent<TouchReceiver>().enabled);

		// Hitting the crystals in list order is the shown sequence. The reward is the puzzle's Xp
		// of 40 plus a score of 40 times the profile's puzzle score multiplier.
		int score = Game.Score;
		float xp = Game.m_xp;
		foreach (CrystalPuzzleElement crystal in puzzle.PuzzleList) Act(crystal);
		Assert.Equal(score + 40 * App.Controller.Profile.Score.PuzzleScoreMultiplier, Game.Score);
		Assert.Equal(xp + 40f, Game.m_xp);
		Seconds(1f);
		Assert.True(puzzle.animation.IsPlaying("success"));
		// Within ten seconds of success the puzzle object is hidden.
		Seconds(10f);
		Assert.False(puzzle.gameObject.activeSelf);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void BothHeroesInTheExitWalkOutOfSightAndTheLevelIsWon()
	{
		StartLevel();
		// EndGamePrefab supplies the end-of-game menu that the win shows.
		LevelSelectTests.EndGamePrefab(Menu, Modals);
		// The exit is built inactive and switched on once its trigger is set up, so it wakes with
		// its clip, list and frame in place.
		GameObject exit = new GameObject("exit");
		exit.SetActive(false);
		exit.transform.position = new Vector3(0f, 0f, -10f);
		BoxCollider box = exit.AddComponent<BoxCollider>();
		// The trigger box is 6 by 4 by 4 at z = -10, wide enough for both heroes standing at x = 1
		// and x = -1.
		box.size = new Vector3(6f, 4f, 4f);
		box.isTrigger = true;
		exit.AddComponent<Animation>().AddClip(Clip("exit", 2f), "exit");
		ExitTrigger trigger = exit.AddComponent<ExitTrigger>();
		trigger.ActionList = new List<GameAction>();
		trigger.exitAnimationName = "exit";
		trigger.exitFrame = 30;
		exit.SetActive(true);

		Ben10Actor ben = Ben;
		RookActor rook = Rook;
		// The two heroes are sent one unit either side of the exit's centre, so both end up inside
		// its box.
		ben.MoveTarget = new Vector3(1f, 0f, -10f);
		rook.MoveTarget = new Vector3(-1f, 0f, -10f);
		// Up to 150 frames run until the exit clip starts; it starts only with both heroes inside
		// the box.
		for (int i = 0; i < 150 && !exit.animation.isPlaying; i++) Frames(1);
		Assert.True(exit.animation.IsPlaying("exit"));
		Assert.False(ben.GetComponent<TouchReceiver>().enabled);
		Assert.True(ben.gameObject.activeSelf && rook.gameObject.activeSelf);

		// 1.1 s into the clip both heroes are hidden while the game still runs; the level end
		// comes a second later.
		Seconds(1.1f);
		Assert.False(ben.gameObject.activeSelf);
		Assert.False(rook.gameObject.activeSelf);
		Assert.Equal(GameController.GameStates.Running, Game.State);
		Seconds(1f);
		Assert.Equal(GameController.GameStates.LevelEnd, Game.State);
		Assert.True(Menu.EndGame.gameObject.activeInHierarchy);
		// The win records a level score of at least one for Forest2_2.
		Assert.True(Profile.GetLevelScore(LevelID.Forest2_2) >= 1);
		// The exit trigger is disabled after firing, so it cannot end the level twice.
		Assert.False(trigger.enabled);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TheRoomTimerCountsDownBeepingFasterAndOnceRunOutTheRewardSkipsTheChest()
	{
		StartLevel();
		AudioClip clock = new AudioClip { name = "fx_clock" };
		// The beep clip is set on Trigger so that each beep can be found among the effects'
		// one-shots.
		Trigger.TimerBipSound = clock;
		WaveAction wave = null;
		Chest chest = null;
		RoomEntity room = BuildRoom(GameModes.Boss, p_mode =>
		{
			// A 20 s room timer. The label shows whole seconds left: 00:19 just after entry and
			// 00:14 five seconds later.
			p_mode.Timer = 20f;
			wave = Wave(p_mode, "wave_1", true, 1);
			// With its enemies starting disabled, the wave is still going when the timer runs out.
			wave.EnemiesStartDisabled = true;
			Add<RewardAction>(p_mode.gameObject, "reward");
			chest = BuildChest(p_mode.gameObject);
		});
		UILabel label = Hud.TimeDisplay.transform.FindChild("time").GetComponent<UILabel>();
		Frames(2);
		EnterRoom();
		Frames(2);
		Assert.True(Hud.TimeDisplay.gameObject.activeSelf);
		Assert.Equal("00:19", label.text);
		Seconds(5f);
		Assert.Equal("00:14", label.text);
		List<AudioClip> beeps = Effects.audio.oneShots;
		Assert.Contains(clock, beeps);
		// Beeps are counted over an 11 s window in mid-countdown and over the last 3 s. The last
		// window must hold 20 to 26 beeps, more than the longer window, which shows the beeping
		// speeds up.
		int first = beeps.Count;
		Seconds(11f);
		int beforeLast = beeps.Count;
		Seconds(3f);
		int last = beeps.Count - beforeLast;
		Assert.InRange(last, 20, 26);
		Assert.True(beforeLast - first < last);
		// At about 20.5 s the label reads 00:00, the timer counts as finished and no further beeps
		// come.
		Seconds(1.5f);
		Assert.Equal("00:00", label.text);
		Assert.True(Trigger.IsTimerFinished);
		int after = beeps.Count;
		Seconds(1f);
		Assert.Equal(after, beeps.Count);

		// Killing the enemy after the timer has run out ends the room without showing the chest,
		// and hides the time display.
		wave.Enemies[0].Health = 0f;
		Seconds(1f);
		Assert.False(chest.gameObject.activeSelf);
		Assert.Equal(GameModes.Exploration, View.GameMode);
		Assert.False(Hud.TimeDisplay.gameObject.activeSelf);
		Assert.Empty(Engine.exceptions);
	}

	/// <summary>
	/// Cases: a killed boss with no level score gives the 500 bonus; a killed boss with a level
	/// score of 900 gives none; a boss not killed keeps its room and gives none.
	/// </summary>
	[Theory]
	[InlineData(true, 0, true)]
	[InlineData(true, 900, false)]
	[InlineData(false, 0, false)]
	public void ABeatenBossRoomIsGoneOnReplayWithItsBonusScoreUnlessTheLevelHasAScore(bool p_killed, int p_levelScore, bool p_bonus)
	{
		StartLevel(p_profile =>
		{
			p_profile.KilledSlamWorm = p_killed;
			// The score is added only when it is positive, so the zero cases leave the level
			// without a score.
			if (p_levelScore > 0) p_profile.AddToLevelScore(LevelID.Forest2_2, p_levelScore);
		});
		CharacterActor boss = NewActor<CharacterActor>("Slamworm", CharacterType.Slamworm, Ben10Layer.EnemyLayer, EnemyData, EnemyAttack);
		// A BonusScore of 500 is the amount the game score must grow by in the bonus case.
		boss.BonusScore = 500;
		Library.Characters[(int)CharacterType.Slamworm - 1] = boss;
		int score = Game.Score;
		RoomEntity room = BuildRoom(GameModes.Boss, p_mode => Wave(p_mode, "wave_1", true, 1));
		// The slamworm node is a child of the room. DestroyKilledBossRoom on it is expected to
		// remove it when the profile records Slamworm as killed.
		GameObject bossRoom = Node(room.gameObject, "slamworm");
		bossRoom.AddComponent<DestroyKilledBossRoom>().Boss = CharacterType.Slamworm;
		Frames(2);

		// bossRoom == null uses Unity's check, which is true once the object has been destroyed.
		Assert.Equal(p_killed, bossRoom == null);
		Assert.Equal(score + (p_bonus ? 500 : 0), Game.Score);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void ATapOnACreditOrAGemCollectsItIntoTheProfile()
	{
		StartLevel();
		int credits = Profile.Money.Credits, gems = Profile.Money.Gems;
		// Both pick-ups are instantiated from prefabs built by Item, four units apart on either
		// side and 0.5 above the ground.
		GameItem credit = (GameItem)UnityEngine.Object.Instantiate(Item(GameItem.ItemType.CorruptedData), new Vector3(4f, 0.5f, 4f), Quaternion.identity);
		GameItem gem = (GameItem)UnityEngine.Object.Instantiate(Item(GameItem.ItemType.Gem), new Vector3(-4f, 0.5f, 4f), Quaternion.identity);
		Frames(2);

		Tap(ScreenOf(credit.transform.position));
		// One frame after the tap, the item is destroyed and exactly one credit is added, with the
		// gems unchanged.
		Frames(1);
		Assert.True(credit == null);
		Assert.Equal(credits + 1, Profile.Money.Credits);
		Assert.Equal(gems, Profile.Money.Gems);
		Frames(5);
		Tap(ScreenOf(gem.transform.position));
		Frames(1);
		Assert.True(gem == null);
		Assert.Equal(gems + 1, Profile.Money.Gems);
		Assert.Empty(Engine.exceptions);
	}

	/// <summary>
	/// Cases: with no medal the orb is collected at 0.8 units but not at 2; MagnetMedal collects at
	/// 2; GoldMagnetMedal does not collect at 2.
	/// </summary>
	[Theory]
	[InlineData(GenericTrinketID.None, 0.8f, true)]
	[InlineData(GenericTrinketID.None, 2f, false)]
	[InlineData(GenericTrinketID.MagnetMedal, 2f, true)]
	[InlineData(GenericTrinketID.GoldMagnetMedal, 2f, false)]
	public void AHealthOrbFliesToANearHeroFartherWithTheMagnetMedalAndHeals(GenericTrinketID p_medal, float p_distance, bool p_collected)
	{
		StartLevel(p_profile => p_profile.CurrentGenericTrinket = p_medal);
		// Ben starts at 50 health, so the orb's Power of 30 takes him to 80 when it is collected.
		Ben.Health = 50f;
		OrbItem prefab = Item<OrbItem>(GameItem.ItemType.HpOrb);
		prefab.Orb = OrbItem.OrbType.Hp;
		prefab.Power = 30f;
		// A DestroyTime of 10 s keeps an orb that was not collected alive past the 1.5 s check, so
		// orb == null can only mean it was collected.
		prefab.DestroyTime = 10f;
		// The orb starts p_distance units to Ben's left, measured from the centre of his collider.
		Vector3 at = Ben.collider.bounds.center + new Vector3(-p_distance, 0f, 0f);
		OrbItem orb = (OrbItem)UnityEngine.Object.Instantiate(prefab, at, Quaternion.identity);
		Seconds(1.5f);

		Assert.Equal(p_collected, orb == null);
		Assert.Equal(p_collected ? 80f : 50f, Ben.Health);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void AnOrbIsCollectedOnceInFramesOfTwoPhysicsSteps()
	{
		StartLevel(p_profile => p_profile.CurrentGenericTrinket = GenericTrinketID.MagnetMedal);
		OrbItem prefab = Item<OrbItem>(GameItem.ItemType.ManaOrb);
		prefab.Orb = OrbItem.OrbType.Mana;
		prefab.Power = 20f;
		prefab.DestroyTime = 10f;
		// CollectMana events already in the achievement history are counted first, so exactly one
		// new one can be demanded.
		int collected = App.Controller.Achievement.History.FindAll(e => e.Type == GameEventType.CollectMana).Count;
		OrbItem orb = (OrbItem)UnityEngine.Object.Instantiate(prefab, Ben.collider.bounds.center + new Vector3(-0.8f, 0f, 0f), Quaternion.identity);
		// Forty frames, each two fixed physics steps long. A collection counted once per physics
		// step would add more than one event, which the check rules out.
		Frames(40, 2f * Time.fixedDeltaTime);

		Assert.True(orb == null);
		Assert.Equal(collected + 1, App.Controller.Achievement.History.FindAll(e => e.Type == GameEventType.CollectMana).Count);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TheCompanionFollowsTheHeroAndCatchesUpAlongHisTrailWhenFarBehind()
	{
		StartLevel();
		// Ben walks 12 units forward. After 3 s Rook must be 1 to 7 units from him, past z = 4,
		// and on HollowLayer.
		Ben.MoveTarget = new Vector3(0f, 0f, 12f);
		Seconds(3f);
		Assert.InRange(Vector3.Distance(Ben.transform.position, Rook.transform.position), 1f, 7f);
		Assert.True(Rook.transform.position.z > 4f);
		Assert.Equal(Ben10Layer.HollowLayer, Rook.gameObject.layer);

		// Far behind, he jumps along his trail and then walks up again.
		FollowCharacterBehaviour follow = Rook.GetComponent<FollowCharacterBehaviour>();
		Assert.NotEmpty(follow.PointList);
		// Moving Ben 30 units at once leaves Rook far behind. Within one frame his trail is cut to
		// at most one point, and 4 s later he is back in range.
		Ben.SetPosition(new Vector3(0f, 0f, 30f));
		Frames(1);
		Assert.True(follow.PointList.Count <= 1);
		Seconds(4f);
		Assert.InRange(Vector3.Distance(Ben.transform.position, Rook.transform.position), 1f, 7f);

		// The orbit camera shifts the fog with its distance.
		RenderSettings.fogStartDistance = 20f;
		RenderSettings.fogEndDistance = 60f;
		float distance = Orbit.Distance;
		// The orbit's default distance is 17; adding 5 puts the main camera at local z = -22,
		// straight back along the orbit.
		Assert.Equal(17f, distance);
		Orbit.Distance = distance + 5f;
		Assert.Equal(-22f, Orbit.Main.transform.localPosition.z);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TriggersFireTheirActionsWhichDoWhatTheySay()
	{
		StartLevel();
		GameObject level = new GameObject("props");
		// The props root stays inactive until every trigger and action is set, so each one wakes
		// fully configured.
		level.SetActive(false);
		GameObject bridge = Node(level, "bridge");
		bridge.SetActive(false);
		Rotator fan = Add<Rotator>(level, "fan");
		GameObject crate = Node(level, "crate");
		GameObject flag = Node(level, "flag");
		AudioClip gong = new AudioClip { name = "gong" };

		// Walking into the gate shows the bridge; walking out of it sounds the gong.
		ColliderTrigger gate = Add<ColliderTrigger>(level, "gate");
		gate.transform.position = new Vector3(0f, 0f, -8f);
		BoxCollider box = gate.gameObject.AddComponent<BoxCollider>();
		box.size = new Vector3(4f, 4f, 4f);
		box.isTrigger = true;
		// The gate's mask holds PlayerLayerBit and HollowLayerBit; HollowLayer is the layer Rook
		// is on.
		gate.Layer = Ben10Layer.PlayerLayerBit | Ben10Layer.HollowLayerBit;
		SetActiveAction show = Add<SetActiveAction>(level, "gate/show");
		show.Target = bridge;
		show.Active = true;
		PlaySoundAction sound = Add<PlaySoundAction>(level, "gate/sound");
		sound.Sound = gong;
		// A random sound of no chance never plays.
		PlayRandomSoundAction hush = Add<PlayRandomSoundAction>(level, "gate/hush");
		hush.SoundList = new List<AudioClip> { new AudioClip { name = "hush" } };
		hush.PlayChance = 0f;
		gate.EnterActionList = new List<GameAction> { show };
		gate.ExitActionList = new List<GameAction> { sound, hush };
		gate.StayActionList = new List<GameAction>();

		// The E key stops the fan and breaks the crate half a second later, once.
		InputTrigger key = Add<InputTrigger>(level, "key");
		key.Keys = new List<KeyCode> { KeyCode.E };
		SetEnableAction stop = Add<SetEnableAction>(level, "key/stop");
		stop.Target = fan;
		DestroyAction destroy = Add<DestroyAction>(level, "key/destroy");
		destroy.Target = crate;
		// Time 0.5 delays the destroy: the crate still exists one frame after the key press and is
		// gone by 0.6 s.
		destroy.Time = 0.5f;
		key.ActionList = new List<GameAction> { stop, destroy };

		// Every second, twice: the flag waves, the room timer is set to 25 s, and one of two props
		// is kept.
		TimeTrigger timer = Add<TimeTrigger>(level, "timer");
		timer.Duration = 1f;
		// With Duration 1 and Repeat 2, the timer's actions run at 1 s and at 2 s, both within the
		// 2.2 s wait.
		timer.Repeat = 2;
		PlayAnimationAction wave = flag.AddComponent<PlayAnimationAction>();
		wave.Clip = Clip("flag_wave", 0.5f);
		ScriptAction xp = Add<ScriptAction>(level, "timer/xp");
		// SetTimer on the TriggerView component is called by name, with its float parameter
		// p_timer set to 25. Each typed parameter list is given, even the empty ones.
		ScriptActionMethod give = Method(Trigger.gameObject, "TriggerView", "SetTimer");
		give.ParameterOrder.Add("p_timer");
		give.IntParameterList = new List<ScriptActionMethod.IntParameter>();
		give.FloatParameterList = new List<ScriptActionMethod.FloatParameter> { new ScriptActionMethod.FloatParameter { name = "p_timer", data = 25f } };
		give.StringParameterList = new List<ScriptActionMethod.StringParameter>();
		give.ObjectParameterList = new List<ScriptActionMethod.ObjectParameter>();
		give.UndefParameterList = new List<ScriptActionMethod.Parameter>();
		xp.ActionList = new List<ScriptActionMethod> { give };
		RandomSelectionAction pick = Add<RandomSelectionAction>(level, "timer/pick");
		GameObject kept = Node(level, "kept"), dropped = Node(level, "dropped");
		// Chances of 0 and 1 make the pick certain: the kept node survives and the dropped one is
		// destroyed.
		pick.List = new List<RandomSelectionAction.Element> { new RandomSelectionAction.Element { Target = dropped, Chance = 0f }, new RandomSelectionAction.Element { Target = kept, Chance = 1f } };
		timer.ActionList = new List<GameAction> { wave, xp, pick };
		level.SetActive(true);

		Ben.MoveTarget = new Vector3(0f, 0f, -8f);
		Seconds(2.2f);
		Assert.True(bridge.activeSelf);
		Assert.True(flag.animation.IsPlaying("flag_wave"));
		Assert.Equal(25f, Trigger.Timer);
		Assert.True(kept != null);
		Assert.True(dropped == null);
		// No sound has played while Ben is inside the gate. Effects.audio can be null here, so the
		// check falls back to an empty list.
		Assert.Empty(Effects.audio != null ? Effects.audio.oneShots : new List<AudioClip>());

		// Walking back to the origin leaves the gate, which plays the gong and never the
		// zero-chance hush.
		Ben.MoveTarget = Vector3.zero;
		Seconds(2f);
		Assert.Contains(gong, Effects.audio.oneShots);
		Assert.DoesNotContain(hush.SoundList[0], Effects.audio.oneShots);

		// The key is held for one frame. Afterwards the fan is disabled and the key trigger has
		// disabled itself, so it fires only once.
		Input.SetKey(KeyCode.E, true);
		Frames(1);
		Input.SetKey(KeyCode.E, false);
		Assert.False(fan.enabled);
		Assert.False(key.enabled);
		Assert.True(crate != null);
		Seconds(0.6f);
		Assert.True(crate == null);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void ClosingTheModalFiresItsTriggerWhoseActionLoadsTheNextSceneOnceAfterTheFade()
	{
		StartLevel();
		// The generic modal is assembled from a content tween, a message label and a close button,
		// then hidden until Show.
		ModalGeneric modal = Add<ModalGeneric>(Modals.gameObject, "generic_modal");
		modal.gameObject.AddComponent<UIAnchor>();
		Add<TweenAlpha>(modal.gameObject, "content");
		Add<UILabel>(modal.gameObject, "content/message");
		Add<UIButton>(modal.gameObject, "content/close_btn");
		modal.gameObject.SetActive(false);
		GameObject exit = new GameObject("exit");
		exit.SetActive(false);
		UIEventTrigger closed = exit.AddComponent<UIEventTrigger>();
		// The trigger listens for the CloseModal UI event only.
		closed.EventFlags = new List<OmniverseUIEvent> { OmniverseUIEvent.CloseModal };
		LoadLevelAction load = Add<LoadLevelAction>(exit, "load");
		load.Level = Level;
		load.Arguments = new List<string> { "forest" };
		load.CleanLastScene = true;
		closed.ActionList = new List<GameAction> { load };
		exit.SetActive(true);
		List<string> scenes = new List<string>();
		// The engine's scene loader is wrapped so that every scene name is recorded while still
		// being loaded.
		Action<string> host = Engine.sceneLoader;
		Engine.sceneLoader = p_scene =>
		{
			scenes.Add(p_scene);
			host(p_scene);
		};
		Frames(2);

		Modals.Generic.Show("well done", ModalGeneric.ModalPosition.None);
		Frames(2);
		// OnCloseClick is sent as the close button would send it. One frame later the trigger has
		// fired and disabled itself, a fade has begun and touch input is off, but no scene has
		// loaded yet.
		modal.SendMessage("OnCloseClick");
		Frames(1);
		Assert.False(closed.enabled);
		Assert.True(TransitionControllerNGUI.IsFading);
		Assert.False(Ben.GetComponent<TouchReceiver>().enabled);
		Assert.Empty(scenes);
		Seconds(3f);
		// After the fade, two loads are recorded in order: load_level, then the target Level,
		// whose arguments reach TargetLevel.Args.
		Assert.Equal(new[] { "load_level", Level }, scenes);
		Assert.Equal(Level, Application.loadedLevelName);
		Assert.Equal(new[] { "forest" }, TargetLevel.Args);
		Assert.Empty(Engine.exceptions);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void TheCrystalPuzzleFailsOnAWrongCrystalOrWhenTimeRunsOutAndTheRoomEnds(bool p_wrongCrystal)
	{
		StartLevel();
		CrystalPuzzle puzzle = null;
		// A 3 s timer, short enough to run out during the test.
		RoomEntity room = BuildRoom(GameModes.Puzzle, p_mode => puzzle = BuildCrystalPuzzle(p_mode, 3f));
		Frames(2);
		EnterRoom();
		// Eight seconds cover the begin delay, the setup clip and the blink sequence, so the
		// crystals are awake.
		Seconds(8f);
		Assert.True(puzzle.PuzzleList[1].IsEnabled());
		int score = Game.Score;

		// Hitting the second crystal first breaks the order; in the other case, waiting 3.2 s lets
		// the 3 s timer run out.
		if (p_wrongCrystal) Act(puzzle.PuzzleList[1]);
		else Seconds(3.2f);
		Assert.True(puzzle.animation.IsPlaying("failure"));
		// The failure stops the room timer.
		float left = Trigger.CurrentTime;
		Seconds(0.5f);
		Assert.Equal(left, Trigger.CurrentTime);
		Assert.All(puzzle.PuzzleList, p_crystal => Assert.False(p_crystal.IsEnabled()));
		// Failure gives no score, returns Exploration and opens the doors.
		Assert.Equal(score, Game.Score);
		Assert.Equal(GameModes.Exploration, View.GameMode);
		foreach (DoorEntity door in room.Doors) Assert.False(door.BlockingCollider.enabled);
		Assert.Empty(Engine.exceptions);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void WhackAMoleSucceedsWhenEveryRaisedPillarIsHitAndFailsOnAMiss(bool p_hitAll)
	{
		StartLevel();
		WhackAMolePuzzle puzzle = null;
		RoomEntity room = BuildRoom(GameModes.Puzzle, p_mode => puzzle = BuildWhackAMole(p_mode));
		Frames(2);
		EnterRoom();
		Seconds(0.6f);
		// At 0.6 s the begin delay has passed and all the pillars are rising.
		Assert.Equal(WhackAMolePuzzle.States.RaisingAllPillars, puzzle.State);
		Assert.True(puzzle.PillarOrder[0].animation.IsPlaying("pillar_raise"));
		int score = Game.Score;

		// Up to 300 frames. In each frame the current pillar's crystal is hit while that pillar is
		// rising and the crystal is awake. With p_hitAll false only pillar 0 is hit, so pillar 1
		// is missed.
		for (int i = 0; i < 300 && puzzle.State != WhackAMolePuzzle.States.Finished; i++)
		{
			// Mathf.Min clamps the index to 2, because CurrentPillar reaches 3 after the last hit.
			CrystalPuzzleElement crystal = puzzle.PillarOrder[Mathf.Min(puzzle.CurrentPillar, 2)].Crystal;
			bool hit = p_hitAll || puzzle.CurrentPillar < 1;
			if (hit && puzzle.State == WhackAMolePuzzle.States.RaisingCurrentPillar && crystal.IsEnabled()) crystal.Activate();
			Frames(1);
		}
		Assert.Equal(WhackAMolePuzzle.States.Finished, puzzle.State);
		// CurrentPillar ends at 3 after three hits, or at 1 after the first miss.
		Assert.Equal(p_hitAll ? 3 : 1, puzzle.CurrentPillar);
		Assert.True(puzzle.animation.IsPlaying(p_hitAll ? "success" : "failure"));
		Assert.Equal(score + (p_hitAll ? 40 * App.Controller.Profile.Score.PuzzleScoreMultiplier : 0), Game.Score);
		Assert.Equal(p_hitAll ? GameModes.Puzzle : GameModes.Exploration, View.GameMode);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TheLevelSweepGlidesThroughItsRoomsAndASkipGivesTheCameraBack()
	{
		StartLevel();
		RoomEntity room = BuildRoom(GameModes.Battle, p_mode => Wave(p_mode, "wave_1", true, 1));
		// The entrance clip on the scene trigger has no clips. The sweep keeps it disabled and
		// enables it again once the camera is given back.
		SceneClip entrance = Add<SceneClip>(Trigger.gameObject, "entrance/clip");
		entrance.List = new List<SceneClip.Clip>();
		FollowPlayerBehaviour follow = Orbit.GetComponent<FollowPlayerBehaviour>();
		// The follow settings are saved so the test can check that the skip restores them.
		float distance = follow.StartDistance, damping = follow.DistanceDamping;
		Frames(2);

		// The sweep is added while the camera is inactive, so it wakes with its duration and rooms
		// already set.
		Orbit.gameObject.SetActive(false);
		CameraLevelSweep sweep = Orbit.gameObject.AddComponent<CameraLevelSweep>();
		sweep.Duration = 6f;
		sweep.RoomsToSweep = new List<CameraLevelSweep.RoomEntry> { new CameraLevelSweep.RoomEntry { room = room.transform, direction = Vector3.right } };
		Orbit.gameObject.SetActive(true);
		Frames(2);
		Assert.False(entrance.enabled);
		Assert.Equal(sweep.SweepDistance, follow.StartDistance);
		// During the sweep, the follow behaviour starts at the sweep's distance with damping 100,
		// and the orbit reaches that distance within a second.
		Assert.Equal(100f, follow.DistanceDamping);
		Seconds(1f);
		Assert.Equal(sweep.SweepDistance, Orbit.Distance, 1);

		// Skip ends the sweep early. 1.5 s later the follow settings are back and a fade is either
		// running or done.
		sweep.Skip();
		Seconds(1.5f);
		Assert.True(entrance.enabled);
		Assert.Equal(distance, follow.StartDistance);
		Assert.Equal(damping, follow.DistanceDamping);
		Assert.True(TransitionControllerNGUI.IsFading || TransitionControllerNGUI.IsFadeInFinished());
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void SurvivorTriggersFireOnTheirEnemyCounts()
	{
		StartLevel();
		CharacterActor first = SpawnEnemy(new Vector3(6f, 0f, 6f));
		CharacterActor second = SpawnEnemy(new Vector3(-6f, 0f, 6f));
		GameObject level = new GameObject("survivors");
		level.SetActive(false);
		GameObject cleared = Node(level, "cleared"), lastDown = Node(level, "last_down");
		cleared.SetActive(false);
		lastDown.SetActive(false);
		NoSurvivorTrigger none = Add<NoSurvivorTrigger>(level, "none");
		// Both triggers watch the same two enemies; the last-survivor trigger also has second as
		// its Target.
		none.EnemyList = new List<CharacterActor> { first, second };
		SetActiveAction showCleared = Add<SetActiveAction>(level, "none/show");
		showCleared.Target = cleared;
		showCleared.Active = true;
		none.ActionList = new List<GameAction> { showCleared };
		LastSurvivorTrigger last = Add<LastSurvivorTrigger>(level, "last");
		last.EnemyList = new List<CharacterActor> { first, second };
		last.Target = second;
		SetActiveAction showLast = Add<SetActiveAction>(level, "last/show");
		showLast.Target = lastDown;
		showLast.Active = true;
		last.ActionList = new List<GameAction> { showLast };
		level.SetActive(true);

		Frames(2);
		first.Health = 0f;
		Seconds(1f);
		// After the first death the no-survivor list holds one enemy, so dead enemies are removed
		// from it, and neither trigger has fired.
		Assert.Single(none.EnemyList);
		Assert.False(cleared.activeSelf);
		Assert.False(lastDown.activeSelf);
		second.Health = 0f;
		Seconds(1f);
		// The death of second fires both triggers: no survivors are left, and the last one to fall
		// was the target.
		Assert.True(cleared.activeSelf);
		Assert.True(lastDown.activeSelf);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void ARoomOfTwoModesKeepsOneAndEntersIt()
	{
		StartLevel();
		GameModeTrigger battle = null, treasure = null;
		WaveAction wave = null;
		Chest chest = null;
		RoomEntity room = BuildRoom(GameModes.Battle, p_mode =>
		{
			battle = p_mode;
			wave = Wave(p_mode, "wave_1", true, 1);
			// A second mode, Treasure, is added beside the Battle mode under the room.
			treasure = Add<GameModeTrigger>(p_mode.transform.parent.gameObject, "treasure");
			treasure.GameMode = GameModes.Treasure;
			treasure.LeaveModeActionList = new List<GameAction>();
			chest = BuildChest(treasure.gameObject);
		});
		Frames(2);
		// The ^ demands that exactly one of the two modes was destroyed on waking; either one may
		// be the one kept.
		Assert.True(battle == null ^ treasure == null);
		// chest != null covers the case where the treasure mode was destroyed along with its
		// chest.
		Assert.False(chest != null && chest.gameObject.activeSelf);
		GameModeTrigger kept = battle != null ? battle : treasure;

		EnterRoom();
		Frames(2);
		Assert.Equal(kept.GameMode, View.GameMode);
		if (kept == treasure) Assert.True(chest.gameObject.activeInHierarchy);
		else Assert.Same(wave, Trigger.CurrentWave);
		foreach (DoorEntity door in room.Doors) Assert.True(door.BlockingCollider.enabled);
		Assert.Empty(Engine.exceptions);
	}

	[Theory]
	[InlineData(GameModes.Battle)]
	[InlineData(GameModes.Boss)]
	public void AFightingModeWithNoWavesStillReadiesItsRoom(GameModes p_mode)
	{
		StartLevel();
		// An empty fill leaves the mode without any waves.
		RoomEntity room = BuildRoom(p_mode, p_trigger => { });
		Frames(2);
		EnterRoom();
		Frames(2);
		// The mode still starts and the doors still lock.
		Assert.Equal(p_mode, View.GameMode);
		foreach (DoorEntity door in room.Doors) Assert.True(door.BlockingCollider.enabled);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void AnEnemyFallenFarBelowTheHeroDiesAndTheWaveEnds()
	{
		StartLevel();
		WaveAction wave = null;
		BuildRoom(GameModes.Battle, p_mode => wave = Wave(p_mode, "wave_1", true, 1));
		Frames(2);
		EnterRoom();
		Seconds(1.2f);
		CharacterActor enemy = wave.Enemies[0];
		// Moved six units straight down, the enemy is far below the hero. Within 1.5 s it dies
		// and, as the wave's only enemy, ends the room.
		enemy.SetPosition(enemy.transform.position + Vector3.down * 6f);
		Seconds(1.5f);
		Assert.True(enemy == null);
		Assert.Equal(GameModes.Exploration, View.GameMode);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void DraggingAtAnEnemyInBattleZoomsTheCameraInAndLettingGoGivesItBack()
	{
		StartLevel();
		WaveAction wave = null;
		BuildRoom(GameModes.Battle, p_mode => wave = Wave(p_mode, "wave_1", true, 1));
		// The drag gizmo is given three target markers, with the enemy marker hidden at first.
		TouchDragGizmo gizmo = Effects.TouchDragGizmo;
		gizmo.BenTarget = Add<MeshRenderer>(gizmo.gameObject, "ben_target");
		gizmo.RookTarget = Add<MeshRenderer>(gizmo.gameObject, "rook_target");
		gizmo.EnemyTarget = Add<MeshRenderer>(gizmo.gameObject, "enemy_target");
		gizmo.EnemyTarget.enabled = false;
		Orbit.gameObject.SetActive(false);
		TouchDragCamera drag = Orbit.gameObject.AddComponent<TouchDragCamera>();
		// A linear curve from 0 to 1 for the drag camera's distance.
		drag.DistanceCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
		Orbit.gameObject.SetActive(true);
		Frames(2);
		EnterRoom();
		Seconds(1.5f);
		Assert.True(Orbit.GetComponent<FramePlayersBehaviour>().enabled);
		// While the players are framed, the orbit sits at its 17-unit default.
		Assert.Equal(17f, Orbit.Distance, 1);

		CharacterActor enemy = wave.Enemies[0];
		// Snapping the gizmo onto the enemy for 30 frames zooms the camera to ZoomDistance and
		// turns off player framing. The camera must stay inside the room's bounds.
		for (int i = 0; i < 30; i++)
		{
			gizmo.SnapPosition = enemy.transform.position;
			Frames(1);
		}
		Assert.Equal(drag.ZoomDistance, Orbit.Distance, 1);
		Assert.False(Orbit.GetComponent<FramePlayersBehaviour>().enabled);
		Bounds room = Trigger.CurrentRoom.collider.bounds;
		Assert.True(room.Contains(Orbit.transform.position));

		// Two seconds without snapping return the camera to player framing at 17.
		Seconds(2f);
		Assert.True(Orbit.GetComponent<FramePlayersBehaviour>().enabled);
		Assert.Equal(17f, Orbit.Distance, 1);
		Assert.Empty(Engine.exceptions);
	}

	#region Room
	/// <summary>
	/// An action that counts its runs.
	/// </summary>
	class Counted : GameAction
	{
		/// <summary>
		/// The number of OnAction calls so far, starting at zero.
		/// </summary>
		public int runs;
		public override void OnAction() { runs++; }
	}

	/// <summary>
	/// A room at RoomAt, ten units square, with a door on each side, under the level's scene
	/// trigger; p_fill puts each mode's content under its GameModeTrigger. It is built inactive and
	/// woken, as a scene load does; its doors play their clips on their first child's Animation.
	/// </summary>
	RoomEntity BuildRoom(GameModes p_mode, Action<GameModeTrigger> p_fill, DoorEntity.States p_doors = DoorEntity.States.Open)
	{
		// The level root stays inactive until p_fill has run, so the room, its doors, its mode and
		// the filled-in content all wake once fully configured.
		GameObject level = new GameObject("rooms");
		level.SetActive(false);
		// The SceneTrigger's list starts empty; anything in it after waking was added by the room.
		level.AddComponent<SceneTrigger>().ActionList = new List<GameAction>();
		GameObject go = Node(level, "room");
		go.transform.position = RoomAt;
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(10f, 5f, 10f);
		box.isTrigger = true;
		RoomEntity room = go.AddComponent<RoomEntity>();
		// Doors at local z = -5 and z = 5 stand on the south and north walls of the 10-unit box;
		// Doors[0] is the south door.
		room.Doors = new List<DoorEntity> { Door(go, "door_south", -5f), Door(go, "door_north", 5f) };
		foreach (DoorEntity door in room.Doors) door.StartingState = p_doors;

		// The mode node is named after the mode in lower case, so GameModes.Battle gives battle.
		GameModeTrigger mode = Add<GameModeTrigger>(go, p_mode.ToString().ToLower());
		mode.GameMode = p_mode;
		mode.EnterModeActionList = new List<GameAction>();
		mode.LeaveModeActionList = new List<GameAction>();
		p_fill(mode);
		level.SetActive(true);
		return room;
	}

	static DoorEntity Door(GameObject p_room, string p_name, float p_z)
	{
		DoorEntity door = Add<DoorEntity>(p_room, p_name);
		door.transform.localPosition = new Vector3(0f, 0f, p_z);
		// The clips play on the Animation of the model child; the door object itself gets none.
		Add<Animation>(door.gameObject, "model");
		door.OpenAnimation = Clip("door_open", 0.5f);
		door.CloseAnimation = Clip("door_close", 0.5f);
		door.LockAnimation = Clip("door_lock", 0.5f);
		door.UnlockAnimation = Clip("door_unlock", 0.5f);
		// The door switches this 3 by 5 by 1 solid collider in its doorway on and off.
		BoxCollider block = Add<BoxCollider>(door.gameObject, "block");
		block.size = new Vector3(3f, 5f, 1f);
		door.BlockingCollider = block;
		return door;
	}

	/// <summary>
	/// A wave of p_count spawn points (eggs hatching in a second); p_first makes it the one the
	/// mode starts.
	/// </summary>
	WaveAction Wave(GameModeTrigger p_mode, string p_name, bool p_first, int p_count)
	{
		WaveAction wave = Add<WaveAction>(p_mode.gameObject, p_name);
		wave.StartActionList = new List<GameAction>();
		wave.CompleteActionList = new List<GameAction>();
		wave.Enemies = new List<CharacterActor>();
		for (int i = 0; i < p_count; i++)
		{
			SpawnAction spawn = Add<SpawnAction>(wave.gameObject, "spawn_" + i);
			spawn.Type = EnemyType;
			// Spawn i stands at x = 2i - 2, three units north of the centre, so two spawns stand
			// at x = -2 and x = 0.
			spawn.transform.position = RoomAt + new Vector3(i * 2f - 2f, 0f, 3f);
		}
		if (p_first) p_mode.EnterModeActionList.Add(wave);
		// The spawn egg on Effects is shared and built only by the first Wave call. Its
		// SpawnEffect delay of 1 s is the hatch time that the tests wait past.
		if (Effects.SpawnEgg == null)
		{
			GameObject egg = Engine.CreatePrefab("spawn_egg");
			egg.AddComponent<SpawnEffect>().Delay = 1f;
			Effects.SpawnEgg = egg.AddComponent<GameEntity>();
		}
		return wave;
	}

	/// <summary>
	/// A chest on the action layer with its touch collider: its model (Dummy_Chest), the light model it
	/// shows until opened, its open clip that delivers at its end, and beside it the loot of three
	/// credits.
	/// </summary>
	Chest BuildChest(GameObject p_parent)
	{
		Chest chest = Add<Chest>(p_parent, "reward_chest");
		GameObject go = chest.gameObject;
		// The chest goes on the action layer, the same layer as the crystals the hero acts on.
		go.layer = Ben10Layer.ActionLayer;
		// It stands two units north of the room centre, one unit short of the spawn points.
		go.transform.position = RoomAt + new Vector3(0f, 0f, 2f);
		go.AddComponent<Animation>();
		go.AddComponent<BoxCollider>().size = Vector3.one;
		chest.OpenAnimation = Clip("chest_open", 0.5f);
		// The Deliver event at 0.5 s, the end of the clip, is the call that delivers the chest.
		chest.OpenAnimation.AddEvent(new AnimationEvent { functionName = "Deliver", time = 0.5f });
		chest.CompleteActionList = new List<GameAction>();
		Node(go, "Dummy_Chest");
		Node(go, "chest");
		GameObject touch = Node(go, "touch");
		// The touch child is on TouchLayer with a TouchCollider, which is what a tap on the chest
		// hits.
		touch.layer = TouchLayer;
		touch.AddComponent<BoxCollider>().size = Vector3.one;
		touch.AddComponent<TouchCollider>();
		GameObject light = Engine.CreatePrefab("light_chest");
		light.AddComponent<MeshRenderer>().sharedMaterial = new Material();
		chest.LightChestPrefab = light.transform;

		// The loot sits beside the chest under the same parent. With chance 1 and a count of 3, it
		// drops the three GameItems that the chest tests count.
		GameLoot loot = Add<GameLoot>(p_parent, "loot");
		LootData drop = ScriptableObject.CreateInstance<LootData>();
		drop.Chance = 1f;
		drop.DropList = new List<LootData.Drop> { new LootData.Drop { Asset = Item(GameItem.ItemType.CorruptedData).gameObject, Count = 3 } };
		loot.LootList = new List<LootData> { drop };
		return chest;
	}

	/// <summary>
	/// A pick-up prefab: a body that falls, on the touch item layer, with its touch collider.
	/// </summary>
	static T Item<T>(GameItem.ItemType p_type) where T : GameItem
	{
		// Each call makes a new prefab, named after the item type.
		GameObject go = Engine.CreatePrefab(p_type.ToString());
		go.layer = Ben10Layer.TouchItemLayer;
		go.AddComponent<Rigidbody>().useGravity = false;
		// The 0.2 sphere is the item's body; the 0.5 sphere on its touch child is the larger area
		// a tap hits.
		go.AddComponent<SphereCollider>().radius = 0.2f;
		go.AddComponent<TouchReceiver>();
		T item = go.AddComponent<T>();
		item.Type = p_type;
		GameObject touch = Node(go, "touch");
		touch.layer = TouchLayer;
		touch.AddComponent<SphereCollider>().radius = 0.5f;
		touch.AddComponent<TouchCollider>();
		return item;
	}

	static GameItem Item(GameItem.ItemType p_type)
	{
		return Item<GameItem>(p_type);
	}

	/// <summary>
	/// A crystal puzzle of three crystals in a row, begun half a second after it shows by a timed
	/// trigger; its setup clip ends on OnSetupComplete. The mode gives it p_timer seconds.
	/// </summary>
	CrystalPuzzle BuildCrystalPuzzle(GameModeTrigger p_mode, float p_timer)
	{
		// The room timer is set on the mode, not on the puzzle.
		p_mode.Timer = p_timer;
		CrystalPuzzle puzzle = Add<CrystalPuzzle>(p_mode.gameObject, "crystals/puzzle");
		puzzle.Xp = 40;
		puzzle.BeginActionList = new List<GameAction>();
		puzzle.SuccessActionList = new List<GameAction>();
		Animation clips = puzzle.gameObject.AddComponent<Animation>();
		AnimationClip setup = Clip("setup", 1f);
		// OnSetupComplete fires at the 1 s end of the setup clip, and the blinking follows it.
		setup.AddEvent(new AnimationEvent { functionName = "OnSetupComplete", time = 1f });
		clips.AddClip(setup, "setup");
		clips.AddClip(Clip("success", 1f), "success");
		clips.AddClip(Clip("failure", 1f), "failure");
		puzzle.PuzzleList = new List<CrystalPuzzleElement>();
		for (int i = 0; i < 3; i++)
		{
			CrystalPuzzleElement crystal = Add<CrystalPuzzleElement>(puzzle.gameObject, "crystal_" + i);
			crystal.gameObject.layer = Ben10Layer.ActionLayer;
			// The crystals stand at x = -2, 0 and 2 in list order, which is the order the success
			// test hits them in.
			crystal.transform.position = RoomAt + new Vector3(i * 2f - 2f, 0f, 3f);
			crystal.BlinkAnimation = Clip("crystal_blink", 0.5f);
			crystal.Sound = new AudioClip { name = "crystal_note" };
			crystal.gameObject.AddComponent<Animation>().AddClip(crystal.BlinkAnimation, "crystal_blink");
			crystal.Cap = Node(crystal.gameObject, "cap");
			crystal.Cap.AddComponent<Animation>().AddClip(crystal.BlinkAnimation, "crystal_blink");
			BoxCollider touch = Add<BoxCollider>(crystal.gameObject, "touch");
			touch.size = Vector3.one;
			touch.gameObject.layer = TouchLayer;
			touch.gameObject.AddComponent<TouchCollider>();
			puzzle.PuzzleList.Add(crystal);
		}
		// The begin trigger waits 0.5 s, then calls Begin on the CrystalPuzzle script of the
		// puzzle's object, by name.
		TimeTrigger begin = Add<TimeTrigger>(puzzle.gameObject, "begin");
		begin.Duration = 0.5f;
		ScriptAction call = begin.gameObject.AddComponent<ScriptAction>();
		call.ActionList = new List<ScriptActionMethod> { Method(puzzle.gameObject, "CrystalPuzzle", "Begin") };
		begin.ActionList = new List<GameAction> { call };
		return puzzle;
	}

	/// <summary>
	/// A whack-a-mole puzzle of three pillars, each with its crystal, begun half a second after it
	/// shows by a timed trigger.
	/// </summary>
	WhackAMolePuzzle BuildWhackAMole(GameModeTrigger p_mode)
	{
		WhackAMolePuzzle puzzle = Add<WhackAMolePuzzle>(p_mode.gameObject, "pillars/puzzle");
		puzzle.Xp = 40;
		puzzle.PillarSpeed = 1f;
		puzzle.RaiseAnimation = Clip("pillar_raise", 0.5f);
		puzzle.LowerAnimation = Clip("pillar_lower", 0.5f);
		puzzle.BeginActionList = new List<GameAction>();
		puzzle.SuccessActionList = new List<GameAction>();
		Animation clips = puzzle.gameObject.AddComponent<Animation>();
		foreach (string name in new[] { "setup", "success", "failure" }) clips.AddClip(Clip(name, 1f), name);
		puzzle.PillarOrder = new List<PuzzlePillar>();
		for (int i = 0; i < 3; i++)
		{
			PuzzlePillar pillar = Add<PuzzlePillar>(puzzle.gameObject, "pillar_" + i);
			pillar.transform.position = RoomAt + new Vector3(i * 2f - 2f, 0f, 3f);
			Animation moves = pillar.gameObject.AddComponent<Animation>();
			moves.AddClip(puzzle.RaiseAnimation, "pillar_raise");
			moves.AddClip(puzzle.LowerAnimation, "pillar_lower");
			CrystalPuzzleElement crystal = Add<CrystalPuzzleElement>(pillar.gameObject, "crystal");
			crystal.BlinkAnimation = Clip("crystal_blink", 0.3f);
			crystal.gameObject.AddComponent<Animation>().AddClip(crystal.BlinkAnimation, "crystal_blink");
			crystal.Cap = Node(crystal.gameObject, "cap");
			crystal.Cap.AddComponent<Animation>().AddClip(crystal.BlinkAnimation, "crystal_blink");
			// These touch boxes get no TouchCollider; the whack-a-mole test calls Activate on the
			// crystals directly.
			Add<BoxCollider>(crystal.gameObject, "touch").size = Vector3.one;
			puzzle.PillarOrder.Add(pillar);
		}
		TimeTrigger begin = Add<TimeTrigger>(puzzle.gameObject, "begin");
		begin.Duration = 0.5f;
		ScriptAction call = begin.gameObject.AddComponent<ScriptAction>();
		call.ActionList = new List<ScriptActionMethod> { Method(puzzle.gameObject, "WhackAMolePuzzle", "Begin") };
		begin.ActionList = new List<GameAction> { call };
		return puzzle;
	}

	static ScriptActionMethod Method(GameObject p_target, string p_script, string p_method)
	{
		// ParameterOrder starts empty; callers that pass arguments add the parameter names to it
		// and fill the typed lists.
		return new ScriptActionMethod { Target = p_target, Script = p_script, Method = p_method, ParameterOrder = new List<string>() };
	}

	/// <summary>
	/// The hero in focus is given p_entity as target, as a tap on it does, and frames run until he
	/// has walked to it and done his action.
	/// </summary>
	void Act(ActionEntity p_entity)
	{
		PlayerActor hero = Player.Focus;
		hero.Target = p_entity.transform;
		// Up to 150 frames run until the hero's target clears, which happens once he has acted.
		// The assert fails if he never got there.
		for (int i = 0; i < 150 && hero.Target != null; i++) Frames(1);
		Assert.Null(hero.Target);
	}

	/// <summary>
	/// Ben walks into the room, Rook following him; frames run until the room's mode is on.
	/// </summary>
	void EnterRoom()
	{
		Ben.MoveTarget = RoomAt;
		// Up to 300 frames run; the loop stops as soon as the mode is anything but Exploration,
		// and it does not assert that this happened.
		for (int i = 0; i < 300 && View.GameMode == GameModes.Exploration; i++) Frames(1);
	}
	#endregion
}
