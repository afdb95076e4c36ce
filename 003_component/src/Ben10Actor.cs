using UnityEngine;

public class Ben10Actor : PlayerActor
{
    public AnimationClip OmnitrixAnimation;

    public AudioClip HeroTime;

    public AudioClip[] OmniLinkSonicEffects;
    public AudioClip OmnitrixButtonEffect;

    /// <summary>
    /// Drain and recovery are per frame scaled by time scale, not per second, so the real rate
    /// depends on frame rate.
    /// </summary>
    public float ManaDrainRate = 0.1f;
    public float ManaRecoverRate = 0.025f;

    /// <summary>
    /// Allows the user to disable alien mana drain. Useful for debugging.
    /// </summary>
    public bool ManaDrainEnable = true;

    /// <summary>
    /// Checks whether the Ben10 is an alien.
    /// </summary>
    public bool IsAlien
    {
        get
        {
            return Type != CharacterType.Ben10;
        }
    }

    protected override void OnStateChange(CharacterState p_last, CharacterState p_state)
    {
        base.OnStateChange(p_last, p_state);

        // Ben cannot be hurt for the whole morph animation; leaving the Morph state in any way
        // clears it.
        if (p_state == CharacterState.Morph)
        {
            Invincible = true;
        }

        if (p_last == CharacterState.Morph)
        {
            Invincible = false;
        }

        switch (p_state)
        {
            case CharacterState.Morph:
                PlayAnimation(OmnitrixAnimation, true, 0.1f);
                // The transformation fires only if Ben is still morphing when the clip ends, so a
                // hit or death that interrupts the morph cancels it.
                Utils.InvokeLater(OmnitrixAnimation.length, delegate()
                                                                              {
                                                                                  if (CurrentState == CharacterState.Morph)
                                                                                  {
                                                                                      Transformation();
                                                                                  }
                                                                              });
                break;
        }
    }

    protected override void Awake()
    {
        base.Awake();

        if (Type == CharacterType.XLR8)
        {
            foreach (AnimationState current in animation)
            {
                current.speed = 2.0f;
            }
        }

        if (Type == CharacterType.Ben10)    //fix for attack animations being slow for the OV!
        {
            foreach (AnimationState current in animation)
            {
                // The non-short-circuit | operator still gives the right result here because both
                // sides are plain bools.
                if ((current.name == "ben10_attack03") | (current.name == "ben10_kick_attack"))
                {
                    current.speed = 2.0f;
                }
            }
        }
    }

    protected override void Update()
    {
        base.Update();

        if (controller == null)
        {
            return;
        }

        if (IsAlien)
        {
            float drain = ManaDrainEnable ? ManaDrainRate * Time.timeScale : 0;
            // Running out of mana as an alien forces Ben back into his own form.
            if (!SpendMana(drain))
            {
                application.Game.EndTransformation();
            }
        }
        else
        {
            // Mana only recovers while Ben is in his own form.
            RestoreMana(ManaRecoverRate * Time.timeScale);
        }
    }

    /// <summary>
    /// Activate the Omnitrix. Is not used in Battle Mode.
    /// </summary>
    public void ActivateOmnitrix()
    {
        if (IsDead)
        {
            return;
        }

        if (application.UI != null && application.Game.Card != null)
        {
            if (CurrentState != CharacterState.Morph)
            {
                /// Charges the Omnitrix, looks for the alien.
                application.UI.Hud.ChargeOmnitrix(true);
            }
        }

        if (HeroTime != null && CurrentState != CharacterState.Morph)
        {
            application.Game.Environment.Effect.PlaySound(HeroTime, 0.75f);
        }

        if (OmnitrixButtonEffect != null)
        {
            application.Game.Environment.Effect.PlaySound(OmnitrixButtonEffect, .75f);
        }

        CurrentState = CharacterState.Morph;
    }

    public void OmnitrixEffect()
    {
        application.Game.Environment.Effect.MorphStart(this);
    }

    /// <summary>
    /// Ben's transformation effect.
    /// </summary>
    public void Transformation()
    {
        // Every actor within 3 units except Ben himself is knocked away, with one unit of upward
        // lift added to the direction before the impulse.
        Collider[] objects = Physics.OverlapSphere(transform.position, 3.0f);

        foreach (Collider o in objects)
        {
            CharacterActor ca = o.GetComponent<CharacterActor>();
            if (ca == null)
            {
                continue; // not an actor, so we can't touch it, can we?
            }

            if (ca == application.Game.Player.Ben10)
            {
                continue;
            }

            Vector3 dir = (ca.transform.position - transform.position).normalized;
            dir.y += 1;
            ca.Impulse(dir, 10);
        }

        application.Game.StartTransformation();
    }

    /// <summary>
    /// Faints Ben 10. Is intended so Rook can kick his butt.
    /// </summary>
    public void Faint()
    {
        Health = 0;
    }

    /// <summary>
    /// Track the distance Ben has walked during the game.
    /// </summary>
    /// <param name="p_direction">The direction Ben is walking.</param>
    public void TrackDistanceWalked(Vector3 p_direction)
    {
        Vector3 dir = p_direction.normalized * Speed * Time.deltaTime;
        // When the step would overshoot the move target, only the remaining distance to the target
        // is counted, so the walked distance is not inflated.
        if (MoveTarget != Vector3.zero)
        {
            float currDist = Vector3.Distance(transform.position, MoveTarget);
            float futrDist = Vector3.Distance(transform.position + dir, MoveTarget);
            if (currDist < futrDist)
            {
                dir = MoveTarget - transform.position;
            }
        }

        // Distance is recorded only when application, controller and profile all exist.
        if (application && application.Controller && application.Controller.Profile)
        {
            application.Controller.Profile.Data.DistanceWalked += dir.magnitude;
        }
    }

    /// <summary>
    /// The actual Ben's movement. Includes keeping track of movement.
    /// </summary>
    /// <param name="p_direction">The direction that Ben will walk. Direction is not normalized.</param>
    /// <param name="p_speed">The speed Ben will walk faster or slower.</param>
    /// <param name="p_target">The target Ben will walk towards. Useful for NPC's.</param>
    /// <param name="p_moveHelper">
    /// A different object Ben's collider will walk on. Useful when destroying a wall and we don't want Ben to get stuck on the comebacktopiacetile.
    /// </param>
    public override void Move(
        Vector3 p_direction,
        float p_speed,
        Vector3 p_target,
        Transform p_moveHelper = null)
    {
        TrackDistanceWalked(p_direction);

        base.Move(p_direction, p_speed, p_target, p_moveHelper);
    }
}
