/*
 * Drives an enemy that fights with groups of laser beams, buffs its fellow wave enemies and
 * summons spawn actions. Start initializes each LaserAttack. BeginLaserById and EndLaser keep at
 * most one laser as CurrentLaser, and during Attack, Process re-aims that laser at TargetActor
 * every frame. BuffHeal or BuffDefense records a buff and enters Emit, which locks the agent and
 * plays the buff animation; ApplyBuff then unlocks the agent, returns to idle and gives the buff
 * to the other enemies of the current wave. Summon picks a count, and OnSummon spawns that many
 * entries one second later.
 */
using UnityEngine;
using System.Collections.Generic;

public class Automaton : CharacterActor
{
    public GameBuff HealBuff;
    public GameBuff DefenseBuff;
    private GameBuff m_targetBuff;
    public AnimationClip BuffAnimation;

    public bool HasSelfDestruct;

    /// <summary>
    /// Holds one group of LineRenderer beams that are switched on and off together and aimed at a
    /// single Target.
    /// </summary>
    [System.Serializable]
    public class LaserAttack
    {
        public List<LineRenderer> Emitter;
        public float OscilationRange;
        public Transform Target;
        public HealBuff HealBuff;
        public DefenseBuff DefenseBuff;

        /// <summary>
        /// Per-emitter phase in degrees that drives the vertical wobble of each beam's end point;
        /// Initialize fills it, so Update relies on Initialize having run first.
        /// </summary>
        private List<float> m_oscilation;

        public void Initialize()
        {
            m_oscilation = new List<float>();

            for (int i = 0; i < Emitter.Count; i++)
            {
                // A random start phase between 0 and OscilationRange degrees keeps the emitters of
                // one group out of step.
                m_oscilation.Add(Random.value * OscilationRange);
                Emitter[i].gameObject.SetActive(false);
            }
        }

        public void Pulse(float p_duration)
        {
            Enable();
            // Calling Update right after Enable stretches the beams to Target at once; Process
            // refreshes only CurrentLaser, so a pulsed laser that is not current keeps these end
            // points until the delayed Disable.
            Update();
            Utils.InvokeLater(p_duration, delegate { Disable(); });
        }

        public void Enable()
        {
            for (int i = 0; i < Emitter.Count; i++)
            {
                Transform p = Emitter[i].transform.parent;
                Emitter[i].useWorldSpace = true;
                Emitter[i].gameObject.SetActive(true);
                // Both points start at the emitter, so the beam has zero length until Update sets
                // its end.
                Emitter[i].SetPosition(0, Emitter[i].transform.position);
                Emitter[i].SetPosition(1, Emitter[i].transform.position);
            }
        }

        public void Disable()
        {
            for (int i = 0; i < Emitter.Count; i++)
            {
                Emitter[i].gameObject.SetActive(false);
            }
        }

        public void Update()
        {
            // oscilation
            for (int i = 0; i < Emitter.Count; i++)
            {
                // Adds 720 degrees per second, which is two full sine cycles per second.
                m_oscilation[i] += Time.deltaTime * 360f * 2f;
                Vector3 start = Emitter[i].transform.position;
                Vector3 end = Target.position;
                // The end point rises between 0 and 0.5 above Target: a phase of 90 degrees gives
                // 0.25 + 0.25 = 0.5, and a phase of 270 gives 0.
                end.y += 0.25f + Mathf.Sin(m_oscilation[i] * Mathf.Deg2Rad) * 0.25f;
                Emitter[i].SetPosition(0, start);
                Emitter[i].SetPosition(1, end);
            }
        }
    }

    public List<LaserAttack> Laser;
    public LaserAttack CurrentLaser;

    public List<SpawnAction> SpawnList;
    public Agent Agent;

    private int m_summonCount;
    private int m_summonIndex;

    private void Start()
    {
        Agent = GetComponent<Agent>();

        for (int i = 0; i < Laser.Count; ++i)
        {
            Laser[i].Initialize();
        }
    }

    public void OnDeathComplete()
    {
        if (HasSelfDestruct)
        {
            SelfDestruct();
        }
    }

    public void BeginLaser()
    {
        BeginLaserById(0);
    }

