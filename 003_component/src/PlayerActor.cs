/*
 * Handles a player hero that is steered by touch, spends and restores mana, and plays random extra
 * idle animations. OnTouchDown, OnHold and OnTouchUp share the flags Collecting,
 * m_HasExplorationTarget and m_blockDragBeforeUp. A press first checks collectables, destructables
 * and the heroes themselves, then, depending on the game mode, enemies, action elements or a move
 * point, and that result decides whether a later drag or release may still move the hero. Only the
 * actor that is application.Game.Player.Focus reacts to these touch handlers. Mana changes are
 * clamped to the range 0 to MaxMana and update the HUD alert only when the threshold is crossed.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerActor : CharacterActor, TouchReceiver.IHandler, System.IComparable<TouchReceiver.IHandler>
{
    /// <summary>
    /// Orders handlers by ascending Priority; equal priorities compare as 0.
    /// </summary>
    int System.IComparable<TouchReceiver.IHandler>.CompareTo(TouchReceiver.IHandler y)
    {
        if (this.Priority == y.Priority)
        {
            return 0;
        }
        else if(this.Priority > y.Priority){
            return 1;
        }
        return -1;
    }

    private TouchCollider m_touchCollider;
    public TouchCollider TouchCollider
    {
        get
        {
            // The lookup result is cached; if there is no TouchCollider child, the field stays
            // null and the search runs again on every access.
            if (m_touchCollider == null)
            {
                m_touchCollider = GetComponentInChildren<TouchCollider>();
            }

            return m_touchCollider;
        }
    }

    public float m_Mana;

    [SerializeField]
    private bool m_manaAlert;

    public float Mana { get { return m_Mana; } set { m_Mana = value; } }
    public float MaxMana
    {
        get
        {
            float max = Data.Mana;
            if (application != null)
            {
                if (Type != CharacterType.Rook)
                {
                    max += application.Controller.Profile.Ben10Mana();
                }
                else
                {
                    // A Rook-typed actor is cast to RookActor, so one of another class throws
                    // InvalidCastException; without a current weapon no bonus is added.
                    RookActor r = (RookActor)this;
                    if (r.CurrentWeaponData)
                        max += r.CurrentWeaponData.ManaBonus;
                }
            }

            return max;
        }
    }

    public bool Collecting;
    private bool m_HasExplorationTarget;

    protected override void Awake()
    {
        // The state is set before the controller check, so an actor without a controller still
        // starts idle; base.Awake is skipped in that case.
        CurrentState = CharacterStateIdle;

        if (controller == null) return;

        base.Awake();

        if (Data != null && application != null)
        {
            SetLevelByXp(application.Controller.Profile.Data.Xp);
            // Mana starts full, at the MaxMana reached after the level has been set from the
            // profile XP.
            Mana = MaxMana;
        }

        if (PlayerIndicatorPrefab)
        {
            // The prefab instance takes the place of the existing PlayerIndicator child, found
            // even when disabled, and keeps its parent and local position.
            Transform child = Utils.GetComponentInChildrenIncludeDisabled<PlayerIndicator>(gameObject).transform;
            Transform obj = Instantiate(PlayerIndicatorPrefab) as Transform;
            obj.parent = child.parent;
            obj.localPosition = child.localPosition;
            Destroy(child.gameObject);
        }

        CharacterController p_controller = GetComponent<CharacterController>();
        if (p_controller == null) return;

        CapsuleCollider p_collider = new GameObject("_crabdozerStepPrevention").AddComponent<CapsuleCollider>();
        p_collider.transform.parent = transform;
        p_collider.transform.localPosition = 5f * Vector3.up;
        p_collider.center = Vector3.zero;
        p_collider.radius = p_controller.radius;
        // The height is twice the gap between the capsule centre and a point 0.2 above the
        // controller's top: with a controller centre of 1 and height of 2 the top is at 2, so
        // height = (5 - 1 - 1 - 0.2) * 2 = 5.6 and the capsule spans 2.2 to 7.8 in local units.
        p_collider.height = (p_collider.transform.localPosition.y - p_controller.center.y - p_controller.height / 2f - 0.200f) * 2;
        p_collider.gameObject.AddComponent<Rigidbody>().isKinematic = true;
        p_collider.gameObject.layer = LayerMask.NameToLayer("Player");

        if (Assert<SlamwormActor>())
        {
            // Slamworm heroes get a touch sphere 1.6 times larger.
            GetComponentInChildren<TouchCollider>().GetComponent<SphereCollider>().radius *= 1.6f;
        }
    }

    protected override CharacterState FSM()
    {
        return base.FSM();
    }

    protected override void OnStateChange(CharacterState p_last, CharacterState p_state)
    {
        base.OnStateChange(p_last, p_state);

        if (RunSmoke != null)
        {
            // Running interrupts any extra idle animation and starts the smoke; every other state
            // stops the smoke.
            if (p_state == CharacterState.Run)
            {
                // stop idle extra animations
                animation.Stop(m_currentExtraIdleAnimation);
                RunSmoke.Play();
            }
            else
            {
                RunSmoke.Stop();
            }
        }
    }

    protected override void Death()
    {
        gameObject.layer = Ben10Layer.HollowLayer;
        application.Controller.Game.OnCharacterDeath(this);
    }

    public void IsCollecting()
    {
        // Outside battle the current move target is dropped, and the exploration flag blocks drag
        // moves until the next press.
        if (!application.Game.InBattle)
        {
            ResetMoveTarget();
            m_HasExplorationTarget = true;
        }

        Collecting = true;
    }

    private bool FoundDestructable(Vector2 p_position)
    {
        // Any enemy-layer hit other than the two heroes becomes Target and counts as found; if it
        // is a crystal puzzle element, it is also clicked.
        TouchCollider tCol = TouchCollider.GetScreenTarget(p_position, Ben10Layer.EnemyLayer);
        if (tCol != null)
        {
            GameObject p_gameObject = tCol.transform.parent.gameObject;
            if (p_gameObject != application.Game.Player.Ben10.gameObject && p_gameObject != application.Game.Player.Rook.gameObject)
            {
                Target = p_gameObject.transform;
                if (Target != null && (Target.GetComponent<CrystalPuzzleElement>() != null))
                {
                    Target.GetComponent<CrystalPuzzleElement>().OnClick();
                }
                return true;
            }
        }
        return false;
    }

    private bool FoundCollectable(Vector2 p_position)
    {
        // A pending Collecting flag is consumed for this actor and both heroes, and is reported as
        // found without testing the position.
        if (Collecting)
        {
            Collecting = false;
            application.Game.Player.Rook.Collecting = false;
            application.Game.Player.Ben10.Collecting = false;
            return true;
        }

        TouchCollider tCol = TouchCollider.GetScreenTarget(p_position, Ben10Layer.TouchItemLayer);
        if (tCol != null)
        {
            GameObject p_gameObject = tCol.transform.parent.gameObject;
            // Looks for an OrbItem on the hit's parent, then on the hit itself, then for a
            // CorruptedDataItem on the parent; nothing is picked up here, a hit only ends the
            // touch handling.
            OrbItem p_bearing = p_gameObject.GetComponent<OrbItem>();
            if (p_bearing != null)
            {
                return true;
            }

            GameObject p_gameObject3 = tCol.transform.gameObject;
            OrbItem p_bearing2 = p_gameObject3.GetComponent<OrbItem>();
            if (p_bearing2 != null)
            {
                return true;
            }

            CorruptedDataItem p_gameObject2 = tCol.transform.parent.gameObject.GetComponent<CorruptedDataItem>();
            if (p_gameObject2 != null)
            {
                return true;
            }
        }

        return false;
    }

    private bool FoundPlayer(Vector2 p_position)
    {
        TouchCollider tCol = TouchCollider.GetScreenTarget(p_position, Ben10Layer.TouchItemLayer);
        if (tCol != null)
        {
            // A press on a hero's touch item swallows the touch so it does not become a move.
            PlayerActor player = tCol.transform.parent.GetComponent<PlayerActor>();
            if (player != null)
            {
                return true;
            }
        }

        return false;
    }

    private bool FoundEnemy(Vector2 p_position)
    {
        TouchCollider tCol = TouchCollider.GetScreenTarget(p_position, Ben10Layer.EnemyLayer);
        if (tCol != null)
        {
            GameObject p_gameObject = tCol.transform.parent.gameObject;
            if (p_gameObject != application.Game.Player.Ben10.gameObject && p_gameObject != application.Game.Player.Rook.gameObject)
            {
                DebugLog(p_gameObject.name + " targeted!");
                // Besides setting Target, this starts the drag gizmo's arrow toward the enemy.
                Target = p_gameObject.transform;
                application.Game.Environment.Effect.TouchDragGizmo.StartArrow(Target);
                return true;
            }
        }

        return false;
    }

    private bool FoundActionElement(Vector2 p_position)
    {
        TouchCollider tCol = TouchCollider.GetScreenTarget(p_position, Ben10Layer.ActionLayer);
        if (tCol != null)
        {
            GameObject p_gameObject = tCol.transform.parent.gameObject;
            if (p_gameObject != application.Game.Player.Ben10.gameObject && p_gameObject != application.Game.Player.Rook.gameObject)
            {
                Target = p_gameObject.transform;
                if (Target.GetComponent<CrystalPuzzleElement>() != null)
                {
                    Target.GetComponent<CrystalPuzzleElement>().OnClick();
                }
                return true;
            }
        }

        return false;
    }

    private void SetMoveTarget(Vector2 p_position, bool p_feedback)
    {
        // A move order first drops the current target and cancels its attack.
        if (Target != null)
        {
            Debug.LogWarning(name + "> Target = null");
            Target = null;
            CancelAttack();
        }

        MoveTarget = Get3dPoint(p_position);
        // Only taps from OnTouchDown ask for feedback; drags and releases move silently.
        if (p_feedback)
        {
            application.Game.Environment.Effect.MovementFeedback(MoveTarget);

        }
    }

    public void OnTouchDown(Vector2 p_position)
    {
       // Each guard ends the press silently: no application, pointer over UI, this hero not in
       // focus, or the game not running.
       if (application == null) return;

        if (application.UI != null && application.UI.IsMouseOver)
        {
            return;
        }
        if (TouchCollider.IsOverUI(p_position))
        {
            return;
        }
        if (application.Game.Player.Focus != (this as PlayerActor))
        {
            return;
        }
        if (application.Controller.Game.State != GameController.GameStates.Running)
        {
            return;
        }

        m_HasExplorationTarget = false;
        m_blockDragBeforeUp = false;

        // collect?
        if (FoundCollectable(p_position))
        {
            m_HasExplorationTarget = true;
            Collecting = true;
            return;
        }

        if (Collecting)
        {
            return;
        }

        // break?
        if (FoundDestructable(p_position))
        {
            m_HasExplorationTarget = true;
            return;
        }

        // player?
        if (FoundPlayer(p_position))
        {
            return;
        }

        // mode specific
        if (application.Game.GameMode == GameModes.Peaceful)
        {
            SetMoveTarget(p_position, true);
        }
        else
        {
            // target enemy
            if (FoundEnemy(p_position))
            {
                return;
            }

            // check possibility of attack action
            if (FoundActionElement(p_position))
            {
                m_HasExplorationTarget = true;
                return;
            }

            // prevent moving if targeted
            if (TouchCollider.IsTargeted(p_position))
            {
                return;
            }

            // else, move
            SetMoveTarget(p_position, true);
        }
    }

    bool m_blockDragBeforeUp = false;
    CharacterActor m_CharOnDrag;

    public void OnHold(Vector2 p_firstPosition, Vector2 p_position)
    {
        if (application.UI != null && application.UI.IsMouseOver)
        {
            return;
        }

        if (TouchCollider.IsOverUI(p_firstPosition))
        {
            return;
        }
        if (application.Game.Player.Focus != (this as PlayerActor))
        {
            return;
        }

        if (application.Game.GameMode != GameModes.Peaceful)
        {
            // snap to enemy
            if (TouchCollider.IsTargeted(p_firstPosition) && !m_blockDragBeforeUp)
            {
                // slow motion
                if (application.Game.GameMode != GameModes.Puzzle && application.Game.GameMode != GameModes.Treasure)
                {
                    // Time slows to a tenth during the snap drag, except in Puzzle and Treasure
                    // modes.
                    application.Game.SetTimeScale(0.1f);
                }

                Vector3 snapPosition = Vector3.zero;
                m_snapMousePosition = Vector2.zero;

                TouchCollider tCol = TouchCollider.GetScreenTarget(p_position, Ben10Layer.EnemyLayer);
                if (tCol != null)
                {
                    GameObject p_gameObject = tCol.transform.parent.gameObject;
                    if (p_gameObject != application.Game.Player.Ben10.gameObject && p_gameObject != application.Game.Player.Rook.gameObject)
                    {
                        snapPosition = p_gameObject.transform.position;
                        m_snapMousePosition = p_position;
                    }
                }

                // Vector3.zero marks that no enemy is under the finger; in that case the gizmo
                // follows the finger, otherwise it snaps to the enemy's position.
                if (snapPosition == Vector3.zero)
                {
                    application.Game.Environment.Effect.TouchDragGizmo.HoldingPosition = p_position;
                }
                else
                {
                    application.Game.Environment.Effect.TouchDragGizmo.SnapPosition = snapPosition;
                }
            }
            else
            {
                // break this state when using range ability
                if (Collecting)
                {
                    return;
                }

                // exploring?
                if (m_HasExplorationTarget)
                {
                    return;
                }

                // blocks only if not disabling touch
                {
                    // Once a move drag starts, later hold frames of this touch cannot enter snap
                    // mode; OnTouchUp clears the block.
                    m_blockDragBeforeUp = true;
                }

                // prevent dragging submit when pressing enemy
                TouchCollider tCol = TouchCollider.GetScreenTarget(p_firstPosition, Ben10Layer.TouchItemLayer);
                if (tCol != null)
                {
                    return;
                }

                SetMoveTarget(p_position, false);
            }
        }
        else
        {
            // break this state when using range ability
            if (Collecting)
            {
                return;
            }

            // exploring?
            if (m_HasExplorationTarget)
            {
                return;
            }

            // prevent dragging submit when trying to cure player
            TouchCollider tCol = TouchCollider.GetScreenTarget(p_firstPosition, Ben10Layer.TouchItemLayer);
            if (tCol != null)
            {
                // In Peaceful mode a drag is refused only when the press began on an orb or on the
                // focused hero; other touch items still allow moving.
                if (application.Game.Player.Focus == tCol || tCol.transform.parent.GetComponent<OrbItem>() != null)
                {
                    return;
                }
            }

            SetMoveTarget(p_position, false);
        }
    }

    public void OnTouchUp(List<Vector2> p_gestures)
    {
        if (application.Game.Player.Focus != (this as PlayerActor))
        {
            return;
        }
       

        // The release point is the last gesture sample, so p_gestures must not be empty.
        Vector2 p_position = p_gestures[p_gestures.Count - 1];
        if (TouchCollider.IsOverUI(p_position))
        {
            return;
        }

        m_blockDragBeforeUp = false;
        // Release ends any drag state and clears Collecting on this actor and on both heroes.
        application.Game.Environment.Effect.TouchDragGizmo.PlayerOnDrag = null;
        Collecting = false;
        application.Game.Player.Rook.Collecting = false;
        application.Game.Player.Ben10.Collecting = false;

        if (application.Game.GameMode == GameModes.Peaceful)
        {
            // Peaceful moves already happened on press and hold, so release does nothing more
            // there.
            return;
        }

        // found exploration target?
        if (m_HasExplorationTarget)
        {
            return;
        }

        // found enemy
        if (FoundEnemy(p_position))
        {
            return;
        }

        // destroy?
        if (FoundDestructable(p_position))
        {
            return;
        }

        // collect?
        if (FoundCollectable(p_position))
        {
            return;
        }

        // peek action element
        if (FoundActionElement(p_position))
        {
            return;
        }

        // no, just move
        SetMoveTarget(p_position, false);
    }

    private void LateUpdate()
    {
        // Collecting is cleared at the end of each frame in which it is set; in Peaceful mode the
        // move target is cleared too.
        if (Collecting)
        {
            Collecting = false;

            if (application.Game.GameMode == GameModes.Peaceful)
            {
                ResetMoveTarget();
            }
        }
    }

    public Vector3 Get3dPoint(Vector2 p_inputScreenPosition)
    {
        if (!application)
        {
            return Vector3.zero;
        }

        Ray ray = application.Game.Camera.Main.ScreenPointToRay(p_inputScreenPosition);
        // Intersects the camera ray with the horizontal plane at the collider's lowest y: a ray
        // origin y of 10, a direction y of -0.5 and a bottom y of 0 give dist = (0 - 10) / -0.5 =
        // 20.
        float dist = (collider.bounds.min.y - ray.origin.y) / ray.direction.y; // dist from Y plane
        Vector3 points = ray.GetPoint(dist);

        return points;
    }

    public void SetEnableReceiver(bool p_enabled)
    {
        TouchReceiver p_receiver = GetComponent<TouchReceiver>();
        if (p_receiver != null)
        {
            p_receiver.enabled = p_enabled;
        }
    }

    public bool SpendMana(float p_amount)
    {
        // A spend is refused only when mana is already at or below zero; a larger spend still
        // drains mana to 0 and returns false, so 5 mana spending 10 ends at 0 with false.
        if (Mana <= 0) return false;
        Mana -= p_amount;

        if (Mana < 0) {
        
            Mana = 0;
            CheckManaAlert();
            return false;
        }
        CheckManaAlert();
        return true;
    }

    public bool RestoreMana(float p_amount)
    {
        // Restoring is refused only when mana is already full; otherwise it clamps, so 95 of 100
        // plus 10 gives 100 and returns true.
        if (Mana >= MaxMana) return false;
        Mana += p_amount;
        if (Mana > MaxMana) {
            Mana = MaxMana;
        }
        CheckManaAlert();
        return true;
    }
	

    public override void Ressurect(float p_percentage)
    {
        base.Ressurect(p_percentage);
        // After revival the touch receiver is switched back on and the hero returns to combat
        // idle.
        SetEnableReceiver(true);
        CurrentState = CharacterState.CombatIdle;
    }

    void CheckManaAlert()
    {
        // avoid not initialized UI
        if (application.UI == null)
        {
            return;
        }

        // Alert threshold is 40 percent of MaxMana, e.g. 40 mana out of 100, judged on the mana
        // after the change.
        bool p_alert = Mana <= 0.4 * MaxMana;

        // The HUD is called only when the alert state flips; every type other than Rook is
        // reported as Ben10.
        if (!m_manaAlert && p_alert)
        {
            m_manaAlert = true;
            application.UI.Hud.ManaAlert(Type == CharacterType.Rook? CharacterType.Rook : CharacterType.Ben10, m_manaAlert);
        }
        else if (m_manaAlert && !p_alert)
        {
            m_manaAlert = false;
            application.UI.Hud.ManaAlert(Type == CharacterType.Rook ? CharacterType.Rook : CharacterType.Ben10, m_manaAlert);
        }
    }

    public override void SetLevel(int p_level)
    {
        // Keeps the mana fraction across the level change: 30 of 60 is 0.5, so with a new MaxMana
        // of 80 mana becomes 40.
        float char_mana = Mana / MaxMana;
        base.SetLevel(p_level);
        Mana = char_mana * MaxMana;
    }

    private int m_reactionCounter;

    public void CountReaction(CharacterActor p_attacker)
    {
        // Only an idle hero without a target counts hits; when the count reaches the profile's
        // ReactionCounter, such as the third hit for a value of 3, the attacker becomes Target and
        // counting restarts.
        if (CurrentState != CharacterStateIdle) return;
        if (Target == null)
        {
            m_reactionCounter++;
            if (m_reactionCounter >= application.Controller.Profile.ReactionCounter)
            {
                m_reactionCounter = 0;
                Target = p_attacker.transform;
            }
        }
    }

    private Vector2 m_snapMousePosition;

    protected override void Update()
    {
        base.Update();

        if (CurrentState == CharacterState.Idle)
        {
            // The timer runs only while Idle and is reset when an extra animation starts.
            m_timeSinceExtraIdleAnimation += Time.deltaTime;

            // A new clip starts only when the previous extra clip is not playing and the minimum
            // interval has passed; chance times deltaTime approximates a per-second rate, so 0.2
            // with a 0.02 s frame gives 0.004 per frame, about 0.2 per second.
            if (ExtraIdleAnimations != null && ExtraIdleAnimations.Length > 0
                && !this.animation.IsPlaying(m_currentExtraIdleAnimation)
                && m_timeSinceExtraIdleAnimation > MinExtraIdleAnimationInterval
                && Random.value < ExtraIdleAnimationChance * Time.deltaTime)
            {
                // Integer Random.Range excludes the upper bound, so the index stays within the
                // array.
                m_currentExtraIdleAnimation = ExtraIdleAnimations[Random.Range(0, ExtraIdleAnimations.Length)].name;
                // use the same layer of the idle animation for blending with other animations
                animation[m_currentExtraIdleAnimation].layer = 10;
                animation.CrossFade(m_currentExtraIdleAnimation);
                m_timeSinceExtraIdleAnimation = 0;
            }
        }
    }

    public UnityEngine.ParticleSystem RunSmoke;

    // extra idle animations
    public AnimationClip[] ExtraIdleAnimations;
    // likelyhood of idle animation playing per second
    public float ExtraIdleAnimationChance;
    // minimum interval between 2 animations are played
    public float MinExtraIdleAnimationInterval;
    private string m_currentExtraIdleAnimation = null;
    private float m_timeSinceExtraIdleAnimation = 0;


    public Transform PlayerIndicatorPrefab;
    private int m_Priority;
    public int Priority { get { return m_Priority; } set { m_Priority = value; } }

}
