using System;
using System.Collections.Generic;
using jaldatec.component;
using jaldatec.system;
using UnityEngine;

/// <summary>
/// Base of the tests that play in a level: the game boots, loads the level through its own
/// LoadLevel, and the level's scene is built as its file would hold it, from the game's classes:
/// the GameView with its player, trigger, item, card, effect and projectile views and the orbit
/// camera; the UIView with its camera, HUD, menu and modals; the start trigger that spawns the
/// heroes; and in the character library the heroes (Ben10Actor, RookActor with the whip) and one
/// enemy (a CharacterActor with its CharacterData and AttackData).
/// </summary>
public abstract class LevelTest : EngineTest
{
	protected const string Level = "forest_2.2";
	protected const CharacterType EnemyType = CharacterType.AntE;
	/// <summary>
	/// The layer of the touch colliders (Ben10Layer.TouchLayerBit).
	/// </summary>
	protected const int TouchLayer = 13;
	/// <summary>
	/// When the start trigger spawns the heroes, in seconds after the level's first frame.
	/// </summary>
	protected const float SpawnTime = 0.5f;

	protected static OmniverseApplication App { get { return OmniverseEntity.m_application; } }
	protected static OmniverseProfile Profile { get { return App.Controller.Profile.Data; } }
	protected static GameController Game { get { return App.Controller.Game; } }

	protected GameView View;
	protected PlayerView Player;
	protected TriggerView Trigger;
	protected GameCardView Cards;
	protected EffectView Effects;
	protected ProjectileView Projectiles;
	protected OrbitCamera Orbit;
	protected TimeTrigger StartTrigger;
	protected UIView UI;
	protected HUDBattle Hud;
	protected MainMenuScreen Menu;
	protected ModalsView Modals;

	protected CharacterLibrary Library;
	protected Ben10Actor BenPrefab;
	protected RookActor RookPrefab;
	protected CharacterActor EnemyPrefab;
	protected CharacterData BenData, RookData, EnemyData;
	/// <summary>
	/// Default and SpecialA1 attacks: Ben's, the whip's (Rook's) and the enemy's default.
	/// </summary>
	protected AttackData BenAttack, BenSpecial, RookAttack, RookSpecial, EnemyAttack;
	protected WeaponData Whip;
	protected AttackCard BenCard, RookCard;
	/// <summary>
	/// The consumables: Hp50, Mp100, Revive, and a boost (ID Hp100) whose buff doubles defense.
	/// </summary>
	protected ConsumableCard HealthCard, ManaCard, ReviveCard, BoostCard;
	protected DefenseBuff BoostBuff;

	protected Ben10Actor Ben { get { return Player.Ben10; } }
	protected RookActor Rook { get { return Player.Rook; } }

	/// <summary>
	/// Boots, lets p_profile change the profile the game loaded (by default a player past the
	/// tutorials), loads the level and runs frames until both heroes have spawned.
	/// </summary>
	protected void StartLevel(Action<OmniverseProfile> p_profile = null)
	{
		// A returning player: the parents' notice was shown on an earlier run.
		PlayerPrefs.SetInt("ShownParentsNotice", 1);
		Boot();
		Profile.PlayedTutorial = true;
		Profile.PlayedRPTutorial = true;
		if (p_profile != null) p_profile(Profile);

		Action<string> host = Engine.sceneLoader;
		Engine.sceneLoader = p_scene =>
		{
			host(p_scene);
			if (p_scene == Level) BuildLevel();
		};
		App.LoadLevel(Level, false);
		Frames(2 + (int)(SpawnTime * 30f) + 2);
	}

	/// <summary>
	/// Runs frames for p_seconds.
	/// </summary>
	protected static void Seconds(float p_seconds)
	{
		Frames(Mathf.CeilToInt(p_seconds * 30f));
	}

