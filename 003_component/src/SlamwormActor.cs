/*
 * Runs a worm boss as a state machine that cycles between acid spitting and slamming. In Idle,
 * once attacks are enabled, Process builds up time until AcidDelay has passed, rolls a burst size
 * and aims the neck at a shuffled acid spot. FSM then moves Idle to Emit, which plays the spit
 * animation. OnSpitComplete launches particles, shows the puddle after the aim delay, and either
 * aims again or starts the range cooldown and enters Custom. In Custom the worm locks the nearest
 * target, tracks it for SlamDelay, then slams. OnSlamComplete returns to Idle on a hit, or goes
 * Stun, then Recover, then Idle on a miss.
 */
using UnityEngine;
using System.Collections.Generic;

public class SlamwormActor : CharacterActor
{
	// Configs
	public AnimationClip IdleTailAnimation;
	public AnimationClip SpitAnimation;
	public AnimationClip SlamAnimation;
	public AnimationClip StunAnimation;
	public AnimationClip RecoverAnimation;
	public AnimationClip TauntAnimation;

	public float MinAcidSize;
	public float MaxAcidSize;
	public float MinAcidDuration;
	public float MaxAcidDuration;
	public int MinAcidCount;
	public int MaxAcidCount;
	public float AcidDelay;
	public int AcidCount;
	
	public float SlamDelay;
	public float SlamSpeed;
	public Transform SlamEffect;
	public float StunDuration;
	public float MeleeArea;

	[SerializeField]
	private ParticleSystem m_acidParticles;
	[SerializeField]
	private TouchCollider m_head;
	[SerializeField]
	private TouchCollider m_belly;

	[SerializeField]
	private List<Acid> m_acidList;
	/// <summary>
	/// The spot currently aimed at; OnSpitComplete and the Emit state read it, so SpitRandom must
	/// run first.
	/// </summary>
	private Acid m_acidSpot;
	/// <summary>
	/// Used three ways: the neck turn time, the wait before the puddle appears, and the spit
	/// animation speed.
	/// </summary>
	private float m_acidAimDelay;

	/// <summary>
	/// Seconds spent idle toward AcidDelay; reset on each entry to Idle.
	/// </summary>
	private float m_acidAttackCheck;

	private int m_acidNextTargetIndex;

	[SerializeField]
	private Transform m_tail;
	[SerializeField]
	private Transform m_neck;

	/// <summary>
	/// Stops OnSlamComplete from running twice for one slam; cleared whenever a new slam is
	/// scheduled.
	/// </summary>
	private bool slamCompleted;

	public List<Transform> TargetList;
	public Transform TargetLocked;
	public bool Mobile;
	public float TargetLockElapsed;
	public bool IsAttacking;
	public bool IsAttackEnabled;

	private Target m_headTarget;
	private TouchCollider[] m_headColliders;
	/// <summary>
	/// Captured in Awake; Update snaps back to it every frame unless Mobile.
	/// </summary>
	private Vector3 m_fixedPosition;

	private AttackData _meleeAttack
	{
		get
		{
			// Null when Data is missing or the melee entry is not an AttackData.
			return Data ? Data.GetAttack(AttackType.Melee) as AttackData : null;
		}
	}

	private AttackData _rangeAttack
	{
		get
		{
			return Data ? Data.GetAttack(AttackType.Range) as AttackData : null;
		}
	}

	public Vector3 TargetCenter
	{
		get
		{
			Vector3 center = Vector3.zero;
			// With no targets this returns the worm's own position.
			if (TargetList.Count <= 0)
			{
				return transform.position;
			}

			center = TargetList[0].position;
			for (int i = 1; i < TargetList.Count; i++)
			{
				center += TargetList[i].position;
			}

			// The mean of the target positions; for example, targets at x=0 and x=4 give x=2.
			center *= 1f / (float)TargetList.Count;

			return center;
		}
	}

	/// <summary>
	/// Returns the closest target that is non-null, active and alive, with no distance limit. Each
	/// target must carry a CharacterActor.
	/// </summary>
	public Transform TargetInRange
	{
		get
		{
			// Without a melee attack there is no target, so FSM sends Custom back to Idle.
			if (!_meleeAttack)
			{
				return null;
			}

			float minTargetDistance = float.PositiveInfinity;
			Transform targetTransform = null;
			for (int i=0; i<TargetList.Count; i++)
			{
				if (TargetList[i] == null)
				{
					continue;
				}

				if (!TargetList[i].gameObject.activeInHierarchy)
				{
					continue;
				}

				if (TargetList[i].GetComponent<CharacterActor>().IsDead)
				{
					continue;
				}

				Vector3 direction = TargetList[i].position;

				float distance = (direction - base.transform.position).magnitude;
				if (distance < minTargetDistance)
				{
					minTargetDistance = distance;
					targetTransform = TargetList[i];
				}
			}

			return targetTransform;
		}
	}
	
