/*
 * Drives an actor that switches between a gun set and a bazooka set. The Mode setter unlocks one
 * Agent and locks the other, points Agent at the active one, and swaps the idle, run and death
 * clips and the weapon renderers. Awake applies the serialized mode first, then forces Bazooka
 * once the player profile records this enemy as killed. While in Bazooka mode, Process keeps the
 * actor facing its target during AttackBegin.
 */
using UnityEngine;

public class RhomboidActor : CharacterActor
{
	public enum AttackMode
	{
		Gun,
		Bazooka,
	}

	public Agent Agent;
	[SerializeField]
	private AttackMode m_mode;

	public GameObject GunLeft;
	public GameObject GunRight;
	public Agent GunAgent;
	public AnimationClip GunIdle;
	public AnimationClip GunRun;
	public AnimationClip GunDeath;

	public GameObject Bazooka;
	public Agent BazookaAgent;
	public AnimationClip BazookaIdle;
	public AnimationClip BazookaRun;
	public AnimationClip BazookaDeath;

	public AgentBehaviour BerserkBehaviour;

	public AttackMode Mode
	{
		get
		{
			return m_mode;
		}
		set
		{
			m_mode = value;
			switch (m_mode)
			{
			case AttackMode.Gun:
				GunAgent.Unlock();
				BazookaAgent.Lock();

				Agent = GunAgent;
				// The combat idle and normal idle clips are set to the same clip.
				CombatIdleAnimation = IdleAnimation = GunIdle;
				RunAnimation = GunRun;
				DeathAnimation = GunDeath;
				GunLeft.renderer.enabled = true;
				GunRight.renderer.enabled = false;
				Bazooka.renderer.enabled = false;
				break;

			case AttackMode.Bazooka:
				GunAgent.Lock();
				BazookaAgent.Unlock();

				Agent = BazookaAgent;
				CombatIdleAnimation = IdleAnimation = BazookaIdle;
				RunAnimation = BazookaRun;
				DeathAnimation = BazookaDeath;
				GunLeft.renderer.enabled = false;
				GunRight.renderer.enabled = false;
				Bazooka.renderer.enabled = true;
				break;
			}
		}
	}

	protected override void Awake()
	{
		// Applied before base.Awake so the agents, clips and renderers already match the
		// serialized mode.
		Mode = m_mode; // redundant for changes in inspector
		base.Awake();

		if (application.Controller.Profile.Data.KilledRhomboid)
		{
			Mode = AttackMode.Bazooka;
		}
	}
	
	public void BerserkEnable()
	{
		// Adds the behaviour to GunAgent whatever the current mode is.
		GunAgent.AddBehaviour(BerserkBehaviour);
	}

	protected override void OnStateChange(CharacterState p_last, CharacterState p_state)
	{
		base.OnStateChange(p_last, p_state);
	}

	protected override CharacterState FSM()
	{
		CharacterState cs = base.FSM();

		return cs;
	}

	protected override void Process()
	{
		base.Process();
		// Only the bazooka turns to track the target while its attack winds up.
		if (Mode == AttackMode.Bazooka && CurrentState == CharacterState.AttackBegin)
		{
			FaceTarget();
		}
	}
}