	/// <summary>
	/// Spawns the enemy at p_position as a wave does, through a SpawnAction (no egg), and returns it.
	/// </summary>
	protected CharacterActor SpawnEnemy(Vector3 p_position)
	{
		GameObject point = new GameObject("spawn_enemy");
		point.SetActive(false);
		point.transform.position = p_position;
		SpawnAction spawn = point.AddComponent<SpawnAction>();
		spawn.Type = EnemyType;
		spawn.noSpawnEgg = true;
		point.SetActive(true);
		spawn.Run();
		Seconds(0.5f);
		Frames(1);
		return spawn.Spawned;
	}

	/// <summary>
	/// Where p_world shows on the screen, through the game camera.
	/// </summary>
	protected Vector2 ScreenOf(Vector3 p_world)
	{
		Vector3 point = Orbit.Main.WorldToScreenPoint(p_world);
		return new Vector2(point.x, point.y);
	}

	/// <summary>
	/// A tap (press, one held frame, release) at p_screen.
	/// </summary>
	protected static void Tap(Vector2 p_screen)
	{
		Input.SetMousePosition(new Vector3(p_screen.x, p_screen.y, 0f));
		Input.SetKey(KeyCode.Mouse0, true);
		Frames(1);
		Input.SetKey(KeyCode.Mouse0, false);
		Frames(1);
	}

	#region Scene
	/// <summary>
	/// The level's scene, built inactive and then woken, as a scene load does.
	/// </summary>
	void BuildLevel()
	{
		BuildCharacters();
		GameObject game = BuildGame();
		GameObject ui = BuildUI();
		BuildMore();
		game.SetActive(true);
		ui.SetActive(true);
	}

	/// <summary>
	/// What a test's level holds beyond this scene, built with it before it wakes.
	/// </summary>
	protected virtual void BuildMore()
	{
	}

	GameObject BuildGame()
	{
		GameObject root = new GameObject("game");
		root.SetActive(false);
		View = root.AddComponent<GameView>();
		root.AddComponent<TouchReceiver>();
		Player = Add<PlayerView>(root, "player");
		Trigger = Add<TriggerView>(root, "trigger");
		View.Item = Add<ItemView>(root, "items");
		Cards = Add<GameCardView>(root, "cards");
		Cards.AttackCardList = new List<GameCard> { BenCard, RookCard };
		Cards.AlienCardList = new List<GameCard>();
		Cards.PrototoolCardList = new List<GameCard>();
		Cards.ConsumableCardList = new List<GameCard> { HealthCard, ManaCard, ReviveCard, BoostCard };
		Cards.TrinketCardList = new List<GameCard>();
		View.Environment = Add<EnvironmentView>(root, "environment");
		Effects = Add<EffectView>(root, "environment/effects");
		View.Environment.Effect = Effects;
		Effects.TouchDragGizmo = Add<TouchDragGizmo>(root, "environment/effects/drag_gizmo");
		Projectiles = Add<ProjectileView>(root, "projectiles");

		Orbit = Add<OrbitCamera>(root, "camera");
		Orbit.gameObject.AddComponent<CameraView>();
		Orbit.gameObject.AddComponent<FollowPlayerBehaviour>();
		Orbit.gameObject.AddComponent<FramePlayersBehaviour>();
		Orbit.Main = Add<Camera>(root, "camera/main");
		Orbit.Main.transform.localPosition = new Vector3(0f, 0f, -17f);
		Orbit.Angle = new Vector2(50f, 0f);

		View.Player = Player;
		View.Trigger = Trigger;
		View.Card = Cards;
		View.Projectile = Projectiles;
		View.Camera = Orbit;

		// The start: the heroes spawn at their points, Ben first.
		StartTrigger = Add<TimeTrigger>(root, "start");
		StartTrigger.Duration = SpawnTime;
		SpawnPlayerAction ben = Add<SpawnPlayerAction>(root, "start/ben_spawn");
		ben.Player = CharacterType.Ben10;
		SpawnPlayerAction rook = Add<SpawnPlayerAction>(root, "start/rook_spawn");
		rook.Player = CharacterType.Rook;
		rook.transform.position = new Vector3(2f, 0f, 0f);
		StartTrigger.ActionList = new List<GameAction> { ben, rook };
		return root;
	}

