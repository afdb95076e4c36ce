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
	WeaponData m_bow;
	AttackData m_bowShot;

	/// <summary>
	/// Rook's second proto tool, the bow (20 more mana; its shot an arrow, and a volley for the
	/// card slot), and the cards of both
	/// tools.
	/// </summary>
	protected override void BuildMore()
	{
		m_bowShot = NewAttack(AttackType.Default, "rook_bow_shot", 8f, 1f, 3f, 0f);
		m_bowShot.Projectile = Projectile<ProjectileEntity>("arrow");
		m_bow = ScriptableObject.CreateInstance<WeaponData>();
		m_bow.Type = ProtoToolType.Bow;
		m_bow.WeaponName = "bow";
		m_bow.ManaBonus = 20f;
		m_bow.AttackList = new List<AttackData> { m_bowShot, NewAttack(AttackType.SpecialA1, "rook_bow_volley", 8f, 3f, 5f, 20f) };
		RookPrefab.WeaponsList.Add(m_bow);
		jaldatec.system.InvokeData shot = new jaldatec.system.InvokeData { Target = RookPrefab.gameObject, Script = "RookActor", Method = "AttackWeak" };
		RookPrefab.GetComponent<jaldatec.component.AnimationScriptEvent>().Events.Add(new jaldatec.component.AnimationScriptEventHandler { Clip = m_bowShot.AttackAnimation.name, Cue = 0.25f, Event = shot });
		Node(RookPrefab.gameObject, "bow").SetActive(false);
		Node(RookPrefab.gameObject, "hand_left").transform.localPosition = new Vector3(-1f, 1.5f, 0f);
		foreach (ProtoToolType type in new[] { ProtoToolType.Whip, ProtoToolType.Bow })
		{
			ProtoToolCard card = ScriptableObject.CreateInstance<ProtoToolCard>();
			card.Type = type;
			card.Sprite = type.ToString().ToLower();
			Cards.PrototoolCardList.Add(card);
		}
	}

	/// <summary>
	/// A projectile prefab: a small trigger sphere that flies at 20 units a second.
	/// </summary>
	static T Projectile<T>(string p_name) where T : ProjectileEntity
	{
		GameObject go = Engine.CreatePrefab(p_name);
		SphereCollider sphere = go.AddComponent<SphereCollider>();
		sphere.isTrigger = true;
		sphere.radius = 0.3f;
		T projectile = go.AddComponent<T>();
		projectile.Speed = 20f;
		return projectile;
	}

	[Fact]
	public void RooksProtoToolSwapsWithTheMedalsOwnedToolInBattleAndOutOfManaHeRecovers()
	{
		StartLevel(p => p.CurrentRookSpecialTrinket = RookSpecialTrinketID.BowMedal);
		UISprite icon = Hud.transform.FindChild("bottom_anchor/content/rook/prototool/icon").GetComponent<UISprite>();
		UISprite gear = Hud.transform.FindChild("bottom_anchor/content/rook/prototool/gear/icon").GetComponent<UISprite>();
		View.GameMode = GameModes.Battle;
		Seconds(1f);
		Assert.True(Rook.transform.FindChild("whip").gameObject.activeSelf);

		// The medal's bow is not owned yet: the button does nothing.
		Hud.SendMessage("PrototoolClick");
		Assert.Equal(ProtoToolType.Whip, Rook.CurrentWeaponType);

		// Owned, it takes the whip's place, with its shot and mana bonus; the HUD shows both.
		Profile.ProtoTools.Add(ProtoToolType.Bow);
		Hud.SendMessage("PrototoolClick");
		Assert.Equal(ProtoToolType.Bow, Rook.CurrentWeaponType);
		Assert.Equal("bow_icon", icon.spriteName);
		Assert.Equal("whip_icon", gear.spriteName);
		Assert.Equal(RookData.Mana + 20f, Rook.MaxMana);
		Seconds(1.5f);
		Assert.True(Rook.transform.FindChild("bow").gameObject.activeSelf);
		Assert.False(Rook.transform.FindChild("whip").gameObject.activeSelf);
		Player.SwitchFocus();
		CharacterActor enemy = SpawnEnemy(new Vector3(0f, 0f, 12f));
		enemy.GetComponent<Agent>().Lock();
		Tap(ScreenOf(enemy.transform.position + Vector3.up));
		Assert.Same(m_bowShot, Rook.CurrentAttackData);

		// Pressed again, the profile's whip comes back.
		Hud.SendMessage("PrototoolClick");
		Assert.Equal(ProtoToolType.Whip, Rook.CurrentWeaponType);
		Assert.Equal("whip_icon", icon.spriteName);

		// Out of mana he recovers, his armour off, until his mana is full again.
		Assert.True(Rook.ProtoArmored);
		Rook.SpendMana(Rook.Mana);
		Frames(1);
		Assert.True(Rook.Recovering);
		Assert.False(Rook.ProtoArmored);
		Player.RestoreMana(Rook.MaxMana / 2f);
		Frames(1);
		Assert.True(Rook.Recovering);
		Player.RestoreMana(Rook.MaxMana);
		Frames(1);
		Assert.False(Rook.Recovering);
		Assert.True(Rook.ProtoArmored);
		Assert.Empty(Engine.exceptions);
	}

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
		SkinnedMeshRenderer mesh = enemy.GetComponentInChildren<SkinnedMeshRenderer>();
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

	/// <summary>
	/// A battle with Rook in focus, his bow drawn, facing an enemy held in place 14 units ahead.
	/// </summary>
	CharacterActor BowBattle()
	{
		StartLevel(p => { p.ProtoTools.Add(ProtoToolType.Bow); p.CurrentProtoTool = ProtoToolType.Bow; });
		View.GameMode = GameModes.Battle;
		Player.SwitchFocus();
		CharacterActor enemy = SpawnEnemy(new Vector3(0f, 0f, 14f));
		enemy.GetComponent<Agent>().Lock();
		return enemy;
	}

	/// <summary>
	/// Rook, in focus, shoots the enemy once with his bow's shot; returns the projectile fired.
	/// </summary>
	ProjectileEntity Shoot(CharacterActor p_enemy)
	{
		int before = Projectiles.GetComponentsInChildren<ProjectileEntity>().Length;
		Tap(ScreenOf(p_enemy.transform.position + Vector3.up));
		ProjectileEntity[] fired = Projectiles.GetComponentsInChildren<ProjectileEntity>();
		for (int i = 0; i < 90 && fired.Length == before; i++)
		{
			Frames(1);
			fired = Projectiles.GetComponentsInChildren<ProjectileEntity>();
		}
		// Then he walks off, so that he shoots no more.
		Tap(ScreenOf(Rook.transform.position + new Vector3(-3f, 0f, 0f)));
		return fired[fired.Length - 1];
	}

	[Fact]
	public void ShotsFlyAndHurtWhatTheyReachAndFansGlovesAndGrenadesDoTheirPart()
	{
		CharacterActor enemy = BowBattle();
		float full = enemy.Health;
		// Rook's shot: (strength 8 x 1 + 3) less the enemy's 20% defense.
		const float hit = 8.8f;

		// An arrow flies at the enemy, hurts it once and is given back to the pool.
		ProjectileEntity arrow = Shoot(enemy);
		Assert.Same(Rook, arrow.Emitter);
		Assert.Same(m_bowShot, arrow.Attack);
		Assert.True(arrow.Direction.z > 0.9f);
		Assert.Equal(full, enemy.Health);
		Seconds(1f);
		Assert.Equal(full - hit, enemy.Health, 3);
		Assert.False(arrow.gameObject.activeSelf);
		// Shot again from the pool near the end of its first ten seconds, it is not freed in flight.
		Seconds(8.3f);
		Assert.Same(arrow, Shoot(enemy));
		Seconds(1f);
		Assert.Equal(full - 2f * hit, enemy.Health, 3);
		enemy.Health = full - hit;

		// A fan: three arrows, 30 degrees apart.
		ProjectileEntity fan = Projectile<ProjectileEntity>("fan");
		MultiProjectile multi = fan.gameObject.AddComponent<MultiProjectile>();
		multi.NumberOfProjectiles = 3;
		multi.AngleBetweenProjectiles = 30f;
		m_bowShot.Projectile = fan;
		Shoot(enemy);
		Frames(1);
		List<ProjectileEntity> fans = new List<ProjectileEntity>(Projectiles.GetComponentsInChildren<ProjectileEntity>());
		fans.RemoveAll(p => p.GetComponent<MultiProjectile>() == null);
		Assert.Equal(3, fans.Count);
		Assert.Equal(30f, Vector3.Angle(fans[0].Direction, fans[1].Direction), 1);
		Assert.Equal(30f, Vector3.Angle(fans[0].Direction, fans[2].Direction), 1);
		Seconds(1f);
		Assert.Equal(full - 2f * hit, enemy.Health, 3);

		// A power glove comes down on the enemy and blows up a little later.
		PowerGloveProjectile glove = Projectile<PowerGloveProjectile>("glove");
		glove.ExplosionTime = 0.5f;
		glove.Speed = 0f;
		((SphereCollider)glove.collider).radius = 1.5f;
		m_bowShot.Projectile = glove;
		PowerGloveProjectile thrown = (PowerGloveProjectile)Shoot(enemy);
		Frames(1);
		Assert.Equal(enemy.transform.position, thrown.transform.position);
		Assert.Equal(full - 2f * hit, enemy.Health, 3);
		Seconds(0.5f);
		Assert.Equal(full - 3f * hit, enemy.Health, 3);

		// An XLR8 run: the shooter is hidden while it runs out through the enemy and back, hurting
		// it each way, and then shows again.
		XLR8Projectile run = Projectile<XLR8Projectile>("xlr8_run");
		run.RunDistance = 20f;
		m_bowShot.Projectile = run;
		SkinnedMeshRenderer mesh = Rook.GetComponentInChildren<SkinnedMeshRenderer>();
		XLR8Projectile ran = (XLR8Projectile)Shoot(enemy);
		Frames(1);
		Assert.False(mesh.enabled);
		Seconds(1f);
		Assert.Equal(full - 4f * hit, enemy.Health, 3);
		Seconds(2f);
		Assert.True(ran == null);
		Assert.True(mesh.enabled);
		Assert.Equal(full - 5f * hit, enemy.Health, 3);

		// A grenade thrown at Ben lands in a second: 30 less his 5% defense, and he is thrown.
		float health = Ben.Health;
		GameObject grenade = new GameObject("grenade");
		grenade.SetActive(false);
		grenade.transform.position = Ben.transform.position + new Vector3(0f, 4f, -6f);
		ArcGrenade arc = grenade.AddComponent<ArcGrenade>();
		arc.Target = Ben.transform.position;
		arc.TotalTime = 1f;
		arc.Damage = 30;
		arc.Impulse = 8f;
		arc.curve = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(0.5f, 1.5f), new Keyframe(1f, 0f));
		arc.BlastRadius = Add<SphereCollider>(grenade, "blast");
		arc.BlastRadius.radius = 2f;
		grenade.SetActive(true);
		// Frames of one physics step each: in a frame of two steps it would blow up twice, its
		// destroy waiting for the frame's end.
		Frames(25, 0.02f);
		Assert.True(grenade.transform.position.y > Ben.transform.position.y + 2f);
		Assert.Equal(health, Ben.Health);
		Vector3 stood = Ben.transform.position;
		Frames(30, 0.02f);
		Assert.True(grenade == null);
		Assert.Equal(health - 28.5f, Ben.Health, 3);
		Assert.NotEqual(stood, Ben.transform.position);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void AGravAttackHoldsAndHurtsItsTargetPullsTheOtherInAndLetsGoUnturnedWhenItsShooterStops()
	{
		StartLevel(p => { p.ProtoTools.Add(ProtoToolType.Bow); p.CurrentProtoTool = ProtoToolType.Bow; });
		View.GameMode = GameModes.Battle;
		Player.SwitchFocus();
		CharacterActor enemy = SpawnEnemy(new Vector3(0f, 0f, 14f));
		CharacterActor other = SpawnEnemy(new Vector3(3f, 0f, 14f));
		enemy.GetComponent<Agent>().Lock();
		other.GetComponent<Agent>().Lock();
		float full = enemy.Health;
		Quaternion facing = enemy.transform.rotation;
		GravAttackProjectile grav = Projectile<GravAttackProjectile>("grav");
		grav.Speed = 0f;
		grav.AttackRate = 0.25f;
		grav.GravityStrength = 2f;
		((SphereCollider)grav.collider).radius = 1f;
		m_bowShot.Projectile = grav;

		// While Rook runs off, the enemy is held where it stood and hurt every quarter second; the
		// other, within four radii, is pulled towards it.
		Shoot(enemy);
		Rook.GetComponent<FollowCharacterBehaviour>().enabled = false;
		Tap(ScreenOf(new Vector3(-10f, 0f, 8f)));
		enemy.Impulse(Vector3.right, 10f);
		Seconds(0.6f);
		Assert.Equal(CharacterState.Run, Rook.CurrentState);
		Assert.Equal(new Vector3(0f, 0f, 14f), enemy.transform.position);
		Assert.Equal(full - 2f * 8.8f, enemy.Health, 3);
		Assert.True(other.transform.position.x < 2.5f);

		// He stops: it lets go, the enemy turned back as it stood.
		Seconds(2f);
		Assert.Equal(Rook.CharacterStateIdle, Rook.CurrentState);
		Assert.Empty(Projectiles.GetComponentsInChildren<GravAttackProjectile>());
		Assert.Equal(0f, Quaternion.Angle(facing, enemy.transform.rotation), 1);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void ABowVolleyBlowsUpOnItsTargetAndIsGoneAtItsTime()
	{
		CharacterActor enemy = BowBattle();
		float full = enemy.Health;
		BowSuperProjectile volley = Projectile<BowSuperProjectile>("volley");
		volley.Speed = 0f;
		volley.ExplosionTime = 0.3f;
		volley.DestroyTime = 0.6f;
		((SphereCollider)volley.collider).radius = 1.5f;
		m_bowShot.Projectile = volley;

		BowSuperProjectile fired = (BowSuperProjectile)Shoot(enemy);
		Seconds(0.4f);
		Assert.Equal(enemy.transform.position, fired.transform.position);
		Assert.Equal(full - 8.8f, enemy.Health, 3);
		Seconds(0.3f);
		Assert.True(fired == null);
		Assert.Equal(full - 8.8f, enemy.Health, 3);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void AnEnemySeeksTheNearerHeroAndBitesHimAndATowerLasersWhoComesInReach()
	{
		StartLevel();
		Rook.GetComponent<FollowCharacterBehaviour>().enabled = false;
		Rook.SetPosition(new Vector3(0f, 0f, -20f));
		float health = Ben.Health;

		// A plain enemy that seeks and destroys: it runs to Ben, the nearer, and bites on its
		// clip's cue: strength 5 x 1 + 2, less Ben's 5% defense.
		CharacterActor enemy = SpawnEnemy(new Vector3(0f, 0f, 8f));
		enemy.gameObject.AddComponent<SearchAndDestroyBehaviour>();
		Frames(1);
		Assert.Same(Ben.transform, enemy.Target);
		for (int i = 0; i < 120 && Ben.Health == health; i++) Frames(1);
		Assert.True(enemy.HasReached);
		Assert.Equal(health - 6.65f, Ben.Health, 3);
		enemy.Health = 0f;
		Seconds(2f);

		// A laser tower: out of its reach nothing happens; in reach it wakes, turns its laser on
		// him and burns him every second (10 x 1 + 5, less 5%); out again, it sleeps.
		AttackData laser = NewAttack(AttackType.Default, "tower_laser", 6f, 1f, 5f, 0f);
		laser.Cooldown = 1f;
		TowerActor prefab = NewActor<TowerActor>("Tower", CharacterType.Tower, Ben10Layer.EnemyLayer, NewData(200f, 0f, 10f, 0f, 0f, laser), laser);
		prefab.EnterBattleAnimation = Clip("tower_enter", 0.3f);
		prefab.RotationSpeed = 20f;
		prefab.LaserHead = Node(prefab.gameObject, "head").transform;
		prefab.LaserHead.localPosition = new Vector3(0f, 1f, 0f);
		CapsuleCollider beam = Add<CapsuleCollider>(prefab.gameObject, "head/laser");
		beam.direction = 2;
		beam.height = 10f;
		beam.radius = 1f;
		beam.transform.localPosition = new Vector3(0f, 0f, 5f);
		prefab.Laser = beam.gameObject;
		TowerActor tower = (TowerActor)UnityEngine.Object.Instantiate(prefab, new Vector3(0f, 0f, -12f), Quaternion.identity);
		Seconds(1f);
		health = Ben.Health;
		Assert.False(tower.Laser.activeSelf);
		// The beam burns up to its far end cap, where Rook stands (10 x 1 + 5, less 10%).
		Rook.SetPosition(new Vector3(0f, 0f, -1.8f));
		float rookHealth = Rook.Health;
		Ben.SetPosition(new Vector3(0f, 0f, -7f));
		Seconds(0.5f);
		Assert.True(tower.Laser.activeSelf);
		Assert.Equal(health - 14.25f, Ben.Health, 3);
		Assert.Equal(rookHealth - 13.5f, Rook.Health, 3);
		Rook.SetPosition(new Vector3(0f, 0f, -20f));
		Seconds(1f);
		Assert.Equal(health - 2f * 14.25f, Ben.Health, 3);
		Ben.SetPosition(new Vector3(0f, 0f, 0f));
		Seconds(1f);
		Assert.False(tower.Laser.activeSelf);
		Assert.Equal(health - 2f * 14.25f, Ben.Health, 3);

		// A dead Rook nearer to it does not keep it off Ben in reach.
		Rook.SetPosition(new Vector3(0f, 0f, -10f));
		Rook.TakeDamage(10000f);
		Ben.SetPosition(new Vector3(0f, 0f, -7f));
		Seconds(0.5f);
		Assert.True(tower.Laser.activeSelf);
		Assert.Empty(Engine.exceptions);
	}

	/// <summary>
	/// An enemy of p_type, made from its prefab at p_position as a wave's spawn makes it.
	/// </summary>
	static T Enemy<T>(T p_prefab, Vector3 p_position) where T : CharacterActor
	{
		return (T)UnityEngine.Object.Instantiate(p_prefab, p_position, Quaternion.identity);
	}

	/// <summary>
	/// Whether the agent makes no decisions (its lock is kept private).
	/// </summary>
	static bool Locked(Agent p_agent)
	{
		return (bool)typeof(Agent).GetField("m_locked", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(p_agent);
	}

	[Fact]
	public void MegaWattsShieldThrowsOffTheHeroForItsTimeAndAnAutomatonHealsItsWave()
	{
		StartLevel();
		Rook.GetComponent<FollowCharacterBehaviour>().enabled = false;
		Rook.SetPosition(new Vector3(0f, 0f, -20f));
		AttackData punch = NewAttack(AttackType.Default, "megawatt_punch", 1.5f, 1f, 2f, 0f);

		// MegaWatt raises his shield (on his clip's cue) for a second: Ben, beside him, takes its
		// 15 less 5% and is thrown off; the shield is down after.
		MegaWatt prefab = NewActor<MegaWatt>("MegaWatt", CharacterType.MegaWhattC, Ben10Layer.EnemyLayer, NewData(80f, 0f, 5f, 0f, 4f, punch), punch);
		GameObject field = Node(prefab.gameObject, "shield");
		BoxCollider box = field.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = new Vector3(5f, 2f, 5f);
		box.center = new Vector3(0f, 1f, 0f);
		prefab.Shield = field.AddComponent<Shield>();
		prefab.Shield.Type = ZoneType.Shield;
		prefab.Shield.Damage = 15f;
		prefab.Shield.Impulse = 10f;
		field.SetActive(false);
		MegaWatt megaWatt = Enemy(prefab, new Vector3(0f, 0f, 2f));
		Frames(2);
		float health = Ben.Health;
		megaWatt.ActivateShield(1f);
		Frames(2);
		Assert.Same(megaWatt, megaWatt.Shield.Owner);
		Assert.Equal(health - 14.25f, Ben.Health, 3);
		Assert.NotEqual(Vector3.zero, Ben.transform.position);
		Seconds(1f);
		Assert.False(megaWatt.Shield.gameObject.activeSelf);
		Seconds(2f);

		// An Automaton of a wave emits a heal: locked in its clip, whose cue sends the buff to the
		// others of the wave, not to itself; then it is free again.
		Automaton automaton = Enemy(AutomatonPrefab(punch), new Vector3(8f, 0f, 8f));
		CharacterActor ally = SpawnEnemy(new Vector3(-8f, 0f, 8f));
		ally.GetComponent<Agent>().Lock();
		automaton.Health = 40f;
		ally.Health = 10f;
		WaveAction wave = new GameObject("wave").AddComponent<WaveAction>();
		wave.Enemies = new List<CharacterActor> { automaton, ally };
		Trigger.CurrentWave = wave;

		automaton.BuffHeal();
		Frames(1);
		Assert.Equal(CharacterState.Emit, automaton.CurrentState);
		Assert.True(Locked(automaton.Agent));
		Seconds(0.5f);
		Assert.Equal(CharacterState.Idle, automaton.CurrentState);
		Assert.False(Locked(automaton.Agent));
		Assert.True(ally.ContainsBuff<HealBuff>());
		Assert.False(automaton.ContainsBuff<HealBuff>());
		Seconds(1.2f);
		Assert.InRange(ally.Health, 28f, 32f);
		Assert.Equal(40f, automaton.Health);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void MegaWattDashesAtTheHeroThriceAsFastWithHisAuraOnAndThenRunsAtHisOwnSpeed()
	{
		StartLevel();
		View.GameMode = GameModes.Battle;
		AttackData punch = NewAttack(AttackType.Default, "megawatt_punch", 1.5f, 1f, 2f, 0f);
		MegaWatt prefab = NewActor<MegaWatt>("MegaWatt", CharacterType.MegaWhattC, Ben10Layer.EnemyLayer, NewData(80f, 0f, 5f, 0f, 4f, punch), punch);
		prefab.DashSpeed = 3f;
		prefab.DashAura = Node(prefab.gameObject, "aura");
		prefab.DashAura.SetActive(false);
		MegaWatt megaWatt = Enemy(prefab, new Vector3(0f, 0f, 30f));
		Frames(2);
		megaWatt.Target = Ben.transform;
		megaWatt.BeginDash();
		Frames(3);
		Vector3 from = megaWatt.transform.position;
		Seconds(0.5f);
		Assert.True(megaWatt.DashAura.activeSelf);
		Assert.InRange(Vector3.Distance(from, megaWatt.transform.position), 5.5f, 6.5f);

		megaWatt.EndDash();
		from = megaWatt.transform.position;
		Seconds(0.5f);
		Assert.False(megaWatt.DashAura.activeSelf);
		Assert.InRange(Vector3.Distance(from, megaWatt.transform.position), 1.5f, 2.5f);
		Assert.Empty(Engine.exceptions);
	}

	/// <summary>
	/// An Automaton prefab attacking with p_attack, with its agent, its heal buff and its buff clip
	/// (ApplyBuff cued); no lasers or summons.
	/// </summary>
	static Automaton AutomatonPrefab(AttackData p_attack)
	{
		Automaton prefab = NewActor<Automaton>("Automaton", CharacterType.AutomatonC, Ben10Layer.EnemyLayer, NewData(80f, 0f, 5f, 0f, 4f, p_attack), p_attack);
		prefab.gameObject.AddComponent<Agent>();
		prefab.Laser = new List<Automaton.LaserAttack>();
		prefab.SpawnList = new List<SpawnAction>();
		prefab.HealBuff = Buff<HealBuff>(1f, b => b.HealthPerTime = 20f);
		prefab.BuffAnimation = Clip("automaton_buff", 0.5f);
		prefab.BuffAnimation.AddEvent(new AnimationEvent { functionName = "ApplyBuff", time = 0.4f });
		return prefab;
	}

	[Fact]
	public void AnAutomatonsLaserBeamsOnTheHeroInReachAndDropsWhenHeLeavesAndItsSummonsComeASecondLater()
	{
		StartLevel();
		Rook.GetComponent<FollowCharacterBehaviour>().enabled = false;
		Rook.SetPosition(new Vector3(0f, 0f, -20f));
		// Its laser comes on at its attack clip's cue, from its eye.
		AttackData zap = NewAttack(AttackType.Default, "automaton_laser", 6f, 1f, 2f, 0f);
		zap.AttackAnimation.AddEvent(new AnimationEvent { functionName = "BeginLaser", time = 0.1f });
		Automaton prefab = AutomatonPrefab(zap);
		LineRenderer beam = Add<LineRenderer>(prefab.gameObject, "eye");
		beam.transform.localPosition = new Vector3(0f, 2f, 0f);
		prefab.Laser.Add(new Automaton.LaserAttack { Emitter = new List<LineRenderer> { beam }, OscilationRange = 90f });
		for (int i = 0; i < 2; i++)
		{
			SpawnAction spawn = Add<SpawnAction>(prefab.gameObject, "summon" + i);
			spawn.Type = EnemyType;
			spawn.noSpawnEgg = true;
			spawn.transform.localPosition = new Vector3(4f * i - 2f, 0f, 2f);
			prefab.SpawnList.Add(spawn);
		}
		Automaton automaton = Enemy(prefab, new Vector3(0f, 0f, 4f));
		automaton.GetComponent<Agent>().Lock();
		Frames(2);
		beam = automaton.Laser[0].Emitter[0];
		Assert.False(beam.gameObject.activeSelf);

		automaton.Target = Ben.transform;
		Seconds(0.3f);
		Assert.Equal(CharacterState.Attack, automaton.CurrentState);
		Assert.True(beam.gameObject.activeSelf);
		Vector3[] ends = (Vector3[])typeof(LineRenderer).GetField("m_positions", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(beam);
		Assert.Equal(beam.transform.position, ends[0]);
		Assert.Equal(0f, Vector3.Distance(new Vector3(Ben.transform.position.x, 0f, Ben.transform.position.z), new Vector3(ends[1].x, 0f, ends[1].z)), 3);
		Assert.InRange(ends[1].y - Ben.transform.position.y, 0f, 0.5f);
		Ben.SetPosition(new Vector3(0f, 0f, -15f));
		Frames(2);
		Assert.False(beam.gameObject.activeSelf);

		// Two summons of two to three, from its spawn points, a second after its cue.
		automaton.Target = null;
		automaton.Summon(2, 3);
		automaton.OnSummon();
		Seconds(0.9f);
		Assert.True(automaton.SpawnList.TrueForAll(s => s.Spawned == null));
		Seconds(0.7f);
		Assert.True(automaton.SpawnList.TrueForAll(s => s.Spawned != null && s.transform.parent == null));
		Assert.Empty(Engine.exceptions);
	}

	static GameZone[] Zones()
	{
		return Array.ConvertAll(UnityEngine.Object.FindObjectsOfType(typeof(GameZone)), z => (GameZone)z);
	}

	[Fact]
	public void PsyphonsBarrierHoldsWhileItsLasersComeDownNearTheHeroAndItsGrenadeSendsItToTheRoomsCentre()
	{
		StartLevel();
		Rook.GetComponent<FollowCharacterBehaviour>().enabled = false;
		Rook.SetPosition(new Vector3(0f, 0f, -20f));
		// Its beam, whose lasers burn with its range attack: strength 5 x 1 + 5 a second, less Ben's
		// 5%.
		AttackData beam = NewAttack(AttackType.Default, "psyphon_beam", 3f, 1f, 5f, 0f);
		beam.Duration = 2f;
		AttackData burn = NewAttack(AttackType.Range, "psyphon_burn", 3f, 1f, 5f, 0f);
		PsyphonActor prefab = NewActor<PsyphonActor>("Psyphon", CharacterType.Psyphon, Ben10Layer.EnemyLayer, NewData(300f, 0f, 5f, 0f, 4f, beam, burn), beam);
		prefab.gameObject.AddComponent<Agent>();
		prefab.NumLasers = 2;
		prefab.LaserDuration = 3f;
		prefab.GrenadeEmitter = Node(prefab.gameObject, "hand").transform;
		prefab.GrenadeEmitter.localPosition = new Vector3(0f, 3f, 0f);
		prefab.ShieldEffect = Node(prefab.gameObject, "barrier").transform;
		prefab.ShieldEffect.gameObject.SetActive(false);
		GameObject laser = Engine.CreatePrefab("psyphon_laser");
		laser.AddComponent<BoxCollider>().isTrigger = true;
		laser.AddComponent<GameZone>().Type = ZoneType.Acid;
		prefab.LaserPrefab = laser.transform;
		ArcGrenade grenade = Engine.CreatePrefab("psyphon_grenade").AddComponent<ArcGrenade>();
		grenade.TotalTime = 1f;
		grenade.Damage = 20;
		grenade.curve = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 0f));
		grenade.BlastRadius = Add<SphereCollider>(grenade.gameObject, "blast");
		grenade.BlastRadius.radius = 2f;
		prefab.GrenadePrefab = grenade;

		// Its room, with the points its lasers come down on.
		GameObject room = new GameObject("room");
		room.SetActive(false);
		room.transform.position = new Vector3(0f, 0f, 10f);
		RoomEntity entity = room.AddComponent<RoomEntity>();
		entity.Doors = new List<DoorEntity>();
		entity.ConnectOnStart = false;
		room.SetActive(true);
		Trigger.CurrentRoom = entity;
		Vector3[] points = { new Vector3(6f, 0f, 0f), new Vector3(0f, 0f, 0f), new Vector3(-6f, 0f, 0f), new Vector3(0f, 0f, 20f) };
		for (int i = 0; i < points.Length; i++) Node(room, "psyphon_laserTarget" + i).transform.position = points[i];
		PsyphonActor psyphon = (PsyphonActor)UnityEngine.Object.Instantiate(prefab, new Vector3(0f, 0f, 16f), Quaternion.identity);
		psyphon.transform.parent = room.transform;
		psyphon.GetComponent<Agent>().Lock();
		Frames(2);
		psyphon.Target = Ben.transform;

		// The barrier: no hit gets through while it is up, its clip's end cue leaving it up.
		psyphon.OnBeginBarrier();
		psyphon.OnEndBarrier();
		Assert.True(psyphon.ShieldEffect.gameObject.activeSelf);
		float life = psyphon.Health;
		psyphon.TakeDamage(50f);
		Assert.Equal(life, psyphon.Health);

		// Two lasers, one a second, on the free points nearest Ben: the first on him, the second
		// beside; Ben in the first burns. Then the barrier is down.
		float health = Ben.Health;
		psyphon.OnBeginLaser();
		Seconds(1f);
		Assert.InRange(health - Ben.Health, 9.5f * 0.9f, 9.5f * 1.1f);
		GameZone[] lasers = Zones();
		Assert.Single(lasers);
		Assert.Equal(points[1], lasers[0].transform.position);
		Assert.Same(psyphon, lasers[0].Owner);
		Seconds(1.1f);
		Assert.Equal(2, Zones().Length);
		Assert.False(psyphon.ShieldEffect.gameObject.activeSelf);
		psyphon.TakeDamage(50f);
		Assert.Equal(life - 50f, psyphon.Health);
		Seconds(2f);
		Assert.Empty(Zones());

		// Its grenade flies to Ben (20 less 5%) while Psyphon, its mind locked, goes to the centre.
		psyphon.GetComponent<Agent>().Unlock();
		health = Ben.Health;
		psyphon.OnGrenadeThrow();
		Frames(30, 0.02f);
		Assert.True(Locked(psyphon.GetComponent<Agent>()));
		Frames(30, 0.02f);
		Assert.Equal(health - 19f, Ben.Health, 3);
		Seconds(3f);
		Assert.True(Vector3.Distance(room.transform.position, psyphon.transform.position) < 0.5f);
		Assert.False(Locked(psyphon.GetComponent<Agent>()));
		Assert.Empty(Engine.exceptions);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void RhomboidFightsWithItsGunFirstAndWithItsBazookaOnceKilledBefore(bool p_killedBefore)
	{
		StartLevel(p => p.KilledRhomboid = p_killedBefore);
		AttackData shot = NewAttack(AttackType.Default, "rhomboid_shot", 8f, 1f, 5f, 0f);
		RhomboidActor prefab = NewActor<RhomboidActor>("Rhomboid", CharacterType.Rhomboid, Ben10Layer.EnemyLayer, NewData(300f, 0f, 5f, 0f, 4f, shot), shot);
		prefab.GunLeft = Add<MeshRenderer>(prefab.gameObject, "gun_left").gameObject;
		prefab.GunRight = Add<MeshRenderer>(prefab.gameObject, "gun_right").gameObject;
		prefab.Bazooka = Add<MeshRenderer>(prefab.gameObject, "bazooka").gameObject;
		prefab.GunAgent = Add<Agent>(prefab.gameObject, "gun_agent");
		prefab.BazookaAgent = Add<Agent>(prefab.gameObject, "bazooka_agent");
		prefab.GunIdle = Clip("rhomboid_gun_idle", 1f, WrapMode.Loop);
		prefab.GunRun = Clip("rhomboid_gun_run", 1f, WrapMode.Loop);
		prefab.GunDeath = Clip("rhomboid_gun_death", 1f);
		prefab.BazookaIdle = Clip("rhomboid_bazooka_idle", 1f, WrapMode.Loop);
		prefab.BazookaRun = Clip("rhomboid_bazooka_run", 1f, WrapMode.Loop);
		prefab.BazookaDeath = Clip("rhomboid_bazooka_death", 1f);
		RhomboidActor rhomboid = Enemy(prefab, new Vector3(0f, 0f, 12f));
		Frames(2);

		Assert.Equal(p_killedBefore ? RhomboidActor.AttackMode.Bazooka : RhomboidActor.AttackMode.Gun, rhomboid.Mode);
		Assert.Same(p_killedBefore ? rhomboid.BazookaAgent : rhomboid.GunAgent, rhomboid.Agent);
		Assert.Equal(p_killedBefore, Locked(rhomboid.GunAgent));
		Assert.Equal(!p_killedBefore, Locked(rhomboid.BazookaAgent));
		Assert.Equal(!p_killedBefore, rhomboid.GunLeft.renderer.enabled);
		Assert.Equal(p_killedBefore, rhomboid.Bazooka.renderer.enabled);
		Assert.Equal(p_killedBefore ? "rhomboid_bazooka_idle" : "rhomboid_gun_idle", rhomboid.IdleAnimation.name);
		Assert.True(rhomboid.animation.IsPlaying(rhomboid.IdleAnimation.name));
		Assert.Empty(Engine.exceptions);
	}

	/// <summary>
	/// A Slamworm prefab: its slam (reach 4 from its head, 10 x 1 + 5), spit and bite; its clips,
	/// the taunt's end cued; its neck, head (with its touch collider and target), tail, spit spots
	/// and slam effect.
	/// </summary>
	static T Slamworm<T>() where T : SlamwormActor
	{
		// Its own fields, private to SlamwormActor.
		Action<SlamwormActor, string, object> SetWorm = (w, f, v) => typeof(SlamwormActor).GetField(f, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(w, v);
		AttackData bite = NewAttack(AttackType.Default, "slamworm_bite", 4f, 1f, 5f, 0f);
		AttackData slam = NewAttack(AttackType.Melee, "slamworm_slam", 4f, 1f, 5f, 0f);
		slam.Impulse = 6f;
		AttackData spit = NewAttack(AttackType.Range, "slamworm_spit", 10f, 1f, 5f, 0f);
		T prefab = NewActor<T>("Slamworm", CharacterType.Slamworm, Ben10Layer.EnemyLayer, NewData(400f, 0f, 10f, 0f, 0f, bite, slam, spit), bite);
		prefab.TargetList = new List<Transform>();
		prefab.AcidDelay = 100f;
		prefab.SlamDelay = 0.5f;
		prefab.SlamSpeed = 1f;
		prefab.StunDuration = 1f;
		prefab.IdleTailAnimation = Clip("slamworm_tail", 1f, WrapMode.Loop);
		prefab.SpitAnimation = Clip("slamworm_spit", 0.5f);
		prefab.SlamAnimation = Clip("slamworm_slam", 0.6f);
		prefab.StunAnimation = Clip("slamworm_stun", 1f, WrapMode.Loop);
		prefab.RecoverAnimation = Clip("slamworm_recover", 0.5f);
		prefab.TauntAnimation = Clip("slamworm_taunt", 0.5f);
		prefab.TauntAnimation.AddEvent(new AnimationEvent { functionName = "OnTauntComplete", time = 0.45f });
		Add<Acid>(prefab.gameObject, "spit/acid");
		SetWorm(prefab, "m_tail", Node(prefab.gameObject, "tail").transform);
		Transform neck = Node(prefab.gameObject, "neck").transform;
		SetWorm(prefab, "m_neck", neck);
		Transform head = Node(prefab.gameObject, "neck/head").transform;
		head.localPosition = new Vector3(0f, 2f, 1f);
		SetWorm(prefab, "m_acidParticles", Add<ParticleSystem>(head.gameObject, "emitter"));
		Add<Target>(head.gameObject, "target");
		GameObject headTouch = Node(head.gameObject, "touch");
		headTouch.layer = TouchLayer;
		headTouch.AddComponent<SphereCollider>();
		headTouch.AddComponent<TouchCollider>();
		GameObject effect = Engine.CreatePrefab("slam_effect");
		Add<GameEffect>(effect, "dust").gameObject.AddComponent<TweenScale>();
		prefab.SlamEffect = effect.transform;
		return prefab;
	}

	[Fact]
	public void SlamwormSlamsTheHeroItLockedAndMissingHimIsStunnedWithItsHeadOpen()
	{
		StartLevel();
		Rook.GetComponent<FollowCharacterBehaviour>().enabled = false;
		Rook.SetPosition(new Vector3(0f, 0f, -30f));
		SlamwormActor worm = Enemy(Slamworm<SlamwormActor>(), new Vector3(0f, 0f, 3f));
		Frames(2);
		Collider wormHead = worm.transform.FindChild("neck/head/touch").collider;
		Assert.False(wormHead.enabled);

		// It taunts, its neck keeping its line while no one is chosen, locks Ben, the nearer, and
		// slams: he is in reach of its head, so he is hit (10 x 1 + 5, less 5%) and thrown, and it
		// is ready again.
		float health = Ben.Health;
		worm.TauntAndAttack();
		Seconds(0.3f);
		Assert.Equal(0f, Quaternion.Angle(Quaternion.identity, worm.transform.FindChild("neck").rotation), 1);
		Seconds(0.4f);
		Assert.Same(Ben.transform, worm.TargetLocked);
		Seconds(1.2f);
		Assert.Equal(health - 14.25f, Ben.Health, 3);
		Assert.Equal(CharacterState.Idle, worm.CurrentState);
		Seconds(2f);

		// Ben steps out of reach while it slams: it is stunned, its head open to hits, then
		// recovers and closes it.
		health = Ben.Health;
		worm.TauntAndAttack();
		Seconds(0.8f);
		Ben.SetPosition(new Vector3(0f, 0f, -8f));
		Seconds(1f);
		Assert.Equal(health, Ben.Health);
		Assert.Equal(CharacterState.Stun, worm.CurrentState);
		Assert.True(wormHead.enabled);
		Seconds(1.2f);
		Assert.False(wormHead.enabled);
		Seconds(0.6f);
		Assert.Equal(CharacterState.Idle, worm.CurrentState);

		// Its acid burst spits from MinAcidCount up to MaxAcidCount times (this seed draws the top).
		worm.MinAcidCount = 1;
		worm.MaxAcidCount = 2;
		worm.AcidDelay = 0.5f;
		UnityEngine.Random.seed = 2;
		Seconds(0.6f);
		Assert.Equal(2, worm.AcidCount);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void ADualEmittersSecondShotFromTheOtherHandFliesAtTheSameSpeedAndHits()
	{
		CharacterActor enemy = BowBattle();
		float full = enemy.Health;
		ProjectileEntity arrow = Projectile<ProjectileEntity>("dual_arrow");
		arrow.gameObject.AddComponent<DualEmitter>().AlternateEmitterBone = "hand_left";
		m_bowShot.Projectile = arrow;

		ProjectileEntity first = Shoot(enemy);
		ProjectileEntity second = Shoot(enemy);
		Assert.NotSame(first, second);
		Vector3 flying = second.transform.position;
		Frames(1);
		// Twenty units a second: one or two physics steps of 0.4 in a frame.
		Assert.Equal(1f, second.Direction.magnitude, 3);
		Assert.InRange(Vector3.Distance(flying, second.transform.position), 0.3f, 0.9f);
		Seconds(1f);
		Assert.Equal(full - 2f * 8.8f, enemy.Health, 3);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void SuperSlamwormStartsAtItsHiddenHeightAndItsKeySurfacesItThroughItsStonesAndTaunt()
	{
		StartLevel();
		SuperSlamwormActor prefab = Slamworm<SuperSlamwormActor>();
		prefab.HiddenHeight = -3f;
		prefab.BuriedHeight = -1f;
		prefab.Stones = Node(prefab.gameObject, "stones");
		SuperSlamwormActor worm = Enemy(prefab, new Vector3(0f, 0f, 6f));
		Frames(2);
		Assert.Equal(-3f, worm.transform.position.y);
		Assert.False(worm.Stones.activeSelf);

		// The debug key buries it: nothing moves it.
		Input.SetKey(KeyCode.Keypad0, true);
		Frames(1);
		Input.SetKey(KeyCode.Keypad0, false);
		worm.Impulse(Vector3.up, 10f);
		Seconds(1f);
		Assert.Equal(new Vector3(0f, -3f, 6f), worm.transform.position);

		// Pressed again: the stones break the ground, half-way it taunts, and it surfaces.
		Input.SetKey(KeyCode.Keypad0, true);
		Frames(1);
		Input.SetKey(KeyCode.Keypad0, false);
		Assert.True(worm.Stones.activeSelf);
		Assert.Equal(new Vector3(0f, 0f, 6f), new Vector3(worm.Stones.transform.position.x, 0f, worm.Stones.transform.position.z));
		Seconds(0.3f);
		Assert.True(worm.animation.IsPlaying(worm.TauntAnimation.name));
		Assert.Equal(-3f, worm.transform.position.y);
		Seconds(0.3f);
		Assert.Equal(-1f, worm.transform.position.y);
		Assert.Empty(Engine.exceptions);
	}
}
