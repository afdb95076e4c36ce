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
}