	GameObject BuildUI()
	{
		GameObject root = new GameObject("ui");
		root.SetActive(false);
		// Far above the level, so that the UI camera's rays meet nothing of it.
		root.transform.position = new Vector3(0f, 1000f, 0f);
		UI = root.AddComponent<UIView>();
		UI.EnemyBars = new List<HUDHpBar>();
		Camera camera = Add<Camera>(root, "camera");
		camera.orthographic = true;

		Hud = BuildHud(root);
		Set(UI, "m_hud", Hud);
		Menu = BuildMenu(root);
		Set(UI, "m_mainMenu", Menu);
		Modals = BuildModals(root);
		Set(UI, "m_modal", Modals);
		return root;
	}

	HUDBattle BuildHud(GameObject p_ui)
	{
		HUDBattle hud = Add<HUDBattle>(p_ui, "hud");
		GameObject go = hud.gameObject;
		go.AddComponent<UIEventListener>();
		Add<AudioSource>(go, "low_mana");
		Add<UIAnchor>(go, "right_anchor");
		Add<UIAnchor>(go, "top_anchor");
		Add<UIPanel>(go, "top_anchor/level_name").gameObject.AddComponent<TweenAlpha>();
		Add<UIAnchor>(go, "bottom_anchor");
		const string content = "bottom_anchor/content/";
		Panel<TweenPosition>(go, content + "stats");
		Node(go, content + "pullBtn").AddComponent<TweenPosition>();
		foreach (string hero in new[] { "ben_mp", "rook_mp" })
		{
			Add<UISprite>(go, content + "stats/" + hero + "/fill").gameObject.AddComponent<TweenColor>();
			Add<TweenColor>(go, content + "stats/" + hero + "/fill_dark");
			Add<ParticleSystem>(go, content + "stats/" + hero + "/out_of_mana").gameObject.SetActive(false);
		}
		foreach (string hero in new[] { "ben", "rook" })
		{
			Panel<TweenAlpha>(go, content + hero);
			Add<UISprite>(go, content + hero + "/portrait/image").gameObject.AddComponent<TweenColor>();
			Add<UISprite>(go, content + hero + "/portrait/selected");
			Node(go, content + hero + "/portrait/glow");
		}
		Node(go, content + "ben/omnitrix").AddComponent<TweenPosition>();
		Node(go, content + "ben/omnitrix/particle_emitter");
		Add<UISprite>(go, content + "ben/omnitrix/cooldown");
		Node(go, content + "rook/prototool").AddComponent<TweenPosition>();
		Add<UISprite>(go, content + "rook/prototool/icon");
		Add<UISprite>(go, content + "rook/prototool/gear/icon");

		Panel<TweenPosition>(go, content + "ben_cards");
		Panel<TweenPosition>(go, content + "rook_cards");
		for (int i = 0; i < 6; i++)
		{
			HUDAttackCard card = Add<HUDAttackCard>(go, content + (i < 3 ? "ben_cards/" : "rook_cards/") + i);
			Set(card, "m_character", i < 3 ? CharacterType.Ben10 : CharacterType.Rook);
			Add<UISprite>(card.gameObject, "cooldown");
			Add<UISprite>(card.gameObject, "content");
			Add<UILabel>(card.gameObject, "amount");
			Node(card.gameObject, "triangle_particle");
			Node(card.gameObject, "circle_particle");
			Node(card.gameObject, "red_particle");
		}
		Panel<TweenPosition>(go, content + "consumables");
		for (int i = 1; i <= 4; i++)
		{
			HUDConsumable item = Add<HUDConsumable>(go, content + "consumables/item_" + i);
			Add<UISprite>(item.gameObject, "content");
			Add<UISprite>(item.gameObject, "cooldown");
			Add<UILabel>(item.gameObject, "amount");
			Add<UIButton>(item.gameObject, "button");
			Add<ParticleSystem>(item.gameObject, "particle");
		}

		hud.XPBar = Add<HUDXpBar>(go, "xp_bar");
		hud.XPBar.gameObject.AddComponent<UIAnchor>();
		Node(hud.XPBar.gameObject, "content").AddComponent<TweenPosition>();
		Add<UISprite>(hud.XPBar.gameObject, "content/bar/fill");
		Add<UILabel>(hud.XPBar.gameObject, "content/level");
		Add<UILabel>(hud.XPBar.gameObject, "content/level_text");
		ModalLevelUp levelUp = Add<ModalLevelUp>(hud.XPBar.gameObject, "content/level_up");
		Node(levelUp.gameObject, "level_up_particle");
		Add<UILabel>(levelUp.gameObject, "text");
		levelUp.gameObject.SetActive(false);

		hud.Ben10Hp = HpBar(go, "ben_hp");
		hud.RookHp = HpBar(go, "rook_hp");
		hud.BossHp = HpBar(go, "boss_hp");
		GameObject barPrefab = Engine.CreatePrefab("hp_bar");
		hud.HpBarPrefab = HpBar(barPrefab, null);
		hud.TimeDisplay = Add<HUDTimeDisplay>(go, "time");
		Add<UILabel>(hud.TimeDisplay.gameObject, "time");
		hud.MoneyDisplay = Add<HUDMoney>(go, "money");
		Add<UILabel>(hud.MoneyDisplay.gameObject, "credits");
		Add<UILabel>(hud.MoneyDisplay.gameObject, "gems");
		hud.MoneyDisplay.gameObject.AddComponent<TweenPosition>();

		GameObject charge = Engine.CreatePrefab("omnitrix_charge");
		Set(hud, "m_activationParticle", charge.AddComponent<GameEffect>());
		hud.OmnitrixCooldownTime = 10f;
		return hud;
	}

