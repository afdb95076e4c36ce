/*
 * Runs the in-level scene: it builds and swaps the player's actors, moves the game from
 * exploration into battle, puzzle, treasure, challenge, miniboss or boss rooms, and turns touches
 * and hits into focus switches and effects. Actors are built once per character type by a
 * coroutine and cached in a dictionary that GetActor and the transformation methods draw from.
 * StartTransition records a pending state; Update waits for both characters to stop, commits the
 * mode, then waits for the camera before restoring input and HUD. Update also ticks the Omnitrix
 * cooldown, applies slow motion and reverts alien forms during exploration.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameView : OmniverseEntity, TouchReceiver.IHandler, IComparable<TouchReceiver.IHandler>
{
	#region GameView
	/// <summary>
	/// Orders handlers by Priority ascending: a handler with Priority 5 compares greater than one
	/// with 2, and equal priorities return 0.
	/// </summary>
	int IComparable<TouchReceiver.IHandler>.CompareTo (TouchReceiver.IHandler y) 
	{ 
		if (this.Priority == y.Priority)
		{
			return 0;
		}
		else if (this.Priority > y.Priority)	
		{
			return 1;
		}
		else									
		{
			return -1; 
		}
	}

	public TriggerView Trigger;
	public OrbitCamera Camera;
	public PlayerView Player;
	public ChallengeView Challenge;
	public ItemView Item;
	public GameCardView Card;
	public EnvironmentView Environment;
	public ProjectileView Projectile;
	public GameModes GameMode;
	public bool AutoTransform;
	public bool PlayerSpawned;

	/// <summary>
	/// Counts frames, not seconds: while positive, Update lowers it by one each frame and holds
	/// Time.timeScale at 0.01.
	/// </summary>
	private float m_stopTimer;
	#endregion

	#region Battle
	/// <summary>
	/// True for the four combat modes only; this decides whether Disengage hides the HUD and
	/// resurrects both characters, and whether the HUD is shown when a transition ends.
	/// </summary>
	public bool InBattle		
	{ 
		get { return 
			GameMode == GameModes.Battle || 
			GameMode == GameModes.Challenge || 
			GameMode == GameModes.Miniboss ||
			GameMode == GameModes.Boss;
		}
	}
	#endregion

	#region Transition
	/// <summary>
	/// Pending step of a room transition, set by StartTransition and advanced by Update; None means
	/// no transition is running.
	/// </summary>
	private TransitionStates m_transitionState;
	private enum TransitionStates
	{
		None,
		ToBattle,
		/// <summary>
		/// Mode is already committed and doors are locked; Update waits here for the camera move to
		/// finish before input and HUD come back.
		/// </summary>
		Engaging,
		ToExploration,
		ToTreasure,
		ToPuzzle,
		ToChallenge,
		ToMiniBoss,
		ToBoss,
	}
	#endregion

	/// <summary>
	/// Seconds left before the Omnitrix can be used again; set from the HUD's cooldown time on each
	/// form change and counted down in Update.
	/// </summary>
	private float m_omnitrixCooldownTimer;
	/// <summary>
	/// While set, SetInputActive returns early, so every touch receiver keeps whatever state it
	/// had.
	/// </summary>
	private bool m_inputLock;
	public bool InputStart;
	public bool IsOmnitrixInCooldown { get { return m_omnitrixCooldownTimer>0f; } }
	public bool IsInputLocked { get { return m_inputLock; } }

	/// <summary>
	/// One actor instance per character type, filled by UpdateActorInparts; entries destroyed by
	/// UpdateActors compare equal to null and are rebuilt on the next request.
	/// </summary>
	private Dictionary<CharacterType, PlayerActor> playerActors;

	void Start()
	{
		Environment = GetComponentInChildren<EnvironmentView>();

		GameMode = GameModes.Exploration;

		if(Camera != null)
			Camera.GetComponent<FramePlayersBehaviour>().enabled = false;

		m_timeScale = 1f;

		// Without a game controller the scene stops here: no level name banner, no achievement
		// notify and no actor preloading.
		if (application.Controller.Game == null) return;

		var levelName = Application.loadedLevelName;
		// Keeps the scene name from its first underscore on to build the localization key, so
		// scene names must contain an underscore; for example ship_1.1 becomes _1.1 and the key
		// levelName_1.1.
		levelName = levelName.Substring(levelName.IndexOf('_'));
		levelName = Localization.Localize("levelName" + levelName);
		if (application.UI != null) application.UI.Modal.ShowLevelName(levelName);

		// The achievement classes react only to specific event types, so a None event advances
		// none of them.
		application.Controller.Achievement.Notify(GameEventType.None);

		// Awake has already created the cache, so these builds can register; the Ben10 instance is
		// also the base form EndTransformation returns to.
		UpdateActor(CharacterType.Ben10);
		UpdateActor(CharacterType.Rook);
	}

	void Awake()
	{
		playerActors = new Dictionary<CharacterType, PlayerActor>();
	}

	/// <summary>
	/// Takes an actor already built and cached, activates it and places it under the Player
	/// transform at the given position and rotation.
	/// </summary>
	public void Spawn(PlayerActor p_actor, Transform p_location)
	{
		if (p_actor == null)
		{
			LogError("There is no Template to spawn!");
			return;
		}

		var newInstance = p_actor;
		newInstance.gameObject.SetActive(true);

		// Removes the suffix Unity appends to instantiated objects, so the instance name matches
		// the prefab's.
		newInstance.name = newInstance.name.Replace("(Clone)", string.Empty);
		newInstance.transform.parent = Player.transform;
		newInstance.SetPosition(p_location.position);
		newInstance.transform.rotation = p_location.rotation;
		newInstance.PlayAnimation(newInstance.IdleAnimation);

		// Every non-Rook actor, alien forms included, becomes the camera's follow target; spawning
		// Rook instead sets up the pause, options and HUD.
		if (newInstance.Type != CharacterType.Rook)
			Camera.GetComponent<FollowPlayerBehaviour>().Follow(newInstance);
		else
		{
			if (application.UI != null && application.UI.MainMenu != null)
			{
				var l = Application.loadedLevelName;
				// The pause button stays hidden while the RP tutorial is unplayed on the Ship1_1
				// or Forest2_1 scenes; everywhere else it is shown.
				if (!application.Controller.Profile.Data.PlayedRPTutorial && (l == OmniverseApplication.ToSceneName(LevelID.Ship1_1) || l == OmniverseApplication.ToSceneName(LevelID.Forest2_1)))
				{ }
				else
					application.UI.MainMenu.ShowPause(true);

				application.UI.MainMenu.ShowOptions(true);

				if (application.Controller.Profile.Data.PlayedTutorial)
				{
					application.UI.Hud.ShowPortraits();

					// HP bars take the fraction of current over maximum health.
					application.UI.Hud.Ben10Hp.Amount = application.Game.Player.Ben10.Health / application.Game.Player.Ben10.MaxHealth;
					application.UI.Hud.RookHp.Amount = application.Game.Player.Rook.Health / application.Game.Player.Rook.MaxHealth;
							
					application.UI.Hud.ToggleStats(4f);

					application.UI.Hud.ShowPullButton();
				}
			}
		}

		//set a target for Ben
		if (this.Player.Ben10 != null && this.Player.Rook != null && this.Player.Ben10.Type == CharacterType.Ben10)
		{
			// Each character follows the other; this runs only when both exist and the Ben10 slot
			// holds the base Ben10 form rather than an alien.
			this.Player.Ben10.GetComponent<FollowCharacterBehaviour>().Follow(this.Player.Rook);
			this.Player.Rook.GetComponent<FollowCharacterBehaviour>().Follow(this.Player.Ben10);

			// Focus moves to Ben10 only in exploration, so a spawn in another mode keeps the
			// current focus.
			if (this.GameMode == GameModes.Exploration)
				this.Player.Focus = this.Player.Ben10;
		}
	}

	/// <summary>
	/// Called from Update when a combat transition commits; with AutoTransform set, the Omnitrix
	/// activates before the room's doors lock.
	/// </summary>
	public void EngageBattle()
	{
		if (this.AutoTransform)
			Player.Ben10.ActivateOmnitrix();

		application.Game.Trigger.CurrentRoom.LockDoors();
	}

	/// <summary>
	/// Maps the equipped special trinket medal to its alien; None when no medal matches, which
	/// StartTransformation reads as no trinket bias.
	/// </summary>
	private CharacterType GetAlienFromTrinket()
	{
		switch(application.Controller.Profile.Data.CurrentBenSpecialTrinket)
		{
			case BenSpecialTrinketID.ArmodrilloMedal:
			{
				return CharacterType.Armodrillo;
			}
			case BenSpecialTrinketID.ArticguanaMedal:
			{
				return CharacterType.Articguana;
			}
			case BenSpecialTrinketID.BloxxMedal:
			{
				return CharacterType.Bloxx;
			}
			case BenSpecialTrinketID.CannonboltMedal:
			{
				return CharacterType.Cannonbolt;
			}
			case BenSpecialTrinketID.DiamondheadMedal:
			{
				return CharacterType.Diamondhead;
			}
			case BenSpecialTrinketID.EyeGuyMedal:
			{
				return CharacterType.EyeGuy;
			}
			case BenSpecialTrinketID.FeedbackMedal:
			{
				return CharacterType.Feedback;
			}
			case BenSpecialTrinketID.FourArmsMedal:
			{
				return CharacterType.FourArms;
			}
			case BenSpecialTrinketID.GravattackMedal:
			{
				return CharacterType.Gravattack;
			}
			case BenSpecialTrinketID.HeatblastMedal:
			{
				return CharacterType.Heatblast;
			}
			case BenSpecialTrinketID.KickinHawkMedal:
			{
				return CharacterType.KickinHawk;
			}
			case BenSpecialTrinketID.RathMedal:
			{
				return CharacterType.Rath;
			}
			case BenSpecialTrinketID.ShocksquatchMedal:
			{
				return CharacterType.Shocksquatch;
			}
			case BenSpecialTrinketID.SpidermonkeyMedal:
			{
				return CharacterType.Spidermonkey;
			}
			case BenSpecialTrinketID.WildvineMedal:
			{
				return CharacterType.Wildvine;
			}
			case BenSpecialTrinketID.XLR8Medal:
			{
				return CharacterType.XLR8;
			}
			default: 
			{
				return CharacterType.None;
			}
		}
	}

	/// <summary>
	/// Instantiates the actor 5000 units below the origin with its sound actions muted, keeps it
	/// active for five frames, then deactivates it. The cache entry is written before the first
	/// yield, so GetActor can return the instance at once.
	/// </summary>
	private IEnumerator UpdateActorInparts(CharacterType type)
	{
		// With no prefab nothing is stored, and GetActor for this type then throws
		// KeyNotFoundException.
		PlayerActor prefab = application.Resource.Get<PlayerActor>(type);
		
		if(prefab != null)
		{
			var Actor = UnityEngine.Object.Instantiate(prefab, (Vector3.down * 5000f), prefab.transform.rotation) as PlayerActor;
			Actor.transform.parent = this.Player.transform;
			playerActors[type] = Actor;

			PlaySoundAction[] soundActions = Actor.GetComponentsInChildren<PlaySoundAction>();
			foreach(var action in soundActions)
			{
				action.enabled = false;
			}

			for (int i = 0; i < 5; i++)
				yield return null;
			
			Actor.gameObject.SetActive(false);

			// Rook is handed to the player view only after it has been deactivated.
			if(type == CharacterType.Rook)
			{
				Player.SetRook(Actor as RookActor);
			}

			yield return null;

			// Sounds are re-enabled one frame after deactivation, so none of them plays during the
			// warm-up frames.
			foreach(var action in soundActions)
			{
				action.enabled = true;
			}

		}
	}
	/// <summary>
	/// Starts a build only when the type has no entry or its instance was destroyed; otherwise the
	/// cached actor is kept.
	/// </summary>
	public void UpdateActor(CharacterType type)
	{
		if (!playerActors.ContainsKey(type) || playerActors[type] == null)
		{
			this.StartCoroutine(UpdateActorInparts(type));
		}
	}
	/// <summary>
	/// Destroys cached actors whose type is not listed, sparing the current Ben10 and Rook
	/// instances, builds any listed type that is missing, then asks Unity to free unused assets.
	/// Destroyed entries stay in the dictionary and are rebuilt if requested later.
	/// </summary>
	public void UpdateActors(List<CharacterType> types)
	{
		foreach (var actor in playerActors.Values)
		{
			if (actor != application.Game.Player.Ben10 && actor != application.Game.Player.Rook && actor != null && !types.Contains(actor.Type))
			{
				UnityEngine.Object.Destroy(actor.gameObject);
			}
		}

		foreach (var type in types)
		{
			UpdateActor(type);
		}

		Resources.UnloadUnusedAssets();
	}
	/// <summary>
	/// Starting the coroutine runs it up to its first yield before StartCoroutine returns, so a new
	/// build has already stored its instance when this lookup runs.
	/// </summary>
	public PlayerActor GetActor(CharacterType type)
	{
		this.UpdateActor(type);
		return playerActors[type];
	}

	/// <summary>
	/// Starts the transformation. (from Omnitrix)
	/// </summary>
	public void StartTransformation()
	{
		// Remembers whether Ben10 had focus so focus can be given to the new form after the swap.
		bool isBen10Selected = this.Player.Focus == this.Player.Ben10;

		Ben10Actor currentAlien = this.Player.Ben10;
		this.Player.Ben10 = null;
		Transform transform = currentAlien.transform;
		Transform target = currentAlien.Target;
		// Mana carries over as a fraction: 30 of 60 gives 0.5, so a new form with 80 maximum mana
		// starts with 40.
		float ratio = currentAlien.Mana / currentAlien.MaxMana;
		int level = currentAlien.Level;
		currentAlien.gameObject.SetActive(false);
		// Candidates are the player's aliens minus the previous one, unless it is the only one, so
		// the same alien is not drawn twice in a row when there is a choice.
		List<CharacterType> all = new List<CharacterType>(this.Player.Aliens);
		if(all.Count>1) all.Remove(this.Player.LastAlien);
		PlayerActor newInstance = null;
		// With a medal equipped, a draw at or below 0.75 (about three in four) picks the medal's
		// alien, even if it was the last one; otherwise one candidate is picked uniformly, the
		// integer Range excluding Count.
		if(GetAlienFromTrinket() != CharacterType.None && UnityEngine.Random.Range(0f,1f) <= 0.75f)
		{
			newInstance = GetActor(GetAlienFromTrinket());
		}
		else
		{
			newInstance = GetActor(all[UnityEngine.Random.Range(0, all.Count)]);
		}
		Vector3 pos = transform.position;
		// Lifts the old form's own transform 0.2 units, and that transform then serves as the
		// spawn point for the new form.
		pos.y += 0.2f;
		transform.position = pos;
		this.Spawn(newInstance, transform);
		this.Player.LastAlien = newInstance.Type;
		if(isBen10Selected)
		{
			this.Player.Focus = this.Player.Ben10;
		}
		this.Player.Ben10.Target = target;
		this.Player.Ben10.ResetMoveTarget();
		// Level and target carry over from the old form.
		this.Player.Ben10.SetLevel(level);
		this.Player.Ben10.Mana = this.Player.Ben10.MaxMana * ratio;
		this.Player.Ben10.Ressurect(1f);

		// A form with an entry animation is invincible and in the Custom state for the clip's
		// length, then goes back to Idle; the delayed callback quits if the clip is gone by then.
		if(this.Player.Ben10.EnterBattleAnimation)
		{
			this.Player.Ben10.Invincible = true;
			this.Player.Ben10.PlayAnimation(this.Player.Ben10.EnterBattleAnimation);
			this.Player.Ben10.CurrentState = CharacterState.Custom;
			Utils.InvokeLater(this.Player.Ben10.EnterBattleAnimation.length, delegate {
				if(this.Player.Ben10.EnterBattleAnimation == null) return;
				this.Player.Ben10.CurrentState = CharacterState.Idle;
				this.Player.Ben10.Invincible = false;
				this.Player.Ben10.GetComponentInChildren<Animation>().Stop(this.Player.Ben10.EnterBattleAnimation.name);
			});
		}

		// With OmniLink on, one of the new form's sonic clips, chosen at random, is played.
		if (application.Controller.Profile.Data.OmniLink && Player.Ben10.OmniLinkSonicEffects != null && Player.Ben10.OmniLinkSonicEffects.Length > 0)
		{
			AudioClip effect = Player.Ben10.OmniLinkSonicEffects[UnityEngine.Random.Range(0, Player.Ben10.OmniLinkSonicEffects.Length)];
			this.Environment.Effect.PlaySound(effect, 1f);
		}

		// The cooldown starts only when the UI and card data exist; without them no cooldown
		// follows this swap.
		if (application.UI != null && application.Game.Card != null)
		{
			application.UI.Hud.ChangeOmnitrixIcon(application.Game.Card.GetAlienCard(Player.Ben10.Type));
			m_omnitrixCooldownTimer = application.UI.Hud.OmnitrixCooldownTime;
		}
		// Buffs are carried over by assigning the old form's BuffList to the new form.
		this.Player.Ben10.BuffList = currentAlien.BuffList;
	}
	
	/// <summary>
	/// Ends the transformation. (back to Ben)
	/// </summary>
	public void EndTransformation()
	{
		// Returns while the current form is mid-morph, so a repeated call during the morph does
		// nothing.
		if(this.Player.Ben10.CurrentState == CharacterState.Morph) return;
		bool isBen10Selected = this.Player.Focus == this.Player.Ben10;
		
		Environment.Effect.MorphStart(Player.Ben10);
		
		Ben10Actor currentAlien = this.Player.Ben10;
		Transform transform = currentAlien.transform;
		Transform target = currentAlien.Target;
		float healthRatio = currentAlien.Health / currentAlien.MaxHealth;
		float ratio = currentAlien.Mana / currentAlien.MaxMana;
		
		this.Player.Ben10 = null;
		currentAlien.gameObject.SetActive(false);
		
		// The target form is always the cached base Ben10 actor.
		PlayerActor newInstance = GetActor(CharacterType.Ben10);
		
		Vector3 pos = transform.position;
		pos.y += 0.2f;
		transform.position = pos;
		this.Spawn(newInstance, transform);
		this.Player.Ben10.CurrentState = CharacterState.Idle;
		if(isBen10Selected)
		{
			this.Player.Focus = this.Player.Ben10;
		}
		this.Player.Ben10.Target = target;
		this.Player.Ben10.ResetMoveTarget();
		this.Player.Ben10.Mana = ratio * this.Player.Ben10.MaxMana;
		// Unlike mana, which keeps its ratio, health is reset to the maximum.
		this.Player.Ben10.Health = this.Player.Ben10.MaxHealth;
		if (application.UI != null && application.Game.Card != null)
		{
			application.UI.Hud.ChangeOmnitrixIcon(application.Game.Card.GetAlienCard(Player.Ben10.Type));
			m_omnitrixCooldownTimer = application.UI.Hud.OmnitrixCooldownTime;
		}
		this.Player.Ben10.BuffList = currentAlien.BuffList;
	}

	/// <summary>
	/// Disengages battles, resets HP.
	/// </summary>
	public void Disengage()
	{
		// The room is captured now so the call 10 seconds later acts on this room even if
		// CurrentRoom changes meanwhile; this runs even when already exploring.
		var roomToDisable = this.Trigger.CurrentRoom;
		Utils.InvokeLater(10f, delegate {
			roomToDisable.EnableAnimationScriptEvents(false);
		});
		if (GameMode == GameModes.Exploration) return;

		DebugLog("Disengaging!");

		// Only combat modes hide the HUD and resurrect both characters with 0; puzzle and treasure
		// rooms skip this.
		if (InBattle)
		{
			if (application.UI && application.UI.Hud != null){
				application.UI.Hud.Hide();
				application.UI.Hud.ToggleStats(2f);
			}

			Player.Ben10.Ressurect(0f);
			Player.Rook.Ressurect(0f);
		}

		GameMode = GameModes.Exploration;

		application.Game.Camera.View.ResetAllBanners();

		// Input comes back before the cameras switch, but only if the input lock is off.
		SetInputActive(true);
		SetRoomCameraActive(false);
		SetExplorationCameraActive(true);

		application.Game.Trigger.HideTimer();
		application.Game.Player.Rook.CurrentState = CharacterState.Idle;

		// Achievements get an ExploreRoom event each time a non-exploration room is left.
		application.Controller.Achievement.Notify(GameEventType.ExploreRoom);

		//remove battle specific stuff
		application.Game.Player.Ben10.RemoveBuff<XpBuff>();
		application.Game.Player.Rook.RemoveBuff<XpBuff>();
	}

	public void SetInputLock(bool p_lock) 
	{
		m_inputLock = p_lock;
	}

	/// <summary>
	/// In exploration only the focused character takes touches; in any other mode both do. Nothing
	/// changes if either character is missing or the input lock is on.
	/// </summary>
	public void SetInputActive(bool p_activate)
	{
		if (Player.Ben10 == null) return;
		if (Player.Rook == null) return;

		if (m_inputLock) return;	// Dont allow changes

		if (GameMode == GameModes.Exploration){
			Player.Ben10.GetComponent<TouchReceiver>().enabled = p_activate && Player.Focus == Player.Ben10;
			Player.Rook.GetComponent<TouchReceiver>().enabled = p_activate && Player.Focus == Player.Rook;
		}else{
			Player.Ben10.GetComponent<TouchReceiver>().enabled = p_activate;
			Player.Rook.GetComponent<TouchReceiver>().enabled = p_activate;
		}

		GetComponent<TouchReceiver>().enabled = p_activate;

		if (p_activate)
			Environment.Effect.LeaderFeedback(Player.Focus.transform.position);

		Player.Ben10.ResetMoveTarget();
		Player.Rook.ResetMoveTarget();
		
		// Only Ben10's random sound actions follow the input state; Rook's are left unchanged.
		PlayRandomSoundAction[] random_audio_actions = Player.Ben10.GetComponentsInChildren<PlayRandomSoundAction>();
		foreach(var action in random_audio_actions)
		{
			action.enabled = p_activate;
		}
	}

	public void SetExplorationCameraActive(bool p_activate)
	{
		// When active, the unfocused character follows the focused one and the camera follows the
		// player.
		Player.Ben10.GetComponent<FollowCharacterBehaviour>().enabled = p_activate && Player.Focus != Player.Ben10;
		Player.Rook.GetComponent<FollowCharacterBehaviour>().enabled = p_activate && Player.Focus != Player.Rook;
		Camera.GetComponent<FollowPlayerBehaviour>().enabled = p_activate;
	}

	public void SetRoomCameraActive(bool p_activate)
	{
		Camera.GetComponent<FramePlayersBehaviour>().enabled = p_activate;
	}

	/// <summary>
	/// Resets the position of the follower if switching exploration to combat (or back)
	/// </summary>
	public void AlignFollower()
	{
		// Input and both camera behaviours are switched off so the scripted moves below are not
		// overridden.
		SetInputActive(false);
		SetRoomCameraActive(false);
		SetExplorationCameraActive(false);
		
		var currentRoom = application.Game.Trigger.CurrentRoom;
		
		// Move Camera
		if (currentRoom != null)
		{
			var focusPoint = currentRoom.Focus;
			if (focusPoint != null)
			{
				Camera.View.MoveCamera(focusPoint, false);
			}
			
		}
		
		this.Player.Ben10.GetComponent<FollowCharacterBehaviour>().enabled = this.Player.Rook.GetComponent<FollowCharacterBehaviour>().enabled = false;
		this.Player.Ben10.ResetMoveTarget();
		this.Player.Rook.ResetMoveTarget();
		
		// The focused character steps 2 units toward the room's position: standing at (0,0,10)
		// with the room at (0,0,0), its move target becomes (0,0,8).
		this.Player.Focus.MoveTarget = this.Player.Focus.transform.position + (this.Trigger.CurrentRoom.transform.position - this.Player.Focus.transform.position).normalized * 2.0f;
		
		if(this.Player.Focus == this.Player.Ben10)
		{
			// The other character aims 1.5 units to the right of the leader's target, using the
			// leader's current facing.
			this.Player.Rook.MoveTarget = this.Player.Ben10.MoveTarget + this.Player.Ben10.transform.right * 1.5f;
			this.Player.Rook.CurrentState = this.Player.Rook.CharacterStateIdle;
		}
		else
		{
			this.Player.Ben10.MoveTarget = this.Player.Rook.MoveTarget + this.Player.Rook.transform.right * 1.5f;
			this.Player.Ben10.CurrentState = this.Player.Ben10.CharacterStateIdle;
		}
	}

	public void ToBattle()
	{
		this.StartTransition(GameModes.Battle);
	}

	public void ToTreasure()
	{
		this.StartTransition(GameModes.Treasure);
	}

	public void ToPuzzle()
	{
		this.StartTransition(GameModes.Puzzle);
	}

	public void ToChallenge()
	{
		this.StartTransition(GameModes.Challenge);
	}

	public void ToBoss()
	{
		this.StartTransition(GameModes.Boss);
	}

	public void ToMiniBoss()
	{
		// Miniboss is the only transition here without a room banner.
		this.StartTransition(GameModes.Miniboss, false);
	}

	/// <summary>
	/// Does nothing when already in the requested mode; otherwise it aligns both characters, sets
	/// the pending state and blocks their touches, and Update finishes the switch. A mode without a
	/// case below, such as Exploration, aligns and blocks touches but sets no pending state.
	/// </summary>
	public void StartTransition(GameModes p_mode, bool p_roomBanner = true)
	{
		if (GameMode == p_mode) return;

		AlignFollower();
		if (p_roomBanner) 
			Camera.View.ActivateRoomBanner(p_mode);

		switch(p_mode)
		{
			case GameModes.Battle:
				m_transitionState = TransitionStates.ToBattle;
				break;
			case GameModes.Puzzle:
				m_transitionState = TransitionStates.ToPuzzle;
				break;
			case GameModes.Treasure:
				m_transitionState = TransitionStates.ToTreasure;
				break;
			case GameModes.Challenge:
				m_transitionState = TransitionStates.ToChallenge;
				break;
			case GameModes.Miniboss:
				m_transitionState = TransitionStates.ToMiniBoss;
				break;
			case GameModes.Boss:
				m_transitionState = TransitionStates.ToBoss;
				break;
		}

		application.Game.Player.Ben10.GetComponent<TouchReceiver>().BlockAllTouches();
		application.Game.Player.Rook.GetComponent<TouchReceiver>().BlockAllTouches();
	}

	/// <summary>
	/// Places the hit effect halfway from the target's centre to its controller radius, on the
	/// attacker's side; with radius 1 that is 0.5 units from the centre. If both centres coincide,
	/// it is the target's centre.
	/// </summary>
	Vector3 GetParticlePosition(CharacterActor p_attacker, CharacterActor p_attacked)
	{
		Vector3 a = p_attacker.CenterPosition;
		Vector3 d = p_attacked.CenterPosition;
		
		Vector3 vec = a - d;
		Vector3 pos = d + vec.normalized * p_attacked.controller.radius  * 0.5f;

		return pos;
	}

	/// <summary>
	/// Applies every buff of the attacker's current attack data to the target, then spawns that
	/// attack's own hit particle if it has one, or else a generic effect chosen by intensity; area
	/// attacks play at the attacker's position.
	/// </summary>
	public void OnAttack(CharacterActor p_attacker, CharacterActor p_attacked, EffectType p_intensity)
	{
		Vector3 pos = GetParticlePosition(p_attacker, p_attacked);

		var currentAttackData = p_attacker.CurrentAttackData;
		
		GameEffect specialEffect = null;
		if (currentAttackData)
		{
			specialEffect = p_attacker.CurrentAttackData.HitParticle;

			for (int i = 0; i < currentAttackData.BuffList.Count; i++)
			{
				p_attacked.AddBuff(currentAttackData.BuffList[i]);
			}
		}

		if (specialEffect != null)
		{
			var obj = UnityEngine.Object.Instantiate(specialEffect) as GameEffect;
			obj.transform.position = pos;
		}
		else
		{
			switch (p_intensity)
			{
			case EffectType.EnemyHit:
				application.Game.Environment.Effect.GenericHit(pos);
				break;
			case EffectType.PlayerWeakHit:
				application.Game.Environment.Effect.PlayerWeakHit(pos);
				break;
			case EffectType.PlayerMediumHit:
				application.Game.Environment.Effect.PlayerMediumHit(pos);
				break;
			case EffectType.PlayerStrongHit:
				application.Game.Environment.Effect.PlayerStrongHit(pos);
				break;
			case EffectType.AreaAttack:
				application.Game.Environment.Effect.PlayerAreaHit(p_attacker.transform.position);
				break;
			case EffectType.Heal:
				application.Game.Environment.Effect.Play(EffectType.Heal, pos);
				break;
			}			
		}

		// Only player targets count the reaction to their attacker.
		if (p_attacked is PlayerActor)
			((PlayerActor)p_attacked).CountReaction(p_attacker);
	}

	void Update()
	{
		// Nothing below runs, cooldown, transitions and time scale included, until PlayerSpawned
		// is set.
		if (!PlayerSpawned) return;

		#region Cooldown
		if (m_omnitrixCooldownTimer > 0f)
		{
			m_omnitrixCooldownTimer -= Time.deltaTime;
			// Clamped at zero so the HUD fraction never goes negative; 1.5 s left of a 3 s
			// cooldown shows 0.5.
			if (m_omnitrixCooldownTimer <= 0f) m_omnitrixCooldownTimer = 0f;

			application.UI.Hud.OmnitrixCooldown = m_omnitrixCooldownTimer / application.UI.Hud.OmnitrixCooldownTime;
		}
		#endregion

		switch (m_transitionState)
		{
			case TransitionStates.None: break;
			case TransitionStates.ToBattle:
			case TransitionStates.ToTreasure:
			case TransitionStates.ToPuzzle:
			case TransitionStates.ToChallenge:
			case TransitionStates.ToMiniBoss:
			case TransitionStates.ToBoss:
			{
				// The mode changes only once both characters have stopped; combat modes go through
				// EngageBattle, while puzzle and treasure only lock the doors.
				if (!Player.Ben10.IsMoving && !Player.Rook.IsMoving) 
				{
					switch (m_transitionState)
					{
						case TransitionStates.ToChallenge: EngageBattle(); GameMode = GameModes.Challenge; break;
						case TransitionStates.ToMiniBoss: EngageBattle(); GameMode = GameModes.Miniboss; break;
						case TransitionStates.ToBoss: EngageBattle(); GameMode = GameModes.Boss; break;
						case TransitionStates.ToBattle: EngageBattle(); GameMode = GameModes.Battle; break;
						case TransitionStates.ToPuzzle: application.Game.Trigger.CurrentRoom.LockDoors(); GameMode = GameModes.Puzzle; break;
						case TransitionStates.ToTreasure: application.Game.Trigger.CurrentRoom.LockDoors(); GameMode = GameModes.Treasure; break;
					}					

					m_transitionState = TransitionStates.Engaging;
				}

			}break;
			case TransitionStates.Engaging:
			{
				// Room camera framing is skipped for minibosses; input and, in combat modes, the
				// HUD come back only after the camera stops.
				if (Camera.View.IsMovementFinished)
				{
					if (GameMode != GameModes.Miniboss) SetRoomCameraActive(true);
					SetInputActive(true);
					
					if (application.UI && application.UI.Hud != null && InBattle)
					{
						application.UI.Hud.Show();
					}

					m_transitionState = TransitionStates.None;
				}
			}break;
		}

		#region Transformation
		if (Player != null)
		{
			// Without a Ben10 form the rest of Update, time scale and achievement check included,
			// is skipped this frame.
			if (Player.Ben10 == null) return;

			// Any alien form reverts to Ben10 on the first frame in exploration.
			if (GameMode == GameModes.Exploration && this.Player.Ben10.Type != CharacterType.Ben10)
				EndTransformation();
		}
		#endregion

		// While the stop counter is positive, time runs at 1% speed; afterwards the scale from
		// SetTimeScale applies.
		if (m_stopTimer > 0f){
			Time.timeScale = 0.01f;
			m_stopTimer--;
		}else{
			Time.timeScale = m_timeScale;
		}

		#region Omnitrix Achievement
		// Sends FinishTutorial once per GameView, on the first frame both characters exist outside
		// the ship_1.1 level.
		if (!m_achieved 
		    && application.CurrentLevelName != "ship_1.1" 
		    && Player != null && 
		    Player.Ben10 != null && 
		    Player.Rook != null)
		{
			m_achieved = true;
			application.Controller.Achievement.Notify(GameEventType.FinishTutorial);
		}
		#endregion
	}

	/// <summary>
	/// Scale Update applies when no stop is active; touch down and touch up reset it to 1.
	/// </summary>
	private float m_timeScale = 1f;
	public void SetTimeScale(float p_scale)
	{
		m_timeScale = p_scale;
	}

	/// <summary>
	/// Ignores touches over UI or while the battle pause screen is up; otherwise restores normal
	/// speed and switches focus if the touch hits the unfocused character's collider.
	/// </summary>
	public void OnTouchDown(Vector2 p_position)
	{
		if (application.UI != null && application.UI.IsMouseOver) 
			return;

		if (application.UI != null && application.UI.Modal.BattlePauseScreen.gameObject.activeInHierarchy)
			return; 

		m_timeScale = 1f;

		if (Player.Ben10 == null || Player.Rook == null)
			return;

		if (Player.Ben10 == null || Player.Rook == null)
			return;
		
		if(!Player.Ben10.gameObject.activeInHierarchy || !Player.Rook.gameObject.activeInHierarchy)
			return;
		
		if ((Player.Ben10 != Player.Focus && Player.Ben10.TouchCollider.IsTargeted(p_position)) || 
		    (Player.Rook != Player.Focus && Player.Rook.TouchCollider.IsTargeted(p_position)))
		{
			Player.SwitchFocus();
		}
	}

	public void OnHold(Vector2 p_firstPosition, Vector2 p_position)
	{}

	/// <summary>
	/// Ends slow motion on release unless the battle pause screen is showing.
	/// </summary>
	public void OnTouchUp(List<Vector2> p_gestures)
	{
		if (application.UI.Modal.BattlePauseScreen.gameObject.activeInHierarchy)
			return;

		m_timeScale = 1f;
	}

	#region TouchReceiver.IHandler implementation
		/// <summary>
		/// Value CompareTo uses to order touch handlers.
		/// </summary>
		public int Priority { get { return this.m_Priority; } set { this.m_Priority = value; } }
		private int m_Priority;
	#endregion
	
	/// <summary>
	/// Set after FinishTutorial is sent, so Update sends it only once.
	/// </summary>
	private bool m_achieved;
}