	protected override void Awake()
	{
		base.Awake();

		m_acidList = new List<Acid>();
		// Needs a child named "spit" whose children each carry an Acid; the puddles stay disabled
		// until shown.
		Transform acidHolder = transform.FindChild("spit");
		for (int i = 0; i < acidHolder.childCount; i++)
		{
			Transform child = acidHolder.GetChild(i);
			Acid a = child.GetComponent<Acid>();
			a.Owner = this;
			m_acidList.Add(a);
			a.enabled = false;
		}

		IsAttackEnabled = false;
		m_acidNextTargetIndex = 0;
		m_acidAttackCheck = 0f;
		AcidCount = 0;

		PlayAnimationMix(IdleTailAnimation, 1, m_tail);
		CurrentState = CharacterState.Idle;

		// The head colliders stay off except during Stun.
		MoveColliderToHead(false);

		m_fixedPosition = transform.position;

		// After the profile records a kill, Update stops pinning the position.
		if (application.Controller.Profile.Data.KilledSlamWorm)
		{
			Mobile = true;
		}
	}

	public void UpdateTargetList()
	{
		// The list is rebuilt from the two player characters only while no target is locked.
		if (application && TargetLocked == null)
		{
			TargetList.Clear();
			TargetList.Add(application.Game.Player.Ben10.transform);
			TargetList.Add(application.Game.Player.Rook.transform);
		}
	}

	public void MoveNeck(Vector3 p_forward, float p_delay)
	{
		Quaternion look = Quaternion.LookRotation(p_forward, Vector3.up);

		iTween.RotateTo(m_neck.gameObject, iTween.Hash(
			"rotation", look.eulerAngles,
			"time", p_delay,
			"easetype", iTween.EaseType.easeOutCubic
			));
	}

	public void MoveNeckToTarget(Vector3 p_target, float p_speed)
	{
		Vector3 direction = p_target - transform.position;
		// Flattening the direction keeps the neck turning only horizontally.
		direction.y = 0f;

		Quaternion look = Quaternion.LookRotation(direction, Vector3.up);
		// An exponential approach: at 60 fps with speed 5, each frame closes about 8% of the
		// remaining angle.
		m_neck.rotation = Quaternion.Lerp(m_neck.rotation, look, Time.deltaTime * p_speed);
	}

	public void SpitRandom(float p_delay)
	{
		// Wraps the index and reshuffles at the start of each pass, so every spot is used once
		// before any repeats. With 4 spots the index runs 0 to 3, then wraps to 0 and reshuffles.
		// Needs at least one spot.
		m_acidNextTargetIndex = m_acidNextTargetIndex % m_acidList.Count;
		if (m_acidNextTargetIndex == 0)
		{
			Utils.Shuffle(m_acidList);
		}

		m_acidSpot = m_acidList[m_acidNextTargetIndex++];
		m_acidAimDelay = p_delay;

		Transform target = m_acidSpot.transform;
		Vector3 direction = target.transform.position - transform.position;
		direction.y = 0f;
		direction.Normalize();

		MoveNeck(direction, p_delay);
	}

	public void Taunt(bool p_enable_attack)
	{
		CurrentState = CharacterState.Taunt;
		IsAttackEnabled = p_enable_attack;
	}

	public void TauntAndAttack()
	{
		Taunt(true);
	}

	public void OnSpitComplete()
	{
		ParticleSystem acid = m_acidParticles;
		// Each spit gets its own particle copy, destroyed half a second after its duration.
		acid = Instantiate(acid) as ParticleSystem;
		acid.transform.position = m_acidParticles.transform.position;
		acid.transform.LookAt(m_acidSpot.transform);
		acid.Play();
		Destroy(acid.gameObject, acid.duration + 0.5f);

		// Entering Idle first resets the idle timer. If spits remain, the next aim lets FSM return
		// to Emit. Otherwise the burst ends with the cooldown and the slam phase.
		Utils.InvokeLater(m_acidAimDelay, delegate()
		{
			m_acidSpot.Show(Random.Range(MinAcidDuration, MaxAcidDuration));
			CurrentState = CharacterState.Idle;

			AcidCount--;
			if (AcidCount > 0)
			{
				SpitRandom(m_acidAimDelay);
			}
			else
			{
				m_acidAttackCheck = 0f;
				_rangeAttack.StartCooldown();
				CurrentState = CharacterState.Custom;
			}
		});
	}