	static HUDHpBar HpBar(GameObject p_parent, string p_path)
	{
		HUDHpBar bar = p_path == null ? p_parent.AddComponent<HUDHpBar>() : Add<HUDHpBar>(p_parent, p_path);
		bar.gameObject.AddComponent<TweenPosition>();
		Add<UISprite>(bar.gameObject, "base").alpha = 1f;
		Add<UISprite>(bar.gameObject, "fill").gameObject.AddComponent<TweenColor>();
		return bar;
	}

	MainMenuScreen BuildMenu(GameObject p_ui)
	{
		MainMenuScreen menu = Add<MainMenuScreen>(p_ui, "menu");
		GameObject go = menu.gameObject;
		go.AddComponent<UIEventListener>();
		Add<UIAnchor>(go, "left_anchor");
		Panel<TweenPosition>(go, "left_anchor/buttons");
		Add<UIAnchor>(go, "right_anchor");
		Panel<TweenPosition>(go, "right_anchor/buttons");
		Node(go, "right_anchor/play").AddComponent<TweenPosition>();
		foreach (string button in new[] { "right_anchor/buttons/deck_setup", "right_anchor/buttons/azmuth", "right_anchor/buttons/level_selection", "right_anchor/buttons/achievements", "left_anchor/buttons/settings" })
		{
			Add<MenuButton>(go, button);
			Node(go, button + "/selected");
		}
		Add<UIAnchor>(go, "top_right_anchor");
		Add<UIImageButton>(go, "top_right_anchor/pause_button").gameObject.AddComponent<TweenPosition>();
		Add<UIButton>(go, "top_right_anchor/fullscreen_button").gameObject.AddComponent<TweenPosition>();
		Add<UIButton>(go, "top_right_anchor/audio_button").gameObject.AddComponent<TweenPosition>();
		Add<UIAnchor>(go, "top_left_anchor");
		Node(go, "top_left_anchor/back");
		Add<UIPanel>(go, "screen");
		Add<UIAnchor>(go, "screen/center_anchor");
		Add<MeshRenderer>(go, "screen/center_anchor/scale/background_circuit").sharedMaterial = new Material();
		Add<UIAnchor>(go, "screen/header");
		Add<UIAnchor>(go, "_TransitionSprite").gameObject.AddComponent<UIStretch>();
		Node(go, "saving_gizmo");
		return menu;
	}

