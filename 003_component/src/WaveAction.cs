/*
 * A wave of enemies in a room. OnAction starts it once: the wave becomes the game's current wave,
 * its start actions run, and the boss bar can show. Character actors other than the two player
 * characters that enter its trigger join Enemies, bosses take the boss bar, and with
 * EnemiesStartDisabled their agents are locked. Update kills enemies that fall far below the
 * focused player, and once every entry is null it runs the completion actions, hides the boss bar
 * and disables itself.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

    public class WaveAction : GameAction
    {
        public List<GameAction> StartActionList;
        public List<GameAction> CompleteActionList;
        public List<CharacterActor> Enemies;

        public bool Boss;
        public bool EnemiesStartDisabled; //Stops the enemies engines
        
        private bool m_activated = false;
        private HUDHpBar m_bossHpBar;
        
        /// <summary>
        /// Adds a BoxCollider when there is none and forces trigger mode; an existing collider of
        /// another kind casts to null.
        /// </summary>
        private BoxCollider m_collider { get { if(collider == null) { gameObject.AddComponent<BoxCollider>(); } collider.isTrigger = true; return collider as BoxCollider; } }

        // Use this for initialization
        void Start()
        {
            if (Enemies == null) Enemies = new List<CharacterActor>();
        }

        public void SetRoomPosition()
        {
            // Copies the grandparent's box size and moves to its world center; for example,
            // position (10,0,0) with center (0,2,0) gives (10,2,0).
            BoxCollider collider = transform.parent.parent.collider as BoxCollider;
            if(collider != null)
            {
                this.m_collider.size = collider.size;
                this.transform.position = collider.transform.position + collider.center;
            }
        }

        public override void OnAction()
        {
            DebugLog("trying onaction");
            if (m_activated)
                return;

            DebugLog("doing onaction");
            m_activated = true;
            application.Game.Trigger.CurrentWave = this;
            foreach (GameAction action in StartActionList)
            {
                if (action == null)
                    Debug.LogWarning("StartActionList has a null value.");
                else action.Run();
            }

            // Each listed enemy becomes the bar target in turn, so the last one wins; with an
            // empty list, a bar set earlier by a trigger still shows.
            foreach (CharacterActor a in Enemies)
            {
                m_bossHpBar = application.UI.Hud.BossHp;
                m_bossHpBar.Target = a;
            }

            DebugLog("Enabling boss bar");
            if (m_bossHpBar != null)
            {
                m_bossHpBar.Show(HUDHpBar.Character.Boss);
            }
        }

        void OnTriggerEnter(Collider p_collider)
        {
            // Before activation, only a Boss wave collects actors that enter.
            if (!m_activated && !Boss)
                return;

            CharacterActor actor = p_collider.GetComponent<CharacterActor>();
            if (actor != null && actor != application.Game.Player.Ben10 && actor != application.Game.Player.Rook)
            {
                // An actor that enters twice is added twice.
                Enemies.Add(actor);
                if (actor.IsBoss || actor.IsMiniBoss)
                {
                    m_bossHpBar = application.UI.Hud.BossHp;
                    // A bar that is already tracking Psychobos keeps its target.
                    if (m_bossHpBar.Target == null || m_bossHpBar.Target.Type != CharacterType.Psychobos)
                    {
                        DebugLog("Setting BossHP2: " + actor);
                        m_bossHpBar = application.UI.Hud.BossHp;
                        m_bossHpBar.Target = actor;
                        m_bossHpBar.Show(HUDHpBar.Character.Boss);

                        // Removing the actor's normal enemy bar avoids showing two bars for the
                        // same boss.
                        application.UI.RemoveEnemyBar(actor);
                    }
                }
                // Once the wave has completed and is disabled, it no longer locks arriving actors.
                if(this.enabled && EnemiesStartDisabled)
                {
                    Agent agent = actor.GetComponent<Agent>();
                    if(agent) 
                    { 
                        agent.Lock();
                        actor.CancelAttack();
                    }
                }
            }
        }

        public void DisconsiderEnemy(CharacterActor p_enemy)
        {
            // Nulling the entry instead of removing it keeps Count above zero, so Update still
            // reaches the completion check. p_enemy must be in the list, because IndexOf returns
            // -1 otherwise and the indexer throws.
            Enemies[Enemies.IndexOf(p_enemy)] = null;
        }

        void Update()
        {
            if (!m_activated)
                return;

            if (Enemies.Count == 0)
                return;

            // The unbraced if guards the whole foreach: with no focused player, no enemy is
            // checked for falling.
            if(application.Game.Player.Focus != null)
            foreach(CharacterActor enemy in Enemies)
            {
                if(enemy == null)
                {
                    continue;
                }

                // Enemies more than 5 units below the focused player are treated as fallen and die:
                // their health goes to 0 (the Death state alone goes back to Idle while health is left).
                if(enemy.transform.position.y <= application.Game.Player.Focus.transform.position.y - 5.0f)
                {
                    enemy.Health = 0;
                }
            }
            
            // Any remaining entry puts completion off to a later frame.
            foreach (CharacterActor enemy in Enemies)
            {
                if (enemy != null)
                    return;
            }

            DebugLog("Wave Complete!");
            foreach (GameAction action in CompleteActionList)
            {
                if (action == null)
                    Debug.LogWarning("CompleteActionList has a null GameAction");
                else action.Run();
            }

            if(m_bossHpBar)
            {
                m_bossHpBar.Hide();
            }
            // Disabling stops Update, so the completion actions run only once.
            this.enabled = false;
        }
    }