	public void OnSlamComplete()
	{
		if (slamCompleted)
		{
			return;
		}

		slamCompleted = true;

		if (!_meleeAttack)
		{
			return;
		}

		_meleeAttack.StartCooldown();

		bool needRecover = false;
		for (int i=0; i<TargetList.Count; i++)
		{
			Transform target = TargetList[i];
			if (!target)
			{
				continue;
			}

			CharacterActor character = target.GetComponent<CharacterActor>();
			// Reach is measured from the spit emitter at the head, not from the worm's body.
			Vector3 offset = target.transform.position - m_acidParticles.transform.position;
			if (offset.magnitude <= _meleeAttack.Reach)
			{
				// Only y is replaced, so a target 3 units ahead along x is pushed along (3, 5, 0).
				offset.y = 5f;
				if (character)
				{
					character.Impulse(offset, _meleeAttack.Impulse);
					if (application)
					{
						application.Controller.Game.OnAttack(this, character);
					}
					character.TakeDamage(GameController.CalculateDamage(Data, _meleeAttack));
				}
				needRecover = true;
			}
		}

		if (needRecover)
		{
			CurrentState = CharacterState.Idle;
		}
		else
		{
			// On a miss the worm is stunned and a slam effect is placed at the player focus
			// height. The effect plays its scale tween when the stun ends and is destroyed one
			// second later.
			CurrentState = CharacterState.Stun;

			Vector3 effectPosition = m_acidParticles.transform.position;
			effectPosition.y = application.Game.Player.Focus.transform.position.y;
			Transform effect = Instantiate(SlamEffect, effectPosition, SlamEffect.transform.rotation) as Transform;
			effect.GetComponentInChildren<GameEffect>().MoveToEffects = false;
			Utils.InvokeLater(StunDuration, delegate()
			{
				effect.GetComponentInChildren<TweenScale>().Play(true);
			});
			Destroy(effect.gameObject, StunDuration + 1f);
		}
	}

	public void OnTauntComplete()
	{
		// The state passes through Idle so its entry handling runs, then enters Custom 0.1 seconds
		// later to begin the slam windup.
		CurrentState = CharacterState.Idle;

		Utils.InvokeLater(0.1f, delegate()
		{
			CurrentState = CharacterState.Custom;
		});
	}

	private void MoveColliderToHead(bool p_toHead)
	{
		if (m_headTarget == null)
		{
			m_headTarget = GetComponentInChildren<Target>();
		}

		// Discards the cached colliders if any has been destroyed, so they are gathered again from
		// the Target's parent.
		if (m_headColliders != null)
		{
			for (int i=0; i<m_headColliders.Length; i++)
			{
				if (!m_headColliders[i])
				{
					m_headColliders = null;
					break;
				}
			}
		}

		if (m_headColliders == null)
		{
			m_headColliders = m_headTarget.transform.parent.GetComponentsInChildren<TouchCollider>();
		}

		m_headTarget.Active = p_toHead;

		for (int i=0; i<m_headColliders.Length; i++)
		{
			m_headColliders[i].enabled = p_toHead;
			// Both the TouchCollider component and its physics collider are toggled.
			m_headColliders[i].collider.enabled = p_toHead;
		}
	}

	protected override void OnStateChange(CharacterState p_last, CharacterState p_state)
	{
		base.OnStateChange(p_last, p_state);

		switch (p_state)
		{
			case CharacterState.Idle:
				m_acidAttackCheck = 0f;
				break;

			case CharacterState.Taunt:
				PlayAnimation(TauntAnimation);
				break;

			case CharacterState.Custom:
				TargetLockElapsed = 0f;
				TargetLocked = null;
				IsAttacking = false;
				break;

			case CharacterState.Stun:
				PlayAnimation(StunAnimation);
				MoveColliderToHead(true);
				// The delegate checks the worm is still alive, then clears both player characters'
				// targets.
				Utils.InvokeLater(StunDuration, delegate()
				{
					if (this != null && !IsDead)
					{
						CurrentState = CharacterState.Recover;

						application.Game.Player.Ben10.Target = null;
						application.Game.Player.Rook.Target = null;
					}
				});
				break;

			case CharacterState.Recover:
				PlayAnimation(RecoverAnimation);
				MoveColliderToHead(false);
				// Recover lasts the clip's length, then returns to Idle.
				Utils.InvokeLater(RecoverAnimation.length, delegate()
				{
					if (this)
					{
						CurrentState = CharacterState.Idle;
					}
				});
				break;

			case CharacterState.Emit:
				Transform trans = m_acidParticles.transform;

				// Aims the emitter half a unit past the spot along the neck's forward direction.
				Vector3 lookAt = m_acidSpot.transform.position +
					m_neck.forward * 0.5f;

				trans.LookAt(lookAt);
				PlayAnimation(SpitAnimation);
				// With the 0.4 aim delay used by Process, the spit plays at speed 1.6.
				animation[SpitAnimation.name].normalizedSpeed =
					2f - m_acidAimDelay;
				break;
		}
	}

