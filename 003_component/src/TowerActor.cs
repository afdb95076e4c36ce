/*
 * Runs a stationary tower that fires a laser at whichever hero is nearest and within reach. FSM
 * moves from Idle or CombatIdle to EnterBattle once GetNearestTarget finds a hero, then to Attack
 * when the enter animation ends, and back to Idle when no hero is in reach. OnStateChange shows
 * the laser object only in Attack. While attacking, Process turns the laser head and fires through
 * AttackUsingCollider on each cooldown, and LateUpdate enables the shoot sound only while the
 * laser is active in the hierarchy.
 */
using UnityEngine;

public class TowerActor : CharacterActor
{
    public GameObject Laser;
    public Transform LaserHead;
    public float RotationSpeed;

    private float m_cooldownTimer;
    private AudioSource m_shootSound
    {
        get
        {
            // The child is searched for by name on every access.
            Transform t = transform.Find("shoot_sound");
            return t != null ? t.GetComponent<AudioSource>() : null;
        }
    }
    
    protected override void Awake()
    {
        base.Awake();
        // The laser starts hidden and the tower starts idle.
        SetLaser(false);
        CurrentState = CharacterState.Idle;
    }

    private Transform GetNearestTarget()
    {
		// Both heroes must exist, otherwise nothing is targeted.
		if (application.Game.Player.Ben10 == null)
			return null;
		if (application.Game.Player.Rook == null)
			return null;
		
        Transform ben10 = application.Game.Player.Ben10.transform;
        Transform rook = application.Game.Player.Rook.transform;
        
        float distBen10 = Vector3.Distance(transform.position, ben10.position);
        float distRook = Vector3.Distance(transform.position, rook.position);

        // Only the closer living hero is considered; if it is out of reach, the farther one is
        // not tried.
        if (!application.Game.Player.Ben10.IsDead && (distBen10 < distRook || application.Game.Player.Rook.IsDead))
        {
            // With a reach of 5, Ben10 at 4 and Rook at 6 returns Ben10; equal distances go to the
            // Rook branch.
            if (distBen10 < m_defaultAttack.Reach)
            {
                return ben10;
            }
        }
        else
        {
            if (!application.Game.Player.Rook.IsDead && distRook < m_defaultAttack.Reach)
            {
                return rook;
            }
        }

        return null;
    }

    private void Turn()
    {
        Vector3 dir = (Target.position - LaserHead.position);
        // Flattening y keeps the head turning only around the vertical axis; each frame it moves
        // RotationSpeed * deltaTime of the way toward the target.
        dir.y = 0;
        LaserHead.rotation = Quaternion.Slerp(LaserHead.rotation, Quaternion.LookRotation(dir, Vector3.up), RotationSpeed * Time.deltaTime);
    }

    private void CapsuleCast()
    {
        AttackUsingCollider(Laser);
    }

    private void SetLaser(bool p_active)
    {
        if (Laser != null)
        {
            Laser.SetActive(p_active);
        }
    }

    private void LateUpdate()
    {
        if (Laser != null && m_shootSound)
            m_shootSound.enabled =Laser.activeInHierarchy;
    }

    protected override void OnStateChange(CharacterState p_last, CharacterState p_state)
    {
        // Base OnStateChange is not called, so only these cases act on a state change.
        switch (p_state)
        {
            case CharacterState.Idle:
            case CharacterState.CombatIdle:
                SetLaser(false);
                break;
            case CharacterState.EnterBattle:
                PlayAnimation(EnterBattleAnimation);
                break;
            case CharacterState.Attack:
                SetLaser(true);
                break;
            default:
                break;
        }
    }

    protected override CharacterState FSM()
    {
        switch (CurrentState)
        {
            case CharacterState.Idle:
            case CharacterState.CombatIdle:
                Target = GetNearestTarget();
                if (Target != null)
                {
                    return CharacterState.EnterBattle;
                }
                return CharacterState.Idle;
            case CharacterState.EnterBattle:
                if (!animation.IsPlaying(EnterBattleAnimation.name))
                {
                    return CharacterState.Attack;
                }
                return CharacterState.EnterBattle;
            case CharacterState.Attack:
                Target = GetNearestTarget();
                if (Target == null)
                {
                    return CharacterState.Idle;
                }
                return CharacterState.Attack;
            default:
                return CurrentState;
        }
    }

    protected override void Process()
    {
        switch (CurrentState)
        {
            case CharacterState.Attack:
                Turn();

                // Entering Attack with the timer at or below zero fires at once and then waits
                // Cooldown seconds; the timer is not reset on leaving Attack, so leftover time
                // carries into the next attack.
                if (m_cooldownTimer > 0)
                {
                    m_cooldownTimer -= Time.deltaTime;
                }
                else
                {
                    m_cooldownTimer = m_defaultAttack.Cooldown;
                    CapsuleCast();
                }
                break;
        }
    }
}
