using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The battle's rules: Rook's proto tools, buffs, projectiles and grenades, the enemies'
/// behaviours, and the zones and traps.
/// </summary>
public class BattleRulesTests : LevelTest
{
	/// <summary>
	/// A zone of the level: a 2-unit trigger box at p_position with the zone's serialized values.
	/// </summary>
	static T Zone<T>(ZoneType p_type, Vector3 p_position, Action<T> p_serialized) where T : GameZone
	{
		GameObject go = new GameObject(p_type.ToString());
		go.SetActive(false);
		go.transform.position = p_position;
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = new Vector3(2f, 2f, 2f);
		T zone = go.AddComponent<T>();
		zone.Type = p_type;
		p_serialized(zone);
		go.SetActive(true);
		return zone;
	}

	/// <summary>
	/// Puts Ben at p_position (Rook no longer following him) and runs a few frames.
	/// </summary>
	void Put(Vector3 p_position)
	{
		Rook.GetComponent<FollowCharacterBehaviour>().enabled = false;
		Ben.SetPosition(p_position);
		Frames(3);
	}

	[Fact]
	public void SpikesMinesShieldsAndAcidHurtTheHeroInThem()
	{
		StartLevel();
		// Ben takes 95% of a hit (Defense 5).
		Spike spike = Zone<Spike>(ZoneType.Spike, new Vector3(0f, 1f, 10f), z => { z.Damage = 10f; z.Rate = 1f; });
		Mine mine = Zone<Mine>(ZoneType.Mine, new Vector3(10f, 1f, 0f), z => { z.Damage = 20f; z.Radius = 3f; z.Delay = 1f; z.Impulse = 5f; });
		Shield shield = Zone<Shield>(ZoneType.Shield, new Vector3(-10f, 1f, 0f), z => { z.Damage = 15f; z.Impulse = 10f; });
		AttackData spit = NewAttack(AttackType.Range, "spit", 8f, 1f, 5f, 0f);
		EnemyData.AttackList.Add(spit);
		CharacterActor owner = SpawnEnemy(new Vector3(0f, 0f, -30f));
		Acid acid = Zone<Acid>(ZoneType.Acid, new Vector3(0f, 1f, -10f), z => z.Owner = owner);
		acid.enabled = false;
		float health = Ben.Health;

		// Spikes: a hit on entering, one more each second while he stays, none once he is out.
		Put(new Vector3(0f, 0f, 10f));
		Assert.Equal(health - 9.5f, Ben.Health, 3);
		Seconds(1.1f);
		Assert.Equal(health - 19f, Ben.Health, 3);
		Put(new Vector3(0f, 0f, 20f));
		Seconds(1.1f);
		Assert.Equal(health - 19f, Ben.Health, 3);

		// A mine goes off a second after he steps on it: a hit, a throw, and it is gone.
		health = Ben.Health;
		Put(new Vector3(10f, 0f, 0f));
		Assert.Equal(health, Ben.Health);
		Seconds(1f);
		Assert.Equal(health - 19f, Ben.Health, 3);
		Assert.False(mine.gameObject.activeSelf);

		// A shield hurts and throws him off.
		health = Ben.Health;
		Put(new Vector3(-10f, 0f, 0f));
		Assert.Equal(health - 14.25f, Ben.Health, 3);
		Assert.True(Vector3.Distance(new Vector3(-10f, 0f, 0f), Ben.transform.position) > 0.2f);
		Seconds(3f);

		// Hidden acid does nothing; shown, it takes its owner's spit damage (5 x 1 + 5) a second.
		health = Ben.Health;
		Put(new Vector3(0f, 0f, -10f));
		Seconds(1f);
		Assert.Equal(health, Ben.Health);
		acid.Show(1f);
		Seconds(1f);
		float burnt = health - Ben.Health;
		Assert.InRange(burnt, 9.5f * 0.9f, 9.5f * 1.1f);
		Seconds(1f);
		Assert.Equal(health - burnt, Ben.Health, 3);
		Assert.Empty(Engine.exceptions);
	}