	protected override CharacterState FSM()
	{
		base.FSM();

		// Death is checked before any state logic.
		if (Health <= 0f)
		{
			return CharacterState.Death;
		}

		switch (CurrentState)
		{
			case CharacterState.Idle:
			case CharacterState.CombatIdle:
				if (!IsAttackEnabled)
				{
					return CharacterState.Idle;
				}

				return (AcidCount > 0) ?
					CharacterState.Emit : CharacterState.Idle;

			// These states hold until a callback sets CurrentState directly.
			case CharacterState.Taunt:
				return CharacterState.Taunt;

			case CharacterState.Recover:
				return CharacterState.Recover;

			case CharacterState.Emit:
				return CharacterState.Emit;

			case CharacterState.Stun:
				return CharacterState.Stun;

			case CharacterState.Custom:

				// Custom falls back to Idle only when no slam is in progress and no valid target
				// exists.
				if (!IsAttacking && TargetInRange == null)
				{
					return CharacterState.Idle;
				}

				return CharacterState.Custom;
		}

		return CurrentState;
	}

	protected override void Process()
	{
		base.Process();
		switch (CurrentState)
		{
			case CharacterState.Taunt:
				MoveNeckToTarget(TargetCenter, 2f);
				break;

			case CharacterState.Idle:

				if (!IsAttackEnabled)
				{
					break;
				}

				UpdateTargetList();

				// Check init acid spit
				if (!_rangeAttack.IsCooldown && AcidCount <= 0)
				{
					// The timer runs only while the range attack is off cooldown and no burst is
					// pending; with an AcidDelay of 2, a burst starts after 2 seconds of Idle.
					m_acidAttackCheck += Time.deltaTime;

					if (m_acidAttackCheck >= AcidDelay)
					{
						m_acidAttackCheck = 0f;
						// The int overload excludes its maximum, so a burst spits from
						// MinAcidCount up to MaxAcidCount times.
						AcidCount = Random.Range(MinAcidCount, MaxAcidCount + 1);
						SpitRandom(0.4f);
					}
				}

				if (TargetLocked)
				{
					// Tracks a locked target faster than the group centre.
					MoveNeckToTarget(TargetLocked.position, 5f);
				}
				else
				{
					MoveNeckToTarget(TargetCenter, 3f);
				}
				break;

			case CharacterState.Custom:

				if (IsAttacking)
				{
					break;
				}

				UpdateTargetList();
				Transform targetInRange = TargetInRange;
				// A new target is locked when there is none or the current one has gone inactive.
				if (TargetLocked == null || !TargetLocked.gameObject.activeInHierarchy)
				{
					TargetLocked = targetInRange;
				}

				// Tracks the target for SlamDelay seconds, then starts the slam.
				if (TargetLockElapsed < SlamDelay)
				{
					MoveNeckToTarget(TargetLocked.position, 10f);
				}
				else
				{
					PlayAnimation(SlamAnimation);
					animation[SlamAnimation.name].normalizedSpeed = SlamSpeed;
					IsAttacking = true;
					// The completion is scheduled at the clip's length, regardless of SlamSpeed.
					Utils.InvokeLater(SlamAnimation.length, OnSlamComplete);
					slamCompleted = false;
				}
				TargetLockElapsed += Time.deltaTime;
				break;

			case CharacterState.Emit:
				// Leaves Emit for Custom once the spit animation stops.
				if (!animation.IsPlaying(SpitAnimation.name))
				{
					CurrentState = CharacterState.Custom;
				}
				break;
		}
	}

	protected override void Update()
	{
		base.Update();

		if (!Mobile)
		{
			transform.position = m_fixedPosition;
		}
	}
}
