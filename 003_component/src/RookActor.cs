/*
 * Controls Rook's weapons, proto armor and attack movement on top of PlayerActor. Each WeaponData
 * entry ties a ProtoToolType to weapon objects found by name in Rook's hierarchy and to its attack
 * list, and CurrentWeaponType picks the entry that GetAttack, drawing and cooldowns use.
 * DrawWeapon and SheathWeapon only start a timer; Update scales the weapon objects over it and
 * draws or sheathes on its own from battle state, target and death. Mana drives the Recovering
 * flag, which switches damage reduction off until mana is full again. ChangeWeapon swaps between
 * the profile's proto tool and the equipped medal's tool.
 */
using UnityEngine;
using System.Collections.Generic;

public class RookActor : PlayerActor
{
    /// <summary>
    /// The amount of damage that is reduced when Rook is protArmored.
    /// </summary>
    public float ProtoArmorDamageReduction = .5f;

    /// <summary>
    /// Indicates whether Rook is recovering from the attack.
    /// </summary>
    public bool Recovering;

    /// <summary>
    /// The color returned when Rook is transfigured.
    /// </summary>
    public Color ProtoArmorColor = new Color(255, 165, 0);

    #region Weapons and Tools
    /// <summary>
    /// These hold the duration of the current draw or sheath and the time left in it. Update counts
    /// m_drawTimer down to zero and divides it by m_drawTime to scale the weapon.
    /// </summary>
    private float m_drawTime;
    private float m_drawTimer;

    /// <summary>
    /// True once a draw has finished, until a sheath finishes. During either transition it keeps
    /// the value it had before the transition started.
    /// </summary>
    public bool WeaponDrawn;

    [SerializeField]
    private ProtoToolType m_currentWeaponType;

    public List<WeaponData> WeaponsList;
    #endregion

    /// <summary>
    /// Material used to color the MilkyWay when protoarmored.
    /// </summary>
    private Material m_material;

    private Renderer m_rookRenderer;

    public AnimationClip QuickSlashes;
    /// <summary>
    /// Set while the QuickSlashes clip plays, so the root reset in Update runs only once, on the
    /// first frame after the clip stops.
    /// </summary>
    bool m_quickSlashes;
    string QuickSlashesName;

    /// <summary>
    /// Checks whether Rook is protoarmored.
    /// </summary>
    public bool ProtoArmored
    {
        get
        {
            // Protection needs mana left, no recovery in progress and an active battle; only then
            // does TakeDamage apply the damage reduction.
            return Mana > 0 && !Recovering && application.Game.InBattle;
        }
    }

    public bool MovingWeapon
    {
        get
        {
            // True while a draw or sheath started by DrawWeapon, SheathWeapon or ChangeWeapon is
            // still running.
            return m_drawTimer > 0;
        }
    }

    /// <summary>
    /// The type of the proto tool Rook is currently using in the game.
    /// </summary>
    public ProtoToolType CurrentWeaponType
    {
        get
        {
            return m_currentWeaponType;
        }

        set
        {
            // Assigning the same type again still disables that weapon's data first, because the
            // old and new entries are then the same.
            if (m_currentWeaponType != ProtoToolType.None)
            {
                /// If the weapon changed, we need to disable the previous one in the list.
                WeaponData weaponData = GetWeaponData(m_currentWeaponType);
                if (weaponData != null)
                {
                    weaponData.Disable();
                }
            }
            // The type must be stored before GetAttack runs, because GetAttack reads the weapon
            // data through m_currentWeaponType.
            m_currentWeaponType = value;

            m_defaultAttack = GetAttack(AttackType.Default);
        }
    }

    public WeaponData CurrentWeaponData
    {
        get
        {
            return GetWeaponData(m_currentWeaponType);
        }
    }

    private Renderer m_renderer
    {
        get
        {
            // The renderer is looked up on first use and cached in m_rookRenderer.
            if (m_rookRenderer == null)
            {
                m_rookRenderer = GetComponentInChildren<SkinnedMeshRenderer>();
            }
            return m_rookRenderer;
        }
    }

