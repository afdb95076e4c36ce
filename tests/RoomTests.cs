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
	static readonly Vector3 RoomAt = new Vector3(0f, 0f, 20f);

	[Fact]
	public void BothHeroesInARoomLockItsDoorsRunItsWaveAndItsEndOpensThemForExploring()
	{
		StartLevel();
		RoomEntity room = BuildRoom(GameModes.Battle, p_mode => Wave(p_mode, "wave_1", true, 1));
		WaveAction wave = room.GetComponentInChildren<WaveAction>();
		Frames(2);
		Assert.Empty(Engine.exceptions);
		Assert.Contains(room.GetComponent<RandomSelectionAction>(), room.transform.parent.GetComponent<SceneTrigger>().ActionList);
		Assert.False(room.Doors[0].BlockingCollider.enabled);

		EnterRoom();
		Assert.Same(room, Trigger.CurrentRoom);
		Assert.Equal(GameModes.Battle, View.GameMode);
		foreach (DoorEntity door in room.Doors) Assert.True(door.BlockingCollider.enabled);
		Seconds(1.5f);
		CharacterActor enemy = wave.Enemies[0];
		Assert.Equal(EnemyType, enemy.Type);
		Assert.Contains(UI.EnemyBars, p_bar => p_bar.Target == enemy);

		enemy.Health = 0f;
		Seconds(1f);
		Assert.True(enemy == null);
		Assert.Equal(GameModes.Exploration, View.GameMode);
		foreach (DoorEntity door in room.Doors) Assert.False(door.BlockingCollider.enabled);
		Assert.Empty(Engine.exceptions);
	}

	#region Room
	/// <summary>
	/// A room at RoomAt, ten units square, with a door on each side, under the level's scene
	/// trigger; p_fill puts each mode's content under its GameModeTrigger. It is built inactive and
	/// woken, as a scene load does; its doors play their clips on their first child's Animation.
	/// </summary>
	RoomEntity BuildRoom(GameModes p_mode, Action<GameModeTrigger> p_fill)
	{
		GameObject level = new GameObject("rooms");
		level.SetActive(false);
		level.AddComponent<SceneTrigger>().ActionList = new List<GameAction>();
		GameObject go = Node(level, "room");
		go.transform.position = RoomAt;
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(10f, 5f, 10f);
		box.isTrigger = true;
		RoomEntity room = go.AddComponent<RoomEntity>();
		room.Doors = new List<DoorEntity> { Door(go, "door_south", -5f), Door(go, "door_north", 5f) };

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
		Add<Animation>(door.gameObject, "model");
		door.OpenAnimation = Clip("door_open", 0.5f);
		door.CloseAnimation = Clip("door_close", 0.5f);
		door.LockAnimation = Clip("door_lock", 0.5f);
		door.UnlockAnimation = Clip("door_unlock", 0.5f);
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
			spawn.transform.position = RoomAt + new Vector3(i * 2f - 2f, 0f, 3f);
		}
		if (p_first) p_mode.EnterModeActionList.Add(wave);
		if (Effects.SpawnEgg == null)
		{
			GameObject egg = Engine.CreatePrefab("spawn_egg");
			egg.AddComponent<SpawnEffect>().Delay = 1f;
			Effects.SpawnEgg = egg.AddComponent<GameEntity>();
		}
		return wave;
	}

	/// <summary>
	/// Ben walks into the room, Rook following him; frames run until the room's mode is on.
	/// </summary>
	void EnterRoom()
	{
		Ben.MoveTarget = RoomAt;
		for (int i = 0; i < 300 && View.GameMode == GameModes.Exploration; i++) Frames(1);
	}
	#endregion
}