	ModalsView BuildModals(GameObject p_ui)
	{
		ModalsView modals = Add<ModalsView>(p_ui, "modals");
		GameObject go = modals.gameObject;
		LevelName levelName = Add<LevelName>(go, "level_name");
		levelName.gameObject.AddComponent<UIAnchor>();
		Panel<TweenAlpha>(go, "level_name/content");
		Add<UILabel>(go, "level_name/content/field");
		BattlePause pause = Add<BattlePause>(go, "battle_pause");
		Node(go, "battle_pause/top_left_anchor/quit");
		Node(go, "battle_pause/exit_confirmation").SetActive(false);
		pause.gameObject.SetActive(false);
		Add<UIButton>(go, "blocker");
		Add<UIButton>(go, "bg");
		return modals;
	}
	#endregion

	#region Characters
	/// <summary>
	/// The heroes and the enemy as prefabs in the character library, with their data and attacks.
	/// </summary>
	void BuildCharacters()
	{
		Library = App.Resource;

		BenAttack = NewAttack(AttackType.Default, "ben10_punch", 1.5f, 1f, 2f, 0f);
		BenSpecial = NewAttack(AttackType.SpecialA1, "ben10_kick_attack", 2f, 3f, 5f, 20f);
		BenData = NewData(100f, 60f, 10f, 5f, 10f, BenAttack, BenSpecial);
		BenPrefab = NewActor<Ben10Actor>("Ben10", CharacterType.Ben10, Ben10Layer.PlayerLayer, BenData, BenAttack, BenSpecial);
		Library.Characters[(int)CharacterType.Ben10 - 1] = BenPrefab;

		RookAttack = NewAttack(AttackType.Default, "rook_whip", 2f, 1f, 3f, 0f);
		RookSpecial = NewAttack(AttackType.SpecialA1, "rook_quick_slashes", 2f, 3f, 5f, 20f);
		RookData = NewData(120f, 50f, 8f, 10f, 10f);
		RookPrefab = NewActor<RookActor>("Rook", CharacterType.Rook, Ben10Layer.PlayerLayer, RookData, RookAttack, RookSpecial);
		Whip = ScriptableObject.CreateInstance<WeaponData>();
		Whip.Type = ProtoToolType.Whip;
		Whip.WeaponName = "whip";
		Whip.AttackList = new List<AttackData> { RookAttack, RookSpecial };
		RookPrefab.WeaponsList = new List<WeaponData> { Whip };
		RookPrefab.QuickSlashes = RookSpecial.AttackAnimation;
		Node(RookPrefab.gameObject, "whip");
		Library.Characters[(int)CharacterType.Rook - 1] = RookPrefab;

		EnemyAttack = NewAttack(AttackType.Default, "ant_bite", 1.5f, 1f, 2f, 0f);
		EnemyData = NewData(50f, 0f, 5f, 20f, 4f, EnemyAttack);
		Set(EnemyData, "m_xpCurve", new AnimationCurve(new Keyframe(1, 40), new Keyframe(25, 400)));
		EnemyPrefab = NewActor<CharacterActor>("AntE", EnemyType, Ben10Layer.EnemyLayer, EnemyData, EnemyAttack);
		EnemyPrefab.gameObject.AddComponent<Agent>();
		Library.Characters[(int)EnemyType - 1] = EnemyPrefab;

		BenCard = NewCard(CharacterType.Ben10, AttackType.SpecialA1, "ben_kick");
		RookCard = NewCard(CharacterType.Rook, AttackType.SpecialA1, "rook_slashes");
		HealthCard = NewConsumable(ConsumableCardType.Health, ConsumableID.Hp50, "hp50");
		ManaCard = NewConsumable(ConsumableCardType.Mana, ConsumableID.Mp100, "mp100");
		ReviveCard = NewConsumable(ConsumableCardType.Variant, ConsumableID.Revive, "revive");
		BoostCard = NewConsumable(ConsumableCardType.Boost, ConsumableID.Hp100, "defense_boost");
		BoostBuff = ScriptableObject.CreateInstance<DefenseBuff>();
		BoostBuff.Effect = Engine.CreatePrefab("defense_effect");
		BoostBuff.DefenseMultiplier = 2f;
		BoostBuff.Duration = 5f;
		BoostBuff.Repeat = 1;
		BoostBuff.Chance = 1f;
		BoostCard.Buff = BoostBuff;
	}