    protected override void Awake()
    {
        // Binds each entry's weapon objects by name, searching Rook's whole hierarchy, before any
        // weapon type is selected.
        foreach (WeaponData weapData in WeaponsList)
        {
            weapData.Weapon = FindWeapon(weapData.WeaponName, transform);
            weapData.WeaponDual = FindWeapon(weapData.WeaponNameDual, transform);

            for (int i = 0; i < weapData.AttackList.Count; ++i)
            {
                // Null attack entries are removed, and decrementing i makes the next pass check
                // the element that shifted into this slot. For example, with [A, null, B], the
                // null at index 1 is removed, i returns to 1 and B is initialized there.
                if (!weapData.AttackList[i])
                {
                    weapData.AttackList.RemoveAt(i--);
                    continue;
                }

                AttackData attackData = weapData.AttackList[i];
                attackData.Initialize();
            }
        }

        // The type is set through the property before base.Awake, so the default attack comes from
        // the chosen weapon. When a profile exists, its saved proto tool replaces the serialized
        // type.
        if (application.Controller.Profile == null)
        {
            this.CurrentWeaponType = this.m_currentWeaponType;
        }
        else 
            this.CurrentWeaponType = this.m_currentWeaponType = application.Controller.Profile.Data.CurrentProtoTool;

        base.Awake();

        // Caches the clip name for the IsPlaying check in Update, so QuickSlashes must be
        // assigned.
        this.QuickSlashesName = this.QuickSlashes.name;
    }

    private WeaponData GetWeaponData(ProtoToolType p_type)
    {
        // A linear search that returns the first entry of the given type, or null when the list
        // has none.
        for (int i = 0; i < WeaponsList.Count; ++i)
        {
            if (WeaponsList[i].Type == p_type)
            {
                return WeaponsList[i];
            }
        }
        return null;
    }

    private GameObject FindWeapon(string p_name, Transform p_target)
    {
        // A depth-first search that tests the node itself before its children. It returns the
        // first match, or null if nothing in the subtree has that name.
        if (p_target.name == p_name)
        {
            return p_target.gameObject;
        }

        for (int i = 0; i < p_target.childCount; ++i)
        {
            Transform target = p_target.GetChild(i);
            GameObject obj = FindWeapon(p_name, target);
            if (obj != null)
            {
                return obj;
            }
        }
        return null;
    }

    public override AttackData GetAttack(AttackType p_type)
    {
        WeaponData weaponData = CurrentWeaponData;
        // Both failures log an error and return null, so callers must handle a missing attack.
        if (weaponData == null)
        {
            Debug.LogError("RookActor> The current weapon does not have any data!");
            return null;
        }

        AttackData data = weaponData.GetAttack(p_type);
        if (data == null)
        {
            Debug.LogError("RookActor> The attack [" + p_type + "] for the weapon [" + weaponData.Type + "] does not exists!");
        }
        return data;
    }

    protected override void Death()
    {
        base.Death();

        // Death sheathes the weapon over 0.1 seconds, and Ressurect draws it over the same time.
        SheathWeapon(.1f);
    }

    public override void Ressurect(float p_percentage)
    {
        base.Ressurect(p_percentage);

        DrawWeapon(.1f);
    }

    protected override void Update()
    {
        // Sheathes a dead Rook only when no draw or sheath is running. The same check repeats
        // after base.Update, so a state that turns to Death during that call is also caught this
        // frame.
        if (CurrentState == CharacterState.Death && !MovingWeapon)
        {
            SheathWeapon(.1f);
        }

        base.Update();

        if (controller == null)
        {
            return;
        }

        if (m_material == null)
        {
            // Runs only while m_material is null, so the material is cloned once per actor.
            m_material = m_renderer.materials[0] = Instantiate(m_renderer.sharedMaterials[0]) as Material;
        }

        // Recovering starts when mana runs out and ends only when mana is exactly full, so
        // ProtoArmored stays false for the whole refill. For example, mana at half after running
        // out still counts as recovering.
        if (Mana <= 0 && !Recovering)
        {
            Recovering = true;
			application.Game.Environment.Effect.PlayerStrongHit(transform.position);
        }
        else if (Mana == MaxMana && Recovering)
        {
            Recovering = false;
			application.Game.Environment.Effect.Play(EffectType.AreaAttack, transform.position);
        }

        // A draw grows the scale from 0 to 1 as 1 - timer / time, and a sheath shrinks it as timer
        // / time. With a 0.5 second draw and 0.2 seconds left, the scale is 1 - 0.2 / 0.5 = 0.6.
        if (m_drawTimer > 0)
        {
            m_drawTimer -= Time.deltaTime;

            if (!WeaponDrawn)
            {
                // The timer is clamped to zero before scaling, so the last frame of a draw ends at
                // a scale of exactly 1.
                if (m_drawTimer <= 0)
                {
                    m_drawTimer = 0;
                    WeaponDrawn = true;
                }

                CurrentWeaponData.Weapon.transform.localScale = Vector3.one * (1 - m_drawTimer / m_drawTime);
                if (CurrentWeaponData.WeaponDual)
                {
                    CurrentWeaponData.WeaponDual.transform.localScale = Vector3.one * (1 - m_drawTimer / m_drawTime);
                }
            }
            else
            {
                if (m_drawTimer <= 0)
                {
                    // At the end of a sheath the scale reaches 0 and the weapon objects are
                    // deactivated. DrawWeapon activates them again.
                    m_drawTimer = 0;
                    WeaponDrawn = false;
                    CurrentWeaponData.Weapon.SetActive(false);
                    if (CurrentWeaponData.WeaponDual)
                    {
                        CurrentWeaponData.WeaponDual.SetActive(false);
                    }
                }

                CurrentWeaponData.Weapon.transform.localScale = Vector3.one * (m_drawTimer / m_drawTime);
                if (CurrentWeaponData.WeaponDual)
                {
                    CurrentWeaponData.WeaponDual.transform.localScale = Vector3.one * (m_drawTimer / m_drawTime);
                }
            }
        }
        else 
        {
            // With no transition running, a battle keeps a living Rook armed with a 0.5 second
            // draw. Outside battle he draws for a destructable target and sheathes when he has no
            // target.
            if (application.Game.InBattle)
            {
                if (!WeaponDrawn && CurrentState != CharacterState.Death)
                {
                    DrawWeapon(.5f);
                }
            }
            else
            {
                if (Target != null && Target.GetComponent<Destructable>() != null && !WeaponDrawn)
                {
                    DrawWeapon(.1f);
                }
                else 
                if (Target == null && WeaponDrawn)
                {
                    SheathWeapon(.1f);
                }

            }
        
        }

        if (CurrentState == CharacterState.Death && !MovingWeapon) 
        {
            SheathWeapon(.1f);
        }

        if (animation.IsPlaying(QuickSlashesName))
        {
            m_quickSlashes = true;
        }
        else if (m_quickSlashes)// Animation has ended, reset back to zero. Why? because the reference also
            // is being used in other areas in Attacks.
        {
            m_quickSlashes = false;
            transform.FindChild("rook/master/root").position = Vector3.zero;
        }

    }

