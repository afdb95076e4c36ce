/*
 * Holds the tunable settings of one attack as an asset and runs two countdowns for it each frame:
 * a loop duration and a cooldown. Initialize zeroes both timers and registers the asset with
 * Activity so that OnUpdate is called every frame. The cooldown runs in two steps: PrepareCooldown
 * loads the full Cooldown value, and StartCooldown lets OnUpdate begin draining it. StartLoop
 * loads Duration, and OnUpdate drains that at once.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using jaldatec.system;

public class AttackData : ScriptableObject, IUpdateable
{
    public AttackType Type;
    public bool UsePush = true;
    public bool UseMove;
    public LayerMask Target;
    public AnimationClip BeginAnimation;
    public AnimationClip AttackAnimation;
    public AnimationClip EndAnimation;
    public List<GameBuff> BuffList;
    public ProjectileEntity Projectile;
    public GameEffect HitParticle;
    public float Power;
    public float Reach;
    public float Multiplier;
    public float Duration;
    private float m_durationElapsed;
    public float Cooldown;
    /// <summary>
    /// Seconds of cooldown left, counted down from Cooldown to 0.
    /// </summary>
    [SerializeField]
    private float m_cooldownElapsed;
    public float Impulse;
    public float ManaCost;

    /// <summary>
    /// Set by StartCooldown. OnUpdate drains m_cooldownElapsed only while this is true, and clears
    /// it when the timer reaches 0.
    /// </summary>
    private bool m_cooldownReady;

    public bool IsLoop
    {
        get
        {
            // Both the begin and end clips are needed; if either one is null, IsLoop is false.
            return BeginAnimation != null && EndAnimation != null;
        }
    }

    public bool IsLoopActive
    {
        get
        {
            return Duration <= 0 ? false : m_durationElapsed > 0;
        }
    }

    public bool IsCooldown
    {
        get
        {
            // True only between StartCooldown and the end of the countdown; a cooldown that has
            // been prepared but not started does not count.
            return m_cooldownElapsed > 0 && m_cooldownReady;
        }
    }

    public float CoolDownRatio
    {
        get
        {
            // Fraction of the cooldown that has passed. For example, Cooldown 4 with 1 second left
            // gives 1 - 1/4 = 0.75. An attack with no cooldown reads as 1.
            return Cooldown <= 0 ? 1 : 1 - m_cooldownElapsed / Cooldown;
        }
    }

    public void Initialize()
    {
        m_cooldownElapsed = 0;
        m_durationElapsed = 0;
        Activity.Add(this);
        m_cooldownReady = false;
    }

    public void StartLoop()
    {
        m_durationElapsed = 0;
        if (Duration <= 0) return;

        m_durationElapsed = Duration;
    }

    public void PrepareCooldown()
    {
        if (Cooldown <= 0) return;

        m_cooldownElapsed = Cooldown;
    }

    public void StartCooldown()
    {
        if(Cooldown <= 0) return;
        // Without an earlier PrepareCooldown the timer is 0, so the cooldown never starts.
        if(m_cooldownElapsed <= 0) return;
        m_cooldownReady = true;
    }

    private void OnDestroy()
    {
    }

    public void OnUpdate()
    {
        if (m_cooldownReady)
        {
            m_cooldownElapsed -= Time.deltaTime;
            if (m_cooldownElapsed <= 0)
            {
                m_cooldownElapsed = 0;
                m_cooldownReady = false;
            }
        }
        if (m_durationElapsed > 0)
        {
            m_durationElapsed -= Time.deltaTime;
            if (m_durationElapsed <= 0)
            {
                m_durationElapsed = 0;
            }
        }
    }
}