	/// <summary>
	/// An attack whose clip of p_name lasts half a second and hits (AttackWeak) at its middle.
	/// </summary>
	protected static AttackData NewAttack(AttackType p_type, string p_clip, float p_reach, float p_multiplier, float p_power, float p_manaCost)
	{
		AttackData attack = ScriptableObject.CreateInstance<AttackData>();
		attack.name = p_clip;
		attack.Type = p_type;
		attack.AttackAnimation = Clip(p_clip, 0.5f);
		attack.BuffList = new List<GameBuff>();
		attack.Reach = p_reach;
		attack.Multiplier = p_multiplier;
		attack.Power = p_power;
		attack.ManaCost = p_manaCost;
		attack.Cooldown = p_type == AttackType.Default ? 0f : 3f;
		attack.Impulse = 0f;
		return attack;
	}

	/// <summary>
	/// Stat curves flat over the levels but for the XP table; p_attacks is the attack list.
	/// </summary>
	protected static CharacterData NewData(float p_health, float p_mana, float p_strength, float p_defense, float p_speed, params AttackData[] p_attacks)
	{
		CharacterData data = ScriptableObject.CreateInstance<CharacterData>();
		Set(data, "m_healthCurve", new AnimationCurve(new Keyframe(1, p_health), new Keyframe(25, p_health * 3f)));
		Set(data, "m_manaCurve", new AnimationCurve(new Keyframe(1, p_mana), new Keyframe(25, p_mana * 2f)));
		Set(data, "m_strengthCurve", new AnimationCurve(new Keyframe(1, p_strength), new Keyframe(25, p_strength * 3f)));
		Set(data, "m_defenseCurve", new AnimationCurve(new Keyframe(1, p_defense), new Keyframe(25, p_defense)));
		Set(data, "m_speedCurve", new AnimationCurve(new Keyframe(1, p_speed), new Keyframe(25, p_speed)));
		data.AttackList = new List<AttackData>(p_attacks);
		return data;
	}