	/// <summary>
	/// A buff asset: one step of p_duration seconds, sure to apply, with its effect prefab.
	/// </summary>
	static T Buff<T>(float p_duration, Action<T> p_values = null) where T : GameBuff
	{
		T buff = ScriptableObject.CreateInstance<T>();
		buff.name = typeof(T).Name;
		buff.Duration = p_duration;
		buff.Repeat = 1;
		buff.Chance = 1f;
		Set(buff, "Effect", Engine.CreatePrefab(typeof(T).Name + "_effect"));
		if (p_values != null) p_values(buff);
		return buff;
	}

	[Fact]
	public void BuffsChangeWhatTheySayForTheirDurationAndThenEnd()
	{
		StartLevel();
		// In a battle room the speeds are those of the data.
		View.GameMode = GameModes.Battle;
		Rook.Health = 50f;
		Rook.AddBuff(Buff<AttackBuff>(1f, b => b.AttackMultiplier = 2f));
		Rook.AddBuff(Buff<DefenseBuff>(1f, b => b.DefenseMultiplier = 2f));
		Rook.AddBuff(Buff<SpeedBuff>(1f, b => b.SpeedMultiplier = 0.5f));
		Rook.AddBuff(Buff<HealBuff>(1f, b => b.HealthPerTime = 20f));
		Rook.AddBuff(Buff<LootBuff>(1f));
		Rook.AddBuff(Buff<XpBuff>(1f, b => b.XpMultiplier = 3));
		// A second buff of a kind already on him is refused.
		Rook.AddBuff(Buff<AttackBuff>(1f, b => b.AttackMultiplier = 5f));

		Seconds(0.5f);
		Assert.Equal(6, Rook.BuffList.Count);
		Assert.Equal(2f, Rook.Strength);
		Assert.Equal(2f * RookData.Defense, Rook.Defense);
		Assert.Equal(0.5f * RookData.Speed, Rook.Speed);
		Assert.True(Game.BetterLoot);
		Assert.Equal(3, Game.XpMultiplier);
		Assert.InRange(Rook.Health, 58f, 62f);
		Assert.NotNull(Rook.transform.FindChild("AttackBuff_effect"));

		Seconds(0.6f);
		Assert.Empty(Rook.BuffList);
		Assert.Equal(1f, Rook.Strength);
		Assert.Equal(RookData.Defense, Rook.Defense);
		Assert.Equal(RookData.Speed, Rook.Speed);
		Assert.False(Game.BetterLoot);
		Assert.Equal(1, Game.XpMultiplier);
		Assert.InRange(Rook.Health, 69f, 71f);
		Assert.Null(Rook.transform.FindChild("AttackBuff_effect"));

		// A whip with a net: Rook's hit pins the enemy, whose speed comes back a second after it.
		// A fire burns it and tints its mesh while it lasts.
		CharacterActor enemy = SpawnEnemy(new Vector3(0f, 0f, 6f));
		SkinnedMeshRenderer mesh = Add<SkinnedMeshRenderer>(enemy.gameObject, "mesh");
		Material skin = new Material { name = "skin" };
		mesh.sharedMaterials = new[] { skin };
		enemy.GetComponent<Agent>().Lock();
		RookAttack.BuffList.Add(Buff<NetBuff>(1f, b => b.SpeedMultiplier = 0f));
		Player.SwitchFocus();
		Tap(ScreenOf(enemy.transform.position + Vector3.up));
		for (int i = 0; i < 90 && !enemy.ContainsBuff<NetBuff>(); i++) Frames(1);
		Assert.Equal(0f, enemy.Speed);
		Tap(ScreenOf(new Vector3(-6f, 0f, 0f)));
		enemy.AddBuff(Buff<FireBuff>(1f, b => { b.DamagePerTime = 10f; b.Tint = new Material { name = "fire" }; }));
		float health = enemy.Health;
		Assert.Equal(new[] { "skin", "fire" }, Array.ConvertAll(mesh.sharedMaterials, m => m.name));
		Seconds(1.2f);
		// Ten a second, less the enemy's 20% defense.
		Assert.InRange(health - enemy.Health, 7.5f, 8.5f);
		Assert.Equal(new[] { "skin" }, Array.ConvertAll(mesh.sharedMaterials, m => m.name));
		Assert.Equal(0f, enemy.Speed);
		Seconds(1f);
		Assert.Equal(EnemyData.Speed, enemy.Speed);
		Assert.Empty(Engine.exceptions);
	}
}