    public void BeginLaserById(int p_laser)
    {
        // Every laser is switched off first so only the chosen one shows; an index outside Laser
        // throws ArgumentOutOfRangeException.
        for (int i = 0; i < Laser.Count; i++)
        {
            Laser[i].Disable();
        }

        CurrentLaser = Laser[p_laser];
        CurrentLaser.Enable();
    }

    public void EndLaser()
    {
        CurrentLaser = null;

        for (int i = 0; i < Laser.Count; i++)
        {
            Laser[i].Disable();
        }
    }

    public void PulseLaser(int p_laser, float p_duration)
    {
        // Pulse aims at this actor's Target, not at TargetActor, and does not change CurrentLaser.
        Laser[p_laser].Target = Target;
        Laser[p_laser].Pulse(p_duration);
    }

    public void ApplyBuff()
    {
        // Undoes the Agent.Lock made on entering Emit, and leaves Emit before the early returns,
        // so the state is restored even when there is no buff or no wave.
        Agent.Unlock();
        CurrentState = CharacterStateIdle;

        if (!m_targetBuff)
        {
            return;
        }

        WaveAction w = application.Game.Trigger.CurrentWave;
        if (!w)
        {
            return;
        }

        // Every enemy of the current wave except this one gets the buff; m_targetBuff is kept, so
        // a later call repeats the same buff.
        for (int i = 0; i < w.Enemies.Count; i++)
        {
            CharacterActor e = w.Enemies[i];
            if (e == this as CharacterActor)
            {
                continue;
            }

            e.AddBuff(m_targetBuff);
        }
    }

    public void BuffHeal()
    {
        CurrentState = CharacterState.Emit;
        m_targetBuff = HealBuff;
    }

    public void BuffDefense()
    {
        CurrentState = CharacterState.Emit;
        m_targetBuff = DefenseBuff;
    }

    public void SelfDestruct()
    {
    }

    public void Summon(int p_min, int p_max)
    {
        // randomize list
        Utils.Shuffle(SpawnList);
        m_summonIndex = 0;
        // Integer Random.Range excludes the maximum, so Summon(2, 5) yields 2, 3 or 4.
        m_summonCount = Random.Range(p_min, p_max);

    }

    public void OnSummon()
    {
        if (m_summonCount > 0)
        {
            // The count is copied because m_summonCount is zeroed below, before the delayed
            // delegate runs.
            int count = m_summonCount;
            Utils.InvokeLater(1f, delegate ()
            {
                for (int i = 0; i < count; ++i)
                {
                    // m_summonIndex keeps counting across summons and wraps around the shuffled
                    // list: with three entries and a count of five, entries 0, 1, 2, 0, 1 run.
                    int id = m_summonIndex % SpawnList.Count;
                    SpawnList[id].transform.parent = transform.parent;
                    SpawnList[id].Run();
                    ++m_summonIndex;
                }
            });
            
        }

        m_summonCount = 0;
    }

    protected override void OnStateChange(CharacterState p_last, CharacterState p_state)
    {
        base.OnStateChange(p_last, p_state);

        switch (p_state)
        {
            case CharacterState.Idle:
            case CharacterState.CombatIdle:
                 EndLaser();
                break;
            case CharacterState.Emit:
                // Emit locks the agent and cancels any attack; ApplyBuff is the step that unlocks
                // it again.
                Agent.Lock();
                CancelAttack();
                PlayAnimation(BuffAnimation);
                EndLaser();
                break;
            case CharacterState.Death:
                EndLaser();
                break;
        }
    }

    protected override void Process()
    {
        base.Process();

        switch (CurrentState)
        {
            case CharacterState.Attack:
                // Losing reach while a laser is active drops the laser and falls back to Idle, so
                // the check below then finds no laser.
                if (!HasReached && CurrentLaser != null)
                {
                    CurrentLaser.Disable();
                    CurrentLaser = null;
                    CurrentState = CharacterState.Idle;
                }

                if (CurrentLaser != null)
                {
                    // Without a TargetActor the laser keeps its last Target and end points for
                    // this frame.
                    Transform t = (TargetActor) ? TargetActor.transform : null;
                    if (t)
                    {
                        CurrentLaser.Target = t;
                        CurrentLaser.Update();
                    }
                }

                break;
        }
    }
}