	/// <summary>
	/// A character prefab: its controller, clips, touch receiver and follower (heroes), the touch
	/// collider it is tapped by, and its attacks' hits fired on their clips' cues.
	/// </summary>
	protected static T NewActor<T>(string p_name, CharacterType p_type, int p_layer, CharacterData p_data, params AttackData[] p_attacks) where T : CharacterActor
	{
		GameObject go = Engine.CreatePrefab(p_name);
		go.layer = p_layer;
		CharacterController controller = go.AddComponent<CharacterController>();
		controller.radius = 0.5f;
		controller.height = 2f;
		controller.center = new Vector3(0f, 1f, 0f);
		Animation animation = go.AddComponent<Animation>();
		Add<SkinnedMeshRenderer>(go, "mesh").sharedMaterial = new Material();
		if (typeof(PlayerActor).IsAssignableFrom(typeof(T)))
		{
			go.AddComponent<TouchReceiver>();
			FollowCharacterBehaviour follow = go.AddComponent<FollowCharacterBehaviour>();
			follow.MinDistance = 2f;
			follow.MaxDistance = 6f;
			follow.PointsMinDistance = 1f;
		}
		T actor = go.AddComponent<T>();
		actor.Type = p_type;
		Set(actor, "m_data", p_data);
		actor.BuffList = new List<GameBuff>();
		actor.ExplorationSpeed = 6f;
		actor.IdleAnimation = Clip(p_name + "_idle", 1f, WrapMode.Loop);
		actor.CombatIdleAnimation = Clip(p_name + "_combat_idle", 1f, WrapMode.Loop);
		actor.RunAnimation = Clip(p_name + "_run", 1f, WrapMode.Loop);
		actor.DeathAnimation = Clip(p_name + "_death", 0.5f);
		actor.HitAnimation = Clip(p_name + "_hit", 0.3f);
		actor.ActionAnimation = Clip(p_name + "_action", 0.3f);
		Ben10Actor ben = actor as Ben10Actor;
		if (ben != null) ben.OmnitrixAnimation = Clip(p_name + "_omnitrix", 1f);

		AnimationScriptEvent events = go.AddComponent<AnimationScriptEvent>();
		events.Id = "hits";
		foreach (AttackData attack in p_attacks)
		{
			InvokeData hit = new InvokeData { Target = go, Script = typeof(T).Name, Method = "AttackWeak" };
			events.Events.Add(new AnimationScriptEventHandler { Clip = attack.AttackAnimation.name, Cue = attack.AttackAnimation.length / 2f, Event = hit });
		}

		// The touch collider: under the character itself for an enemy (what the heroes aim at); under
		// a holder on its own layer for a hero (what the other hero's tap is checked against).
		GameObject touch = Node(go, p_layer == Ben10Layer.EnemyLayer ? "touch" : "touch/collider");
		touch.layer = TouchLayer;
		if (touch.transform.parent != go.transform) touch.transform.parent.gameObject.layer = TouchLayer;
		touch.transform.localPosition = new Vector3(0f, 1f, 0f);
		touch.AddComponent<SphereCollider>().radius = 1f;
		touch.AddComponent<TouchCollider>().ActorLayer = 1 << p_layer;
		return actor;
	}

	protected static AnimationClip Clip(string p_name, float p_length, WrapMode p_wrap = WrapMode.Once)
	{
		return new AnimationClip { name = p_name, length = p_length, wrapMode = p_wrap };
	}

	static ConsumableCard NewConsumable(ConsumableCardType p_type, ConsumableID p_id, string p_sprite)
	{
		ConsumableCard card = ScriptableObject.CreateInstance<ConsumableCard>();
		card.Type = p_type;
		card.ID = p_id;
		card.Sprite = p_sprite;
		return card;
	}

	static AttackCard NewCard(CharacterType p_player, AttackType p_type, string p_sprite)
	{
		AttackCard card = ScriptableObject.CreateInstance<AttackCard>();
		card.Player = p_player;
		card.Type = p_type;
		card.Sprite = p_sprite;
		return card;
	}
	#endregion

	#region Building
	protected static T Add<T>(GameObject p_root, string p_path) where T : Component
	{
		return Node(p_root, p_path).AddComponent<T>();
	}

	static void Panel<TTween>(GameObject p_root, string p_path) where TTween : UITweener
	{
		Add<UIPanel>(p_root, p_path).gameObject.AddComponent<TTween>();
	}

	protected static void Set(object p_target, string p_field, object p_value)
	{
		Program.Set(p_target, p_field, p_value);
	}
	#endregion
}