    /// <summary>
    /// Reduces the damage Rook takes by the proto armor damage reduction.
    /// </summary>
    /// <param name="p_damage"></param>
    public override void TakeDamage(float p_damage)
    {
        // While protoarmored, with the default 0.5 reduction, 40 damage becomes 20; Abs keeps a
        // reduction above 1 from turning damage into healing.
        base.TakeDamage(ProtoArmored ? p_damage * System.Math.Abs(1 - ProtoArmorDamageReduction) : p_damage);
    }

    /// <summary>
    /// When activated in Combat Practice test mode, will start the cooldaowns, but never will end them.
    /// </summary>
    public override void StartAllCooldowns()
    {
        // Only the current weapon's attacks start their cooldowns; other weapons' attacks are left
        // as they are.
        foreach (AttackData current in CurrentWeaponData.AttackList)
        {
            current.StartCooldown();
        }
    }

    /// <summary>
    /// Draws Rook's weapon in game.
    /// </summary>
    /// <param name="p_time">The time it will take for Rook to draw his equipment.</param>
    public void DrawWeapon(float p_time)
    {
        DebugLog("DrawWeapon!");
        // Has no effect while the weapon is drawn, and that includes a sheath still in progress,
        // since WeaponDrawn only turns false when the sheath ends.
        if (WeaponDrawn)
        {
            return;
        }

        // The objects are activated at once, and Update scales them up from zero over p_time.
        m_drawTimer = m_drawTime = p_time;
        CurrentWeaponData.Weapon.SetActive(true);
        if (CurrentWeaponData.WeaponDual)
        {
            CurrentWeaponData.WeaponDual.SetActive(true);
        }
    }

    /// <summary>
    /// Saves Rook's weapon.
    /// </summary>
    /// <param name="p_time"></param>
    public void SheathWeapon(float p_time)
    {
        DebugLog("SheathWeapon!");
        // Has no effect while not drawn, including during a draw still in progress. Otherwise it
        // only starts the timer, and Update shrinks and deactivates the weapon.
        if (!WeaponDrawn)
        {
            return;
        }
        m_drawTimer = m_drawTime = p_time;
    }

