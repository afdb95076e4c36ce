/*
 * Runs one game character as a state machine over CharacterState. The FSM override picks the next
 * state from health, distance to the target, attack cooldowns and whether an animation is still
 * playing. OnStateChange starts the animation for a state the character has just entered, and
 * Process does the work of the current state, such as running toward MoveTarget or finishing an
 * attack. Setting Target resets the current attack to the default one and resolves the target's
 * actor, and the reach checks measure the gap between the two characters' collider surfaces.
 * Damage comes from Attack, AttackArea and a capsule sweep that Update can repeat while an
 * animation plays. Update and a once-per-second room check also set health to zero for characters
 * that keep falling or end up walled off.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ArabicSupport;
using jaldatec.component;

/// <summary>
/// The generic argument fixes the state enum used by CurrentState, FSM and OnStateChange.
/// </summary>
public class CharacterActor: ActorFSM<CharacterState>
{
	public CharacterType	Type;

	[SerializeField]
	protected CharacterData	m_data;

	[SerializeField]
	protected CharacterData	m_dataWeb;

	/// <summary>
	/// Backs CurrentAttackData. A null value means no attack is chosen, and Reach and
	/// CheckAttackState then fall back to m_defaultAttack.
	/// </summary>
	public AttackData m_currentAttackData;

	/// <summary>
	/// Holds instantiated copies made by AddBuff, with at most one buff of each concrete type;
	/// destroyed entries are pruned in UpdateBuff.
	/// </summary>
	public List<GameBuff>	BuffList;

	protected	float				m_strength	= 1;		// Strength multiplier
	protected	float				m_defense	= 1;		// Defense multiplier
	protected	float				m_speed		= 1;		// Speed multiplier

	public		float				deathTimer	= 0.3f;

	/// <summary>
	/// Update uses these two to count how long the height keeps dropping; any frame where the
	/// character does not go lower resets the count.
	/// </summary>
	private		float				m_elapsedTime;
	private		float				m_lastHeight;

	protected Transform				m_target;					// Target
	public		CharacterActor		TargetActor;				// Target's actor
	public		Vector3				MoveTarget;					// Move target
	public		Transform			MoveHelper;					// Move helper - used for detecting collisions ahead
	/// <summary>
	/// Refreshed by the Target setter with the Target component found under the current target, and
	/// cleared when the target changes.
	/// </summary>
	private		Target				m_cachedTarget;
	/// <summary>
	/// This character's own Target component, found in Awake; when it is Active it overrides
	/// CenterPosition and ColliderRadius.
	/// </summary>
	private		Target				m_thisCenterTarget;

	/// <summary>
	/// Zero means not computed yet; ColliderRadius fills it on first read and keeps that value
	/// afterwards.
	/// </summary>
	private		float				m_colliderRadius;
	
	public		float				ExplorationSpeed;	// Exploration movement speed
	public		int					Level;				// Level
	
	public		AnimationClip		IdleAnimation;
	public		AnimationClip		CombatIdleAnimation;
	public		AnimationClip		RunAnimation;
	public		AnimationClip		DeathAnimation;
	public		AnimationClip		HitAnimation;
	public		AnimationClip		ActionAnimation;
	public		AnimationClip		EnterBattleAnimation;

	public		TintController		Tint;
	public		bool				Invincible;
	public		int					BonusScore;

	public Transform				EscapeTargetOnDeath;
	public bool						TeleportOnDeath;

	/// <summary>
	/// The attack of type Default, found in Awake. It is the fallback whenever the current attack
	/// ends, is missing or is cooling down.
	/// </summary>
	protected	AttackData			m_defaultAttack;
	/// <summary>
	/// Used by the Run state to detect being stuck: m_stuckTime grows while the position changes by
	/// less than 0.01 per tick.
	/// </summary>
	private		Vector3				m_lastPosition;
	private		float				m_stuckTime;
    /// <summary>
    /// Local position of the "move" child at the previous AnimationMove; Vector3.zero means unset,
    /// so the next sample becomes the baseline.
    /// </summary>
    protected   Vector3             m_lastAnimationPosition;
	
	private		bool				m_push;

	private		float				m_attackDuration;
	/// <summary>
	/// Set by SetAttack and cleared by CancelAttack; it makes NextAttack keep attacking the same
	/// target while it stays in reach.
	/// </summary>
	private		bool				m_continuousAttack;

	/// <summary>
	/// Set by AttackUsingCollider and cleared by StopAttackUsingCollider. A rate above zero makes
	/// Update repeat the capsule sweep every rate seconds until the clip stops or passes the final
	/// frame.
	/// </summary>
	private		float				m_colliderHitRate;
	private		float				m_colliderHitTimer;
	private		CapsuleCollider		m_colliderHit;
	private		AnimationClip		m_currentSpecialAttackAnimation;
	private		int					m_colliderHitFinalFrame;
	
	private SkinnedMeshRenderer			m_mesh;
	
	private		bool				m_playedDeathEffect;
	/// <summary>
	/// Gathered once in Awake. SetActiveAnimationScriptEvent enables only those components whose Id
	/// parses to the chosen number.
	/// </summary>
	private		AnimationScriptEvent[]	animEvents;

	/// <summary>
	/// One sphere tested by a capsule sweep, kept so OnDrawGizmos can show it.
	/// </summary>
	class Draw
	{
		public Vector3 Position;
		public float Radius;
	}
	
	/// <summary>
	/// Created on the first sweep; entries are added and never removed here.
	/// </summary>
	private List<Draw> Draws;
	
	public CharacterData Data
	{
        // Writes Level into the data object on every read, so anything computed from Data sees
        // this actor's current level.
        get { m_data.Level = Level; return m_data; }
		set { m_data = value; }
	}

	public AttackData CurrentAttackData
	{
		get { return m_currentAttackData; }
		set { m_currentAttackData = value; }
	}
	
	public Transform Target
	{
		get { return m_target; }
		set
		{
            // Any assignment, including null or the same target, resets the attack to the default
            // and selects animation event set 1.
            CurrentAttackData = m_defaultAttack;
            SetActiveAnimationScriptEvent(1);
			
			m_cachedTarget = null;
			
			// A character in the middle of an Attack drops back to idle because the attack was
			// aimed at the old target.
			if ( CurrentState == CharacterState.Attack )
			{
				CurrentState = CharacterStateIdle;
			}

			m_target = value;
			
			// A character busy with an Action keeps no new target: it is cleared, and the else
			// branch below nulls TargetActor.
			if ( CurrentState == CharacterState.Action )
			{
				m_target = null;
				CurrentState = CharacterStateIdle;
			}
			
			if ( m_target != null )
			{
				m_cachedTarget = m_target.GetComponentInChildren<Target>();
				
				// The actor is taken from the transform itself or, failing that, from the Owner of
				// a Target component under it. This way, aiming at a hit-zone child still finds
				// the character.
				TargetActor = m_target.GetComponent<CharacterActor>();
				if ( TargetActor == null )
				{
					Target cachedTarget = m_cachedTarget;
					if ( cachedTarget != null )
					{
						TargetActor = cachedTarget.Owner;
					}
				}
			}
			else
			{
				TargetActor = null;
			}
		}
	}

	public Vector3 MoveDirection
	{
		// Rewrites MoveTarget on each read. Once reached it collapses to this position, giving a
		// zero vector; with a target not yet reached it chases the target; with no target it keeps
		// a MoveTarget set elsewhere. The y is flattened, so at (0,0,0) with the target at (3,5,4)
		// the result is (3,0,4), magnitude 5.
		get
		{	if ( HasReached )
				MoveTarget = transform.position;
			else if ( Target != null )
				MoveTarget = Target.position;

			MoveTarget.y = transform.position.y;
			return MoveTarget - transform.position;
		}
	}

	public bool HasReached
	{
		get
		{
			if ( Target == null )
				return false;
		
			// Reading Reach can clear Target when there is no default attack, which is why Target
			// is tested again after it and after IsTargetAction.
			float reach = Reach;
			
			if ( Target == null )
				return false;
			
			// Action targets need contact rather than attack range, so reach drops to zero.
			if ( IsTargetAction )
			{
				reach = 0;
			}
			
			if ( Target == null )
				return false;

			Vector3 target;
			Vector3 dir;
			Vector3 center;
			Collider col;
			if ( TargetActor == null )
			{
				target = Target.position;
				center = CenterPosition;

				target.y = center.y = transform.position.y;
			
				// Moves this center toward the target by the controller radius, then snaps the
				// target point to the nearest point on its collider bounds.
				dir = (center - target).normalized;
				
				center += -dir * controller.radius;
				
				col = Target.collider;
				if ( col == null )
				{
					col = Target.GetComponent<Collider>();
				}
				if ( col == null )
				{
					col = Target.GetComponentInChildren<Collider>();
				}
				if ( col != null )
				{
					Vector3 point = center;
					point.y = target.y;
					
					target = col.ClosestPointOnBounds (point);
					
					target.y = transform.position.y;
				}
				
				Debug.DrawLine(center, target);
				// Without a collider the target point is the pivot, so one unit of slack is
				// allowed instead of half a unit.
				return Vector3.Distance(target, center) <= reach+(col == null ? 1f : 0.5f);
			}
			
			Vector3 targetCenter = TargetCenter;
			Vector3 centerPosition = CenterPosition;

			targetCenter.y = centerPosition.y;
			
			// Both centers are pushed to their surfaces facing each other, so the test measures
			// the gap. For example, centers 4 apart with radii 0.5 and 1 leave 2.5, which passes
			// with reach 2 because 2.5 <= 2 + 0.5. Any gap of 1 or less also passes.
			Vector3 direction = (centerPosition - targetCenter).normalized;
			
			centerPosition += -direction * ColliderRadius;
			targetCenter += direction * TargetColliderRadius;
			
			if ( this is PlayerActor )
			{
				Debug.DrawLine(centerPosition, targetCenter);
			}
			
			return Vector3.Distance(targetCenter, centerPosition) <= reach + 0.5f || Vector3.Distance(targetCenter, centerPosition) <= 1.0f;
		}
	}

	/// <summary>
	/// Uses the same surface-to-surface gap as the actor branch of HasReached, but with one extra
	/// unit of reach. It has no case for Action targets or targets without an actor. With the 2.5
	/// gap above, reach 1 already passes (2.5 &lt;= 1 + 1 + 0.5).
	/// </summary>
	public bool HasReachToAttack			// For attacking
	{
		get
		{
			if ( Target == null )
				return false;
				
			float reach = Reach + 1;

			Vector3 targetCenter = TargetCenter;
			Vector3 centerPosition = CenterPosition;

			targetCenter.y = centerPosition.y;
			
			Vector3 direction = (centerPosition - targetCenter).normalized;
			
			centerPosition += -direction * ColliderRadius;
			targetCenter += direction * TargetColliderRadius;
			
			return Vector3.Distance(targetCenter, centerPosition) <= reach + 0.5f || Vector3.Distance(targetCenter, centerPosition) <= 1.0f;
		}
	}
	
	private Vector3 TargetCenter
	{
		// Prefers an active Target component on the target, then the target actor's
		// CenterPosition, then the plain transform position; Vector3.zero when there is no target.
		get
		{
			if ( Target == null ) return Vector3.zero;
			
			Target cachedTarget = m_cachedTarget;
			if ( cachedTarget != null && cachedTarget.Active )
			{
				return cachedTarget.transform.position;
			}
			if ( TargetActor != null )
			{
				return TargetActor.CenterPosition;
			}

			return Target.position;
		}
	}
	
	private float TargetColliderRadius
	{
		get
		{
			if ( Target == null ) return 0;
			
			Target cachedTarget = m_cachedTarget;
			if ( cachedTarget != null && cachedTarget.Active )
			{
				// The cast requires the target's Target component to carry a CapsuleCollider.
				// Plain transforms without an actor count as radius 1.
				return ((CapsuleCollider)cachedTarget.collider).radius;
			}
			if ( TargetActor != null )
			{
				return TargetActor.ColliderRadius;
			}

			return 1;
		}
	}
	
	public Vector3 CenterPosition
	{
		get
		{
			// Uses its own active Target component if present, otherwise the pivot's x and z at
			// the height of the skinned mesh bounds center.
			if ( m_thisCenterTarget != null && m_thisCenterTarget.Active )
			{
				return m_thisCenterTarget.transform.position;
			}

			Vector3 pos = transform.position;
			pos.y = GetMeshCenter().y;
			return pos;
		}
	}
	
	public float ColliderRadius
	{
		get
		{
			if ( m_colliderRadius == 0 )
			{
				if ( m_thisCenterTarget != null && m_thisCenterTarget.Active )
				{
					m_colliderRadius = ((CapsuleCollider)m_thisCenterTarget.collider).radius;
				}
				else
				{
					m_colliderRadius = controller.radius;
				}
			}
			
			return m_colliderRadius;
		}
	}

	public float Strength
	{
		get {
			// Non-player characters use the tutorial monster strength until the profile records
			// that the tutorial has been played.
			if (application && application.Controller && application.Controller.Profile && application.Controller.Profile.Data && !(this is PlayerActor) && !application.Controller.Profile.Data.PlayedTutorial)
		{
				return application.Controller.Profile.TutorialMonsterStr;
			}
			return m_strength; }
		set { m_strength = value; }
	}

	public float Defense
	{
		// TakeDamage reads this as a percentage reduction, so 25 removes a quarter of incoming
		// damage.
		get { return m_defense * Data.Defense; }
		set { m_defense = value; }
	}
	
	public float Speed
	{
		get
		{
			// Exploration uses the flat ExplorationSpeed and ignores both the multiplier and
			// Data.Speed.
			if ( application.Game.GameMode == GameModes.Exploration )
			{
				return ExplorationSpeed;
			}
			
			return m_speed * Data.Speed;
		}
		set { m_speed = value; }
	}
	
	public float Reach
	{
		get
		{
			// With no attack chosen it falls back to the default. If none exists the target is
			// dropped and 9999 is returned.
			if ( CurrentAttackData == null )
			{
				CurrentAttackData = m_defaultAttack;
                SetActiveAnimationScriptEvent(1);
				if ( CurrentAttackData == null )
				{
					Target = null;
					return 9999;
				}
			}
			
			return CurrentAttackData.Reach;
		}
	}

	// Loot component (null if none)
	public GameLoot Loot
	{
		get
		{
			return GetComponentInChildren<GameLoot>();
		}
	}

    public CharacterState CharacterStateIdle
    {
        // The resting state to return to: CombatIdle while the game is in battle, Idle otherwise
        // or when the application or game is missing.
        get
        {
            if (!application) return CharacterState.Idle;
            if (!application.Game) return CharacterState.Idle;
            return application.Game.InBattle ? CharacterState.CombatIdle : CharacterState.Idle;
        }
	}

	public bool ValidTarget
	{
		get
		{
			if ( Target == null )
				return false;
				
			if ( !Target.gameObject.activeSelf )
			{
				return false;
			}
			
			if ( TargetActor != null && TargetActor.CurrentState == CharacterState.Death )
			{
				return false;
			}
			
			return true;
		}
	}

	public bool IsFarFromTarget
	{
		// Reads MoveDirection, so it also refreshes MoveTarget as a side effect.
		get { return MoveDirection.magnitude > 0.5f; }
	}
	
	public bool IsMoving
	{
		// Compares MoveTarget as stored, without refreshing it, and allows 1.5 units on each axis,
		// y included.
		get
		{
			if ( Mathf.Abs(MoveTarget.x - transform.position.x) > 1.5f ) return true;
			if ( Mathf.Abs(MoveTarget.y - transform.position.y) > 1.5f ) return true;
			if ( Mathf.Abs(MoveTarget.z - transform.position.z) > 1.5f ) return true;
			return false;
		}
	}
	
	public bool IsDead
	{
		get
		{
			return CurrentState == CharacterState.Death;
		}
	}
	
	public bool IsTargetAction
	{
		get
		{
			if ( Target == null )
				return false;

			return Target.GetComponent<ActionEntity>() != null;
		}
	}
	
	public bool IsMiniBoss
	{
		get
		{
			return Type == CharacterType.Slamworm ||
				Type == CharacterType.Crabdozer ||
				Type == CharacterType.Malware ||
				Type == CharacterType.Arachnoid ||
				Type == CharacterType.Crabdozer ||
				Type == CharacterType.Mucillator ||
				Type == CharacterType.Khyber;
		}
	}
	
	public bool IsBoss
	{
		get
		{
			return Type == CharacterType.AntQueen ||
				Type == CharacterType.Octagon ||
				Type == CharacterType.Rhomboid ||
				Type == CharacterType.AlternativeMalware ||
				Type == CharacterType.Psyphon ||
				Type == CharacterType.Psychobos;
		}
	}

	// FUNCTIONS ==============================================================

	protected override void Awake()
	{
		base.Awake();
		
		m_mesh = GetComponentInChildren<SkinnedMeshRenderer>();
		
		// Initialize attacks
		if ( Data )
		{
			// Removes missing entries from the attack list in place, stepping i back so the entry
			// that shifts into slot i is checked too. This runs before the default attack is
			// looked up.
			for ( int i = 0; i < Data.AttackList.Count; ++i )
			{
				if ( !Data.AttackList[i] )
				{
					Data.AttackList.RemoveAt(i--);
				} else {
					AttackData attack = Data.AttackList[i];
					attack.Initialize();
				}
			}
		}

		MoveTarget = transform.position;
		
		if ( Data != null )
		{
            // Non-player characters use the profile's tutorial HP until the tutorial has been
            // played.
            if (!(this is PlayerActor) && !application.Controller.Profile.Data.PlayedTutorial)
			{
				Health = MaxHealth = application.Controller.Profile.TutorialMonsterHP;
			}
			else
			{
				Health = MaxHealth = Data.Health;
			}
			m_defaultAttack = GetAttack (AttackType.Default);
		}

		m_push = true;

		Tint = gameObject.AddComponent<TintController>();
		
		CurrentState = CharacterStateIdle;

		m_thisCenterTarget = GetComponentInChildren<Target>();
		
		if ( this as SlamwormActor == null )
		{
			// The random first delay, between 0 and 1 second, spreads the once-per-second checks
			// of different actors apart. Slamworm actors never run them.
			InvokeRepeating("CheckIfOutsideRoom", UnityEngine.Random.value * 1f, 1f );
		}
		animEvents = gameObject.GetComponentsInChildren<AnimationScriptEvent>();
		
		SetActiveAnimationScriptEvent(1);
		
		if ( !(this is TowerActor) )
		{
			gameObject.AddComponent<FramePlayerTarget>();
		}
	}
	void OnEnable()
	{
		// Replays the idle entry animation on each enable without changing CurrentState.
		OnStateChange(CharacterState.Idle, CharacterState.Idle);
	}

	/// <summary>
	/// Picks the state when the character is idle, in this order. An invalid target resets to idle.
	/// A target not yet reached also gives idle, and the next tick's distance test switches to Run.
	/// An action target gives Action. A ready current attack gives AttackBegin for loops and Attack
	/// otherwise. Anything else falls back to the default attack, and stays idle while that attack
	/// cools down.
	/// </summary>
	protected CharacterState CheckAttackState()
	{
		if ( !ValidTarget )
		{
			Reset();
			return CharacterStateIdle;
		}
		
		if ( !HasReached )
		{
			return CharacterStateIdle;
		}
		
		if ( IsTargetAction )
		{
			return CharacterState.Action;
		}
		
		if ( CurrentAttackData != null )
		{
			if ( !CurrentAttackData.IsCooldown )
			{
				if ( CurrentAttackData.IsLoop )
				{
					return CharacterState.AttackBegin;
				}
				return CharacterState.Attack;
			}
		}
		
		CurrentAttackData = m_defaultAttack;
        SetActiveAnimationScriptEvent(1);
		if ( CurrentAttackData == null )
		{
			Target = null;
			return CharacterStateIdle;
		}
		
		if ( CurrentAttackData.IsCooldown )
		{
			return CharacterStateIdle;
		}
		
		return CharacterState.Attack;
	}

	protected override CharacterState FSM()
	{
		if (Health <= 0)
		{
			// Without an escape point or teleport the character simply dies. Otherwise Invincible
			// marks that the escape has been handled, so later ticks fall through to the normal
			// switch.
			if ( EscapeTargetOnDeath == null && !TeleportOnDeath )
			{
				return CharacterState.Death;
			}
			
			if ( !Invincible )
			{
				GetComponent<Agent>().Lock();
				Invincible = true;
				ResetMoveTarget();
				if ( EscapeTargetOnDeath )
				{
					return CharacterState.Idle;
				}
				if ( TeleportOnDeath )
				{
					application.Game.Environment.Effect.Play(EffectType.Morph, transform.position);
					// The teleporting enemy shows a Morph effect at once, parks in Custom, and is
					// reported as dead to the game 0.25 seconds later.
					Utils.InvokeLater(0.25f, delegate() { application.Controller.Game.OnEnemyDeath(this); });
					return CharacterState.Custom;
				}
				return CharacterState.Death;
			}
		}
		
		switch (CurrentState)
		{
		    case CharacterState.Idle:
			case CharacterState.CombatIdle:
				if ( IsFarFromTarget )
				{
					return CharacterState.Run;
				}
				
				return CheckAttackState();

			case CharacterState.Run:
				
				float delta = Vector3.Distance(m_lastPosition, transform.position);

				// Stuck time only counts at normal time scale; under slow motion or pause it
				// neither grows nor resets.
				if ( Time.timeScale == 1 )
				{
					if ( delta < 0.01f )
					{
						m_stuckTime += Time.deltaTime;
					}
					else
					{
						m_stuckTime = 0;
					}
				}

				// More than 0.3 seconds with almost no movement gives up the chase. m_target is
				// cleared directly, so the setter's reset of the attack and TargetActor does not
				// run.
				if ( !IsFarFromTarget || m_stuckTime > 0.3f )
				{
					if ( m_stuckTime > 0.3f )
					{
						m_target = null;
					}
					ResetMoveTarget();
					m_stuckTime = 0f;
					return CharacterStateIdle;
				}
				
				// Updated only while still running, so the next tick measures one tick of
				// movement.
				m_lastPosition = transform.position;

                return CharacterState.Run;

			case CharacterState.Death:
				
				if ( Health > 0 )
					return CharacterState.Idle;

				return CharacterState.Death;
				
			case CharacterState.AttackBegin:

				if ( !IsAnimationPlaying() )
				{
					return CharacterState.Attack;
				}
				
				return CurrentState;

			case CharacterState.Attack:
			case CharacterState.Action:

				// Attack and Action stay put until a loop attack's loop ends; non-loop attacks
				// leave this state through Process and NextAttack.
				if ( CurrentAttackData.IsLoop && !CurrentAttackData.IsLoopActive )
				{
					// When the loop ran shorter than the attack clip, the attack's event set is
					// selected and every active AnimationScriptEvent gets
					// CallAllPendingEventsForAnimation for that clip before moving to AttackEnd.
					if ( CurrentAttackData.Duration < CurrentAttackData.AttackAnimation.length )
					{
						SetActiveAnimationScriptEventByAttack(CurrentAttackData.Type);

						AnimationScriptEvent[] animationEvents = GetComponentsInChildren<AnimationScriptEvent>(false);
						foreach(var anim in animationEvents)
						{
							anim.CallAllPendingEventsForAnimation(CurrentAttackData.AttackAnimation.name);
						}
					}
					return CharacterState.AttackEnd;
				}
				
				return CurrentState;

			case CharacterState.AttackEnd:
				
				if ( CurrentAttackData == null )
				{
					return CharacterStateIdle;
				}

				// Once the end animation finishes, the cooldown starts and NextAttack chooses the
				// following state; until then AttackEnd holds.
				if ( !IsAnimationPlaying() )
				{
					CurrentAttackData.StartCooldown();
					NextAttack();	
				}
				
				return CurrentState;

			case CharacterState.Hit:
				
				if ( !IsAnimationPlaying() )
				{
					return CharacterStateIdle;
				}
				
				return CharacterState.Hit;
			
			case CharacterState.EnterBattle:
				
				if ( !IsAnimationPlaying() )
				{
					return CharacterStateIdle;
				}
				
				return CharacterState.EnterBattle;

			case CharacterState.Morph:
				return CharacterState.Morph;
		}

		return CurrentState;
	}

	protected override void OnStateChange(CharacterState p_last, CharacterState p_state)
	{
        // Going straight from Attack to CombatIdle restores the default attack.
        if (p_last == CharacterState.Attack && p_state == CharacterState.CombatIdle)
        {
            CurrentAttackData = m_defaultAttack;
        }

		switch (p_state)
		{
			case CharacterState.Idle:
				PlayAnimationRandom(IdleAnimation, false, 0.1f);
				break;

			case CharacterState.CombatIdle:
				if (CombatIdleAnimation != null)
				{
					PlayAnimationRandom(CombatIdleAnimation, false, 0.4f);
				}
				else
				{
					PlayAnimationRandom(IdleAnimation, false, 0.1f);
				}
				break;

			case CharacterState.Run:
                PlayAnimation(RunAnimation, false, 0.1f);
				break;

			case CharacterState.Death:
				// Cleared on entering Death so that Death reports this death once.
				m_playedDeathEffect = false;
                PlayAnimation(DeathAnimation, false, 0.1f);
				break;

			case CharacterState.AttackBegin:

				FaceTarget();
				PlayAnimation(CurrentAttackData.BeginAnimation, false, 0.1f);
				// Zero marks the animation-move baseline as unset for AnimationMove.
				m_lastAnimationPosition = Vector3.zero;
				break;
				
			case CharacterState.Attack:

				if (CurrentAttackData == null) break;

				if ( CurrentAttackData.IsLoop )
				{
					CurrentAttackData.StartLoop();
				}
				
				FaceTarget();
				PlayAnimation(CurrentAttackData.AttackAnimation, false, 0.1f);
				SetActiveAnimationScriptEventByAttack(CurrentAttackData.Type);
				m_lastAnimationPosition = Vector3.zero;
				break;

			case CharacterState.AttackEnd:
				
				PlayAnimation(CurrentAttackData.EndAnimation, false, 0.1f);
				break;

			case CharacterState.Action:
				
				PlayAnimation(ActionAnimation, false, 0.1f);
				break;

			case CharacterState.Hit:
				
				PlayAnimation(HitAnimation, true, 0.1f);
				break;
				
			case CharacterState.EnterBattle:
				
				PlayAnimation(EnterBattleAnimation, true, 0.1f);
				break;
		}
	}

	protected override void Process()
	{
		// Buffs tick on every Process call, before the per-state work.
		UpdateBuff();

		switch ( CurrentState )
		{
			case CharacterState.Idle:
			case CharacterState.CombatIdle:
				break;
			
			case CharacterState.Run:
				// Run To Target
				Move(MoveDirection, Speed, MoveTarget, MoveHelper);
				break;

			case CharacterState.Death:
				Death();
				break;

			case CharacterState.Attack:
				
				// Being in Attack with no attack data cancels everything, including the target.
				if ( CurrentAttackData == null )
				{
					CancelAttack();
					return;
				}

				if ( CurrentAttackData.IsLoop )
				{
					// Face Target while not in Attack animation
					FaceTarget();
				}
				
				if ( CurrentAttackData.UseMove )
				{
					AnimationMove();
				}
				
				// When the attack clip ends, a still-valid target gets the next attack; otherwise
				// the attack is cancelled.
				if ( !IsAnimationPlaying() )
				{
					if ( ValidTarget )
					{
						NextAttack();
					}
					else
					{
						CancelAttack();
					}
				}
				break;

			case CharacterState.Action:

				FaceTarget();
				// The action fires after the action animation ends. DoAction also clears Target,
				// so the character returns to idle with no target.
				if ( !IsAnimationPlaying() )
				{
					DoAction();
					CurrentState = CharacterStateIdle;
				}
				break;
		}
	}

	public void FaceTarget()
	{
		if ( Target == null )
			return;
			
		FaceForward (Target.position - transform.position, 0.0f);
	}

	protected virtual void Death()
	{
		// Reports the death to the game once the death animation is no longer playing, guarded by
		// m_playedDeathEffect so it happens once per death.
		if ( !animation.IsPlaying (DeathAnimation.name) )
		{
			if ( !m_playedDeathEffect )
			{
				DebugLog(name + " dead!");
				m_playedDeathEffect = true;

				application.Controller.Game.OnCharacterDeath(this);
			}
		}
	}

	public virtual AttackData GetAttack(AttackType p_type)
	{
		// Returns the first attack of that type in list order, or null.
		foreach ( AttackData attack in Data.AttackList )
		{
			if ( attack.Type == p_type )
				return attack;
		}

		return null;
	}

	public virtual void StartAllCooldowns()
	{
		foreach ( AttackData attack in Data.AttackList )
		{
			attack.StartCooldown();
		}
	}

	protected void SetActiveAnimationScriptEventByAttack(AttackType p_attack)
	{
		// Maps A1/B1 to set 1, A2/B2 to set 2 and A3/B3 to set 3. Other attack types leave the
		// current selection unchanged.
		int id = 0;
		switch (p_attack)
		{
			case AttackType.SpecialA1:
			case AttackType.SpecialB1:
				id = 1;
				break;
			case AttackType.SpecialA2:
			case AttackType.SpecialB2:
				id = 2;
				break;
			case AttackType.SpecialA3:
			case AttackType.SpecialB3:
				id = 3;
				break;
		}
		
		if ( id > 0 )
		{
			SetActiveAnimationScriptEvent(id);
		}
	}

	protected void SetActiveAnimationScriptEvent(int p_id)
	{
		// Does nothing with zero or one event component. Components whose Id is not an integer
		// keep their enabled flag.
		if ( animEvents.Length <= 1 )
			return;
			
		foreach ( AnimationScriptEvent anim in animEvents )
		{
			if ( anim == null ) continue;

            int nId;

            if (int.TryParse(anim.Id, out nId))
            {
                anim.enabled = nId == p_id;
            }
		}
	}

    /// <summary>
    /// The target is assigned first because the Target setter resets the attack to the default. The
    /// chosen attack is stored only after that and after the state drops to idle. With no target
    /// given, the closest living enemy of the current wave is used, which may be null.
    /// </summary>
    public void SetAttack(AttackData p_attack, Transform p_target, bool p_continuousAttack)
    {
        if (p_attack == null)
        {
            return;
        }

        if (p_target == null)
        {
            Target = GetClosestTarget();
        }
        else
        {
            Target = p_target;
        }

        m_continuousAttack = p_continuousAttack;

        CurrentState = CharacterStateIdle;
        CurrentAttackData = p_attack;
        p_attack.PrepareCooldown();

        // Same attack-to-event-set mapping as SetActiveAnimationScriptEventByAttack.
        int id = 0;
        switch (p_attack.Type)
        {
            case AttackType.SpecialA1:
            case AttackType.SpecialB1:
                id = 1;
                break;
            case AttackType.SpecialA2:
            case AttackType.SpecialB2:
                id = 2;
                break;
            case AttackType.SpecialA3:
            case AttackType.SpecialB3:
                id = 3;
                break;
        }

        if (id > 0)
        {
            SetActiveAnimationScriptEvent(id);
        }
    }
	
	public void SetAttack(AttackData p_attack)
	{
		SetAttack(p_attack, null, false);
	}
	
	/// <summary>
	/// Runs when an attack or end animation finishes. A cooling attack returns to idle. Continuous
	/// attacks go idle when out of reach, replay an active loop, and otherwise go to AttackEnd or
	/// from there to idle. A non-continuous loop attack replays or ends. Any other attack starts
	/// its cooldown and hands over to the default attack, replayed only while in reach.
	/// </summary>
	private void NextAttack()
	{

		if ( CurrentAttackData.IsCooldown )
		{
			CurrentState = CharacterStateIdle;
			return;
		}
		
		if ( m_continuousAttack )
		{
			if ( !HasReached )
			{
                // If we aren't in reach anymore
				CurrentState = CharacterStateIdle;
			}
			else if ( CurrentAttackData.IsLoopActive && CurrentAttackData.IsLoop )
			{
                PlayAnimation(CurrentAttackData.AttackAnimation, true, 0.1f);
			}
			else if ( CurrentState != CharacterState.AttackEnd )
			{
                CurrentState = CharacterState.AttackEnd;
			}
			else
			{
                CurrentState = CharacterStateIdle;
			}
			return;
		}
		
		if ( CurrentState == CharacterState.Attack && CurrentAttackData.IsLoop )
		{
			if ( CurrentAttackData.IsLoopActive )
			{
				PlayAnimation(CurrentAttackData.AttackAnimation, true, 0.1f);
			}
			else
			{
				CurrentState = CharacterState.AttackEnd;
			}
			return;
		}
		
		CurrentAttackData.StartCooldown();
		CurrentAttackData = m_defaultAttack;
        SetActiveAnimationScriptEvent(1);
        if ( CurrentAttackData == null )
		{
			Target = null;
			CurrentState = CharacterStateIdle;
			return;
		}
		
		if ( !HasReached )  // if we aren't in reach,
		{
			CurrentState = CharacterStateIdle;
		}
		else // if we are in reach
		{
			PlayAnimation(CurrentAttackData.AttackAnimation, true, 0.1f);
		}
	}

	public virtual void TakeDamage(float p_damage)
	{
		if (CurrentState == CharacterState.Death)
		{
			return;
		}
		
		// Positive damage is reduced by Defense as a percentage. For example, 40 damage with
		// Defense 25 becomes 40 × 0.75 = 30, and Defense of 100 or more cancels it.
		if ( p_damage > 0 )
		{
			if (Invincible)
			{
				return;
			}
			p_damage *= Mathf.Max(0, 1-(Defense*0.01f));
			if (p_damage <= 0)
			{
				p_damage = 0;
			}
			Health -= p_damage;
			if (Health < 0)
			{
				Health = 0;
			}
			
			DebugLog(name + " takes " + Mathf.Ceil(p_damage) + " damage.");
            if (this is Ben10Actor)
            {
                application.UI.DamageBlink(CharacterType.Ben10);
            }
            if (this is RookActor)
            {
                application.UI.DamageBlink(CharacterType.Rook);
            }
		}
		else
		{
			// Zero or negative damage heals. It skips Invincible, Defense and any cap at
			// MaxHealth.
			Health -= p_damage;
			DebugLog(name + " recovers " + (-p_damage) + " health.");
		}
	}
	
	public void CancelAttack()
	{
        if (this is PlayerActor)
        {
            DebugLog("CancelAttack: " + name);
        }

        // The current attack starts its cooldown. StartAllCooldowns below then starts it on every
        // attack in the list, and the animation events on the Animation object are all
        // deactivated.
        if (CurrentAttackData) CurrentAttackData.StartCooldown();

		Target = null;
		CurrentAttackData = null;
		m_continuousAttack = false;
		ResetMoveTarget();
		
		Animation anim = GetComponentInChildren<Animation>();
		AnimationEvents anims = null;
		if (anim != null)
		{
			anims = anim.gameObject.GetComponent<AnimationEvents>();
		}
		if ( anims != null )
		{
			anims.DeactivateAll();
		}
		
		StartAllCooldowns();
	}

	public void SetPosition(Vector3 p_position)
	{
		Target = null;
		// The transform moves only when the position differs from MoveTarget. Reset therefore just
		// clears the target and leaves the character where it stands.
		if ( MoveTarget != p_position )
			MoveTarget = transform.position = p_position;
	}
	
	public void Reset()
	{
		SetPosition(transform.position);
	}
	
	public void ResetMoveTarget()
	{
		MoveTarget = m_lastPosition = transform.position;
	}
	
	public void AttackImpulse()
	{
		if ( Target == null || TargetActor == null )
			return;
		
		Vector3 dir = (Target.position - transform.position).normalized;
		// Adds one unit of upward push without normalizing again, so a horizontal (1,0,0) becomes
		// (1,1,0).
		dir.y++;
			
		TargetActor.Impulse(dir, CurrentAttackData.Impulse);
	}

    public void Heal()
    {
        // Ben10 and Rook ignore Heal. Other characters run the normal Attack path with the Heal
        // effect type, so the amount comes from CalculateDamage.
        if (this is Ben10Actor)
        {
            return;
        }
        if (this is RookActor)
        {
            return;
        }
        Attack(EffectType.Heal);
    }

    public void AttackWeak()
    {
        // Heroes use player hit effects graded by strength, which also set the camera shake in
        // Attack; other characters use EnemyHit.
        if (this is Ben10Actor || this is RookActor)
        {
            Attack(EffectType.PlayerWeakHit);
        }
        else
        {
            Attack(EffectType.EnemyHit);
        }
    }

    public void AttackMedium()
    {
        if (this is Ben10Actor || this is RookActor)
        {
            Attack(EffectType.PlayerMediumHit);
        }
        else
        {
            Attack(EffectType.EnemyHit);
        }
    }

    public void AttackStrong()
    {
        if (this is Ben10Actor || this is RookActor)
        {
            Attack(EffectType.PlayerStrongHit);
        }
        else
        {
            Attack(EffectType.EnemyHit);
        }
    }
	
	public void AttackArea()
	{
		if ( application == null )
			return;
			
		// Hits every character within the attack's reach. The attacker itself is skipped, as are
		// Ben10 and Rook when the attacker is one of them, so enemies can hit each other here.
		Collider[] cols = Physics.OverlapSphere(transform.position, CurrentAttackData.Reach);
		
		foreach ( Collider col in cols )
		{
			CharacterActor actor = col.GetComponent<CharacterActor>();
			
			if ( actor == null || actor == this )
				continue;
			
			if ( (this == application.Game.Player.Ben10 || this == application.Game.Player.Rook) &&
				(actor == application.Game.Player.Ben10 || actor == application.Game.Player.Rook) )
			{
				continue;
			}
			
            // Damage is CalculateDamage for this Data and attack, times Strength. The effect
            // reported is PlayerWeakHit here whatever the attack, and knock-back applies only when
            // the attack's Impulse is above zero.
            actor.TakeDamage(GameController.CalculateDamage(Data, CurrentAttackData) * Strength);
            application.Game.OnAttack(this, actor, EffectType.PlayerWeakHit);
			
			if ( CurrentAttackData.Impulse <= 0 )
				continue;
			
			Vector3 dir = (actor.transform.position - transform.position).normalized;
			dir.y++;
			
			actor.Impulse(dir, CurrentAttackData.Impulse);
		}
	}
	
	private void OnDrawGizmos()
	{
		// Debug drawing: the player's own center and its target's center, every sphere recorded by
		// capsule sweeps, and a sphere near one end of the active hit capsule.
		if ( this is PlayerActor )
		{
			Gizmos.DrawSphere(CenterPosition, 0.3f);
			if ( TargetActor != null )
			{
				Gizmos.DrawSphere(TargetCenter, 0.3f);
			}
		}

		if ( Draws != null )
		{
			foreach ( Draw draw in Draws )
			{
				Gizmos.DrawWireSphere(draw.Position, draw.Radius);
			}
		}
		
		if ( m_colliderHit != null )
		{
			Vector3 direction = m_colliderHit.transform.right;
			
			switch (m_colliderHit.direction)
			{
				case 0:
					direction = m_colliderHit.transform.right;
					break;
				case 1:
					direction = m_colliderHit.transform.up;
					break;
				case 2:
					direction = m_colliderHit.transform.forward;
					break;
			}
			
			direction = (m_colliderHit.height * 0.5f - m_colliderHit.radius) * direction;
			
			Vector3 p1 = m_colliderHit.transform.position + direction - direction.normalized * m_colliderHit.radius * 2;
			Vector3 p2 = m_colliderHit.transform.position - direction - direction.normalized * m_colliderHit.radius * 2;
			
			Gizmos.DrawWireSphere(p2, m_colliderHit.radius);
		}
	}
	
	private void Attack(EffectType p_intensity)
	{
		if ( Target == null )
			return;
		
		if ( Data == null )
		{
			Debug.LogWarning(name + "> Attacking with NULL Data!");
			return;
		}
		
		// Targets with an actor get a projectile aimed at TargetCenter, starting at the emitter
		// bone or, if it is not found, the own position. Without a projectile they get a melee hit
		// when HasReachToAttack holds. Targets without an actor are only handled when they are
		// Destructable.
		if ( TargetActor != null )
		{
			if ( CurrentAttackData.Projectile != null )
			{
				ProjectileEntity projectile = CurrentAttackData.Projectile;

				Vector3 origin = transform.position;

				if (!string.IsNullOrEmpty(projectile.EmitterBone))
				{
					GameObject bone = FindBone(projectile.EmitterBone, transform);
					origin = bone ? bone.transform.position : transform.position;
				}
				
				Vector3 dir = Vector3.zero;
				
                dir = TargetCenter - origin;
				
				application.Game.Projectile.Fire(this, projectile, origin, dir, projectile.Speed);
			}
			else
			{
				if ( HasReachToAttack )
				{
					// Strong hits shake the camera by 0.2, medium hits by 0.05, and anything else
					// by 0.
					float shake = 0;
					switch ( p_intensity )
					{
                        case EffectType.PlayerStrongHit:
							shake = 0.2f;
							break;
                        case EffectType.PlayerMediumHit:
							shake = 0.05f;
							break;
					}
					application.Game.Camera.View.ShakeCamera(shake);
                    TargetActor.TakeDamage(GameController.CalculateDamage(Data, CurrentAttackData) * Strength);
                    application.Game.OnAttack(this, TargetActor, p_intensity);
				}
			}

			FaceTarget();
		}
		else
		{
			Destructable d = Target.GetComponent<Destructable>();
			if ( d != null )
			{
                if (CurrentAttackData.Projectile != null)
                {
                    ProjectileEntity projectile = CurrentAttackData.Projectile;

                    Vector3 origin = transform.position;

                    if (!string.IsNullOrEmpty(projectile.EmitterBone))
                    {
                        origin = FindBone(projectile.EmitterBone, transform).transform.position;
                    }

                    Vector3 dir = Target.position - origin;

                    application.Game.Projectile.Fire(this, projectile, origin, dir, projectile.Speed);
                }

				// A destructable target breaks on the first attack event and the attack is
				// cancelled right after.
				d.Break();
                CancelAttack();
			}
		}
    }
	
	public void EnterBattle()
	{
		if ( EnterBattleAnimation != null )
		{
			CurrentState = CharacterState.EnterBattle;
		}
	}
	
	public void AddBuff(GameBuff p_buff)
	{
		// Rejects the same asset twice and any second buff of the same type. The stored buff is a
		// fresh instance with Unity's "(Clone)" suffix stripped from its name.
		if ( BuffList.Contains(p_buff) ) return;
		if ( ContainsBuff(p_buff.GetType()) ) return;
		
		GameBuff buff = Instantiate(p_buff) as GameBuff;
		buff.name = buff.name.Replace("(Clone)", string.Empty);
		buff.Target = this;
		buff.Activate();
		
		BuffList.Add(buff);
	}
	
	public bool ContainsBuff(Type p_buff_type)
	{
		var iters = BuffList.FindAll(it => it.GetType() == p_buff_type);
		return iters.Count > 0;
	}
	
	public bool ContainsBuff<T>() where T : GameBuff
	{
		return ContainsBuff(typeof(T));
	}

	public void RemoveBuff<T>() where T : GameBuff
	{
		// Only destroys the matching buffs; their list entries become null and are removed on the
		// next UpdateBuff.
		List<GameBuff> buffs = BuffList.FindAll(it => it.GetType() == typeof(T));
		for ( int i = 0; i < buffs.Count; ++i )
		{
            Destroy(buffs[i]);
		}
	}

	protected virtual void UpdateBuff()
	{
		if ( BuffList.Count > 0 )
		{
			// Destroyed buffs compare equal to null in Unity, so entries removed by RemoveBuff or
			// by the completion check below are pruned here on the next call.
			BuffList.RemoveAll(buff => buff == null); 

			for ( int i = 0; i < BuffList.Count; ++i )
			{
				GameBuff buff = BuffList[i];

				buff.Update();
				if ( buff.IsComplete )
				{
					Destroy(buff);
				}
			}
		}
	}
	
	protected virtual void AnimationMove()
	{
		// First, we check if the character animation has a movement helper Transform on it
		Transform trans = GetComponentInChildren<Animation>().transform.Find("move");
		
		if ( trans == null )  // if not, there's nothing to do guys. :)
			return;

		if ( Target == null || m_target.GetComponent<Destructable>() != null )
			return;
			
		if ( CurrentAttackData == null )
			return;
			
		if ( TargetActor == null )
			return;
			
		if ( m_lastAnimationPosition == Vector3.zero )
		{
			m_lastAnimationPosition = trans.localPosition;
		}
		
		// The helper's frame-to-frame travel is applied toward the target. When the attack uses
		// push it is also scaled by the profile's AnimationMovementScale.
		Vector3 delta = m_lastAnimationPosition - trans.localPosition;
		
		float distance = delta.magnitude;
		
		Vector3 direction = (Target.position - transform.position).normalized * distance;

		if ( application.Controller.Profile != null && CurrentAttackData.UsePush )
		{
			direction *= application.Controller.Profile.AnimationMovementScale;
		}

		m_lastAnimationPosition = trans.localPosition;

		// Steps where the helper's local z went down since the last sample are skipped; the
		// baseline is still updated above.
		if ( Vector3.Dot (Vector3.forward, delta) > 0 ) 
			return;
		
		float mass = Data.Mass;
		float targetMass = TargetActor.Data.Mass;
		
		// A lighter attacker moves less. Mass 2 against a target of 4 scales the step by 0.5,
		// while an equal or heavier attacker keeps the full step.
		direction *= Mathf.Clamp01(mass / targetMass);
		
		controller.Move(direction);
		
		if ( TargetActor )
		{
			float distanceToTarget = Vector3.Distance(Target.position, transform.position);
			
			// A target within 1.05 times this controller's radius is shoved by the same step.
			if ( distanceToTarget <= controller.radius * 1.05f )
			{
				TargetActor.controller.Move(direction);
			}
		}
	}
	
	private Transform GetClosestTarget()
	{
		// Scans the current wave for the nearest living enemy. It aims at the enemy's Target
		// component when that component is active and skips enemies whose Target component is
		// inactive. The 1000 start value means an enemy farther than that is never chosen.
		List<CharacterActor> enemies = application.Game.Trigger.CurrentWave.Enemies;

		float distance = 1000;
		Transform target = null;
		
		for ( int i = 0; i < enemies.Count; ++i )
		{
			CharacterActor actor = enemies[i];
 
			if ( actor == null || actor.CurrentState == CharacterState.Death )
			{
                continue;
			}

			Transform target2 = null;
			
			Target actorTarget = actor.GetComponentInChildren<Target>();
			if ( actorTarget != null )
			{
				if ( actorTarget.Active )
				{
					target2 = actorTarget.transform;
				}
				else
				{
					continue;
				}
			}
			else
			{
				target2 = actor.transform;
			}

			float dist = Vector3.Distance(target2.position, transform.position);
			if ( dist < distance )
			{
				distance = dist;
				target = target2;
			}
		}
		
		return target;
	}
	
	public void RestoreHealth(float p_amount)
	{
		// A dead character gets no health back; otherwise health is capped at MaxHealth.
		if ( Health <= 0 ) return;
		
		Health += p_amount;
		if ( Health > MaxHealth ) Health = MaxHealth;
	}
	
	public virtual void Ressurect(float p_percentage)
	{
		// Returns the character to the player layer and lifts it to 1 health so RestoreHealth
		// accepts it. With MaxHealth 200 and 0.25 the result is 51.
		gameObject.layer = Ben10Layer.PlayerLayer;
		
		if ( Health <= 0 )
		{
			Health = 1;
		}
		
		RestoreHealth(MaxHealth * p_percentage);
		
		CurrentState = CharacterStateIdle;
	}
	
	public void PushOn()
	{
		m_push = true;
	}
	
	public void PushOff()
	{
		m_push = false;
	}

	//-- Get the center position of Skin Mesh, returns transform.position if mesh is not set
	public Vector3 GetMeshCenter()
	{
		if ( m_mesh != null )
		{
			return m_mesh.bounds.center;
		}

		return transform.position;
	}
	
	public GameObject FindBone(string p_name, Transform p_target)
	{
		// Depth-first search that checks the transform itself before its children in child order;
		// the first match wins, and null means none.
		if (p_target.name == p_name)
		{
			return p_target.gameObject;
		}
		
		// Iterate through children
		for ( int c = 0; c < p_target.childCount; ++c )
		{
			Transform child = p_target.GetChild(c);
			
			GameObject bone = FindBone (p_name, child);
			if ( bone != null )
			{
				return bone;
			}
		}
		
		return null;
	}

	public void AttackUsingCollider(GameObject p_collider, float p_colliderHitRate = 0, int p_finalFrame = 0)
	{
		m_colliderHit = (CapsuleCollider)p_collider.collider;
		m_colliderHitRate = p_colliderHitRate;
		m_colliderHitFinalFrame = p_finalFrame;
		
		// Remembers the first clip found playing, so Update can stop the repeated sweep when that
		// clip ends.
		foreach ( AnimationState state in animation )
		{
			if ( animation.IsPlaying(state.name) )
			{
				m_currentSpecialAttackAnimation = animation.GetClip(state.name);
				break;
			}
		}

		// A zero rate means a single sweep right now, and the hit state is cleared afterwards.
		if ( p_colliderHitRate == 0 )
		{
			SpecialAttackColliderHit();
			StopAttackUsingCollider();
		}
	}

	public void StopAttackUsingCollider()
	{
		m_colliderHitRate = 0;
		m_colliderHitTimer = 0;
		m_colliderHit = null;
		m_currentSpecialAttackAnimation = null;
		m_colliderHitFinalFrame = 0;
	}
	
	protected void SpecialAttackColliderHit()
	{
		Vector3 direction = m_colliderHit.transform.right;
		
		// The capsule's direction value selects its axis: 0 is local x, 1 is local y and 2 is
		// local z.
		switch (m_colliderHit.direction)
		{
			case 0:
				direction = m_colliderHit.transform.right;
				break;
			case 1:
				direction = m_colliderHit.transform.up;
				break;
			case 2:
				direction = m_colliderHit.transform.forward;
				break;
		}
		
		if ( Draws == null )
		{
			Draws = new List<Draw>();
		}
		
		List<Collider> colliders = new List<Collider>();
		List<CharacterActor> hitActors = new List<CharacterActor>();
		
		// The half-length of the inner segment is height / 2 − radius. For example, height 4 and
		// radius 1 give 1, so p1 and p2 lie 2 apart on either side of the bounds center.
		direction = (m_colliderHit.height * 0.5f - m_colliderHit.radius) * direction;
		
		Vector3 p1 = m_colliderHit.bounds.center + direction;
		Vector3 p2 = m_colliderHit.bounds.center - direction;
		
		float distance = Vector3.Distance(p1, p2);
		
		// With the example above, distance 2 / radius 1 = 2, so spheres sit at offsets 0, 1 and 2
		// from p2, the last one on the far end p1.
		float divisions = distance / m_colliderHit.radius;
		for ( int i = 0; i <= divisions; ++i )
		{
			Draw draw = new Draw();
			draw.Position = p2 + m_colliderHit.radius * direction.normalized * i;
			draw.Radius = m_colliderHit.radius; 
			
			Draws.Add(draw);
			
			Collider[] cols = Physics.OverlapSphere(draw.Position, draw.Radius);
			foreach ( Collider col in cols )
			{
				// Colliders touched by several spheres are gathered once.
				if ( !colliders.Contains(col) )
				{
					colliders.Add(col);
				}
			}
		}
		
		foreach ( Collider col in colliders )
		{
			CharacterActor actor = col.GetComponent<CharacterActor>();
			Destructable d = col.GetComponent<Destructable>();
			
			if ( actor == null )
			{
				Target target = col.GetComponent<Target>();
				if ( target )
				{
					actor = target.Owner;
				}
			}
			
			// Destructables break, and the attack is cancelled if the broken object was the
			// current target. They are never treated as actors.
			if ( d != null )
			{
				d.Break();
				if ( Target == d.transform )
				{
					CancelAttack();
				}
				continue;
			}
			
			if ( actor == null ) continue;
			// Each actor is hit once per sweep even when several of its colliders overlap. Actors
			// on this character's layer and the Ben10/Rook pair are spared.
			if ( hitActors.Contains(actor) ) continue;
			hitActors.Add(actor);
			
			if ( this.gameObject.layer == actor.gameObject.layer )
				continue;
			if ( this as RookActor && actor as Ben10Actor ) continue;
			if ( this as Ben10Actor && actor as RookActor ) continue;
			
            actor.TakeDamage(GameController.CalculateDamage(Data, CurrentAttackData) * Strength);
            application.Game.OnAttack(this, actor, EffectType.PlayerWeakHit);
			
			if ( CurrentAttackData.Impulse <= 0 )
				continue;
			
			Vector3 dir = (actor.transform.position - transform.position).normalized;
			dir.y++;
			
			actor.Impulse(dir, CurrentAttackData.Impulse);
		}
	}
	
	protected override void Update()
	{
        // Without a controller nothing runs, the base update included.
        if (controller == null)
        {
            return;
        }

        base.Update();

		if ( m_colliderHitRate > 0 )
		{
			AnimationClip anim = m_currentSpecialAttackAnimation;
			
			// The repeated sweep ends when its clip stops or passes the final frame. For example,
			// 0.5 s into a 30 fps clip is frame 15, which ends a sweep limited to frame 12.
			if ( !animation.IsPlaying(anim.name) ||
				(m_colliderHitFinalFrame > 0 && animation[anim.name].time * anim.frameRate > m_colliderHitFinalFrame) )
			{
				StopAttackUsingCollider();
				return;
			}
			else
			{
				m_colliderHitTimer += Time.deltaTime;
				if ( m_colliderHitTimer > m_colliderHitRate )
				{
					SpecialAttackColliderHit();
					m_colliderHitTimer = 0;
				}
			}
		}
		
		// A target that was deactivated anywhere in its hierarchy is dropped.
		if ( Target && !Target.gameObject.activeInHierarchy )
		{
			Target = null;
		}
		
		// Only a height strictly lower than the previous frame counts as falling; standing still
		// or rising resets the timer.
		if ( transform.position.y < m_lastHeight )
		{
			m_elapsedTime += Time.deltaTime;
		}
		else
		{
			m_elapsedTime = 0;
		}
		
		m_lastHeight = transform.position.y;
		
		// Allowed time out-of-bounds
		if ( m_elapsedTime > 5f )
		{
			Health = 0;
		}
	}

	public void ShakeCamera(float p_time)
	{
		if ( application != null )
		{
			application.Game.Camera.View.ShakeCamera(p_time);
		}
	}
	
	public void SetLevelByXp(double p_xp)
	{
		SetLevel(application.Controller.Profile.ProgressionTable.GetLevelByXp(p_xp));
	}
	
	public virtual void SetLevel(int p_level)
	{
		if ( Level != p_level )
		{
			// Health refills to Data.Health only when the level actually changes; Data writes the
			// new Level into the data object before Health is read.
			Level = p_level;
			Health = MaxHealth = Data.Health;
		}
	}
	
	public void DoAction()
	{
		if ( Target != null )
		{
			ActionEntity action = Target.GetComponent<ActionEntity>();
			if ( action != null )
			{
				action.Activate();
			}
			Target = null;
		}
	}

	public void AvoidArea(Vector3 p_center, float p_radius)
	{
		// Pushes the character out horizontally to the circle's edge and takes the center's
		// height. With center (0,0,0) and radius 3, a character at (1,0,0) lands at (3,0,0). The
		// move target is reset so Run does not pull it back in.
		Vector3 direction = transform.position - p_center;
		direction.y = 0;
		
		if ( direction.magnitude < p_radius )
		{
			transform.position = p_center + p_radius * direction.normalized;
				
			ResetMoveTarget();
		}
	}
	
    private void CheckIfOutsideRoom()
    {
        // Called by InvokeRepeating, which can fire after the object was destroyed; Unity then
        // makes this compare equal to null.
        if (this == null)
        {
            return;
        }

        if (!this.enabled || !application || !application.Game || !application.Game.Trigger.CurrentRoom || !application.Game.Player || !application.Game.Player.Ben10 || !application.Game.Player.Rook)
            return;

        // Players, Ben10 and Rook are never checked, and neither are actors outside the current
        // room's hierarchy.
        if (this as PlayerActor || this == application.Game.Player.Ben10 || this == application.Game.Player.Rook)
            return;

        Transform room = application.Game.Trigger.CurrentRoom.transform;

        if (!Utils.IsAncestor(transform, room))
        {
            return;
        }

        Vector3 toRoom = room.position - transform.position;
        Vector3 toBen = application.Game.Player.Ben10.transform.position - transform.position;
        Vector3 toRook = application.Game.Player.Rook.transform.position - transform.position;

        Ray ray = new Ray(transform.position, toRoom);
        // The actor counts as outside only when walls on the ModulesWalls layer block all three
        // rays: to the room origin, to Ben10 and to Rook.
        bool outside = true;

        if (!Physics.Raycast(ray, toRoom.magnitude, 1 << LayerMask.NameToLayer("ModulesWalls")))
        {
            outside = false;
        }

        ray = new Ray(transform.position, toBen);

        if (outside && !Physics.Raycast(ray, toBen.magnitude, 1 << LayerMask.NameToLayer("ModulesWalls")))
        {
            outside = false;
        }

        ray = new Ray(transform.position, toRook);

        if (outside && !Physics.Raycast(ray, toRook.magnitude, 1 << LayerMask.NameToLayer("ModulesWalls")))
        {
            outside = false;
        }

        if (outside)
        {
            Health = 0;
        }
    }
}