    /// <summary>
    /// The animation's movement.
    /// </summary>
    protected override void AnimationMove()
    {
        // Special rule for the power glove attack
        if (animation.IsPlaying("rook_powergloveChargePunch"))
        {
            Animation animation = GetComponentInChildren<Animation>();
            Transform move = animation.transform.Find("move");

            if (move == null)
            {
                return;
            }

            if (Target == null || Target.GetComponent<Destructable>() != null)
            {
                return;
            }

            // The first frame of the punch only records the bone position and moves nothing. Later
            // frames move by the bone's change since the previous frame.
            if (m_lastAnimationPosition == Vector3.zero)
            {
                m_lastAnimationPosition = move.localPosition;
            }

            Vector3 position = m_lastAnimationPosition - move.localPosition;
            float distance = position.magnitude;
            // Rook moves toward the target by ten times the distance the move bone travelled this
            // frame.
            Vector3 dir = (Target.position - transform.position).normalized * distance * 10;

            if (application.Controller.Profile != null && this.CurrentAttackData.UsePush)
            {
                dir *= application.Controller.Profile.AnimationMovementScale;
            }

            m_lastAnimationPosition = move.localPosition;

            // Frames where the move bone's local z decreased are skipped. The last position is
            // already updated, so the next frame measures from here.
            if (Vector3.Dot(Vector3.forward, position) > 0)
            {
                return;
            }

            float thisMass = Data.Mass * 10;
            float otherMass = TargetActor.Data.Mass;

            // The push is scaled by ten times Rook's mass over the target's mass, capped at 1.
            // With masses 5 and 100 it is 50 / 100 = 0.5; with 5 and 40 the full push applies.
            dir *= Mathf.Clamp01(thisMass / otherMass);
            controller.Move(dir);

            if (TargetActor)
            {
                float sphereDistance = Vector3.Distance(Target.position, transform.position);

                // A target whose centre is within 1.05 times Rook's controller radius is pushed by
                // the same vector.
                if (sphereDistance <= controller.radius * 1.05f)
                {
                    TargetActor.controller.Move(dir);
                }
            }
            
            // Returning here skips the base animation movement while the charge punch plays.
            return;
        }

        base.AnimationMove();
    }


    /// <summary>
    /// Checks which proto tool should be considered as the medal.
    /// If the user uses its energy pad to change weapons, and it equals to the medal,
    /// then the current medal will be forgotten.
    /// </summary>
    /// <returns></returns>
    private ProtoToolType GetProtoToolFromTrinket()
    {
        // Maps the equipped medal to its proto tool; any other trinket gives None.
        switch(application.Controller.Profile.Data.CurrentRookSpecialTrinket)
        {
        case RookSpecialTrinketID.BowMedal: return ProtoToolType.Bow;
        case RookSpecialTrinketID.DualPistolMedal: return ProtoToolType.DualPistol;
        case RookSpecialTrinketID.DualSwordMedal: return ProtoToolType.DualSword;
        case RookSpecialTrinketID.NetCasterMedal: return ProtoToolType.NetCaster;
        case RookSpecialTrinketID.PistolMedal: return ProtoToolType.Pistol;
        case RookSpecialTrinketID.PowerGloveMedal: return ProtoToolType.PowerGlove;
        case RookSpecialTrinketID.PowerSwordMedal: return ProtoToolType.Sword;
        case RookSpecialTrinketID.ProtoShieldMedal: return ProtoToolType.ProtoShield;
        case RookSpecialTrinketID.ShotgunMedal: return ProtoToolType.Shotgun;
        case RookSpecialTrinketID.WhipMedal: return ProtoToolType.Whip;
        }

        return ProtoToolType.None;
    }

    /// <summary>
    /// Changes between Rook's equipment (weapons).
    /// </summary>
    public void ChangeWeapon()
    {
        // Medals implementation

        if(this.GetProtoToolFromTrinket() == ProtoToolType.None)
            return;

        // The profile must also own the medal's tool before any swap happens.
        if(!application.Controller.Profile.Data.ProtoTools.Contains(this.GetProtoToolFromTrinket()))
            return;

        ProtoToolType former;

        // Toggles between the profile's proto tool and the medal's tool. With Sword saved and a
        // Bow medal, a Sword-equipped Rook switches to Bow with Sword as former, and the next call
        // switches back.
        if(this.CurrentWeaponType == application.Controller.Profile.Data.CurrentProtoTool)
        {
            former = application.Controller.Profile.Data.CurrentProtoTool;
            this.CurrentWeaponType = this.GetProtoToolFromTrinket();
        }
        else
        {
            former = this.GetProtoToolFromTrinket();
            this.CurrentWeaponType = application.Controller.Profile.Data.CurrentProtoTool;
        }

        // Restarts Update's scaling timer with the duration of the last draw or sheath.
        m_drawTimer = m_drawTime;

        // The HUD receives the cards for both the new tool and the former tool.
        GameCard currentProtoCard = application.Game.Card.GetProtoToolCard(CurrentWeaponType);
        GameCard formerProtoCard = application.Game.Card.GetProtoToolCard(former);

        application.UI.Hud.ChangeProtoToolIcon(currentProtoCard, formerProtoCard);
    }

    public void CastEndure()
    {
        // Gives the first buff of the current attack to both heroes, so that attack needs at least
        // one entry in its BuffList.
        application.Game.Player.Ben10.AddBuff(this.CurrentAttackData.BuffList[0]);
        application.Game.Player.Rook.AddBuff(this.CurrentAttackData.BuffList[0]);

		Debug.Log("casting " + CurrentAttackData.name + ": " + CurrentAttackData.BuffList[0].name);
    }
}
