/*
 * Runs one level of play. Update moves the level through its states, turns the pending XP pool
 * into profile XP a little each frame and locks input for a second after a level-up. HUD cards and
 * keyboard shortcuts go through OnCardClick, which spends attack cards, consumables and mana held
 * in the profile. Deaths come in through OnCharacterDeath: enemy deaths add XP, score, boss flags
 * and achievements, and player deaths can trigger a revive or GameLose. GameWin and GameLose post
 * leaderboards and hand off to the end screen; Pause freezes actors, projectiles and enemies.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every method reaches the wider game through the inherited application reference: Game for actors
/// and world, Controller for profile and achievements, UI for HUD and menus.
/// </summary>
public class GameController : BaseController {
    /// <summary>
    /// Starting lasts a single frame because Update switches it to Running. Paused and GameOver do
    /// work each frame in Update, while Running and LevelEnd do none there.
    /// </summary>
    public enum GameStates { Starting, Running, Paused, GameOver, LevelEnd }

    public string NextLevel;
    public GameStates State = GameStates.Starting;
    /// <summary>
    /// Score grows in OnEnemyDeath and is compared with the stored best in GameWin.
    /// </summary>
    public int Score;
    public ParticleSystem EnemyDeathParticle;
    /// <summary>
    /// OnLoad resets this to 1. GiveXp multiplies every grant by it.
    /// </summary>
    public int XpMultiplier;
    public bool BetterLoot = false;

    float m_warningManaTimer = 0;
    float m_warningConsumableTimer = 0;

    /// <summary>
    /// Pending XP that has been earned but not yet moved into the profile. GiveXp adds to it and
    /// Update drains it toward zero.
    /// </summary>
    public float m_xp = 0;
    /// <summary>
    /// This is the share of the pool drained per second. With 0.35, a pool of 100 drains at 35 per
    /// second, which takes about 2.9 seconds.
    /// </summary>
    private float XpSpeed = 0.35f;
    /// <summary>
    /// The drain rate fixed when a drain starts, and zero when no drain is running. XP added
    /// partway through a drain does not change the rate until the pool empties and the rate is
    /// recomputed.
    /// </summary>
    float m_xpSpeed = 0;

    /// <summary>
    /// Seconds left before input comes back after a level-up. A value of zero or below means no
    /// countdown is running.
    /// </summary>
    float m_levelUpTimer;

    bool m_tutorialHideHUDCards = false;

    /// <summary>
    /// While the lock is set, OnCardClick and IsAttackFromCardAvailable reject every card name
    /// except m_tutorialHudLockException.
    /// </summary>
    bool m_tutorialHudLock = false;
    string m_tutorialHudLockException = null;
    bool m_tutorialOmnitrixLock = false;

    /// <summary>
    /// Set to 3 by GameLose. When it counts down past zero, Update shows the end screen.
    /// </summary>
    float m_deathTimer = 0;

    /// <summary>
    /// These keep the Octagon and Rhomboid bodies once they die, so OnEnemyDeath can destroy the
    /// pair together. The two flags record which of them has fallen in the current pair.
    /// </summary>
    CharacterActor m_DeadOctagon = null;
    CharacterActor m_DeadRhomboid = null;
    bool m_killedOctagon = false;
    bool m_killedRhomboid = false;

    public NotificationController NotificationController { get { return m_notificationController; } }
    NotificationController m_notificationController;

    /// <summary>
    /// This is true only when the application, controller and profile all exist and the equipped
    /// generic trinket is AutoRessMedal. If any link is missing, it reads false.
    /// </summary>
    private bool m_autoRess
    {
        get 
        {
            if ( application
              && application.Controller
              && application.Controller.Profile)
                return application.Controller.Profile.Data.CurrentGenericTrinket == GenericTrinketID.AutoRessMedal;
            else
                return false;
        }
    }

    /// <summary>
    /// Marks the auto-revive as spent so OnPlayerDeath uses it once. Update clears it on every
    /// campaign frame that drains pending XP, so XP from a kill re-arms it.
    /// </summary>
    private bool m_autoRessMedalUsed = false;

    /// <summary>
    /// The notification controller is only added once the tutorial has been played. Until then the
    /// NotificationController property returns null.
    /// </summary>
    void Start() {
        if (application.Controller.Profile.Data.PlayedTutorial) {
            m_notificationController = gameObject.AddComponent<NotificationController>();
        }
    }

    // Update is called once per frame
    void Update() {
        // Only the Starting, Paused and GameOver cases do anything. The XP drain, level-up timer
        // and keyboard shortcuts below run in every state.
        switch (State) {
            case GameStates.Starting:
                State = GameStates.Running;
                break;
            case GameStates.Running:

                break;
            case GameStates.Paused:
                // Enemies are disabled again on every paused frame, so an enemy re-enabled or
                // added to the wave after Pause ran stays frozen.
                if (application.Game.Trigger.CurrentWave != null) {
                    foreach (CharacterActor enemy in application.Game.Trigger.CurrentWave.Enemies) {
                        if (enemy != null && enemy.enabled) {
                            enemy.enabled = false;
                        }
                    }
                }
                break;
            case GameStates.GameOver:
                // The end screen is shown on the frame the timer crosses zero. After that the
                // timer stays at or below zero and the block does not run again. For example,
                // GameLose sets 3, so the screen appears about three seconds later.
                if (m_deathTimer > 0) {
                    m_deathTimer -= Time.deltaTime;
                    if (m_deathTimer <= 0) {

                        application.UI.MainMenu.ChangeScreen(MainMenuScreen.Screens.EndGame);
                        application.UI.MainMenu.EndGame.Show(-1, 2, 3, true);

                        // A player who has never finished the tutorial gets a reduced set of
                        // end-game buttons.
                        if (!application.Controller.Profile.Data.PlayedTutorial) {
                            application.UI.MainMenu.EndGame.ShowButtons(false, true, false);
                        }

                        application.Game.Trigger.DisableCurrentWaveEnemies();
                    }
                }
                break;
            case GameStates.LevelEnd:
                break;
        }

        // Pending XP is only moved into the profile in campaign mode. In other modes m_xp just
        // builds up.
        if (m_xp > 0 && application.Game.GameMode == GameModes.Campaign) {
            // The rate is taken from the pool size when the drain starts. A pool of 200 gives 200
            // × 0.35 = 70 XP per second, so every drain takes roughly the same time however large
            // the pool is.
            if (m_xpSpeed == 0) {
                m_xpSpeed = m_xp * XpSpeed;

                if (application.UI)
                    application.UI.Hud.XPBar.Show ();
            }
            // The step is clamped so the last frame never moves more than what remains. With 1 XP
            // left and a step of 70 × 0.016 = 1.12, only 1 is moved.
            float v = Time.deltaTime * m_xpSpeed;
            if (v > m_xp) {
                v = m_xp;
            }
            m_xp -= v;
            application.Controller.Profile.Data.Xp += v;

            PlayerActor ben10 = application.Game.Player.Ben10;
            PlayerActor rook = application.Game.Player.Rook;

            // The levels are read before SetLevelByXp so a threshold crossed this frame can be
            // detected by comparing them afterwards.
            int ben10CurrentLevel = ben10.Level;
            int rookCurrentLevel = rook.Level;

            application.Game.Player.Ben10.SetLevelByXp(application.Controller.Profile.Data.Xp);
            application.Game.Player.Rook.SetLevelByXp(application.Controller.Profile.Data.Xp);

            // On a level-up of either hero, input is switched off for one second and both heroes
            // stop moving. The XP bar then plays its level-up, and slot prices and levels are
            // recalculated.
            if (ben10CurrentLevel != ben10.Level || rookCurrentLevel != rook.Level) {
                DebugLog("LevelUp");
                m_levelUpTimer = 1;
                application.Game.SetInputActive(false);
                application.Game.Player.Ben10.ResetMoveTarget();
                application.Game.Player.Rook.ResetMoveTarget();

                application.UI.Hud.XPBar.LevelUp();
                application.Controller.Profile.UpdateSlotsPricesAndLevels();

                //PlayHaven
                PlayHavenManagerWrapper.Instance.RequestContent("level_up");
            }
            SetUILevelAndXp();

            // Once the pool is empty, the bar is hidden and the rate is reset to zero, so the next
            // grant computes a fresh rate.
            if (m_xp <= 0) {
                application.UI.Hud.XPBar.Hide ();
                m_xpSpeed = 0;
            }

            m_autoRessMedalUsed = false;
        }

        // This counts down the one-second lock set on level-up and turns input back on when it
        // runs out.
        if (m_levelUpTimer > 0) {
            m_levelUpTimer -= Time.deltaTime;
            if (m_levelUpTimer <= 0) {
                application.Game.SetInputActive(true);
            }
        }

        // Keyboard shortcuts are checked every frame. The method itself returns at once in
        // campaign mode.
        SimpleKeyboardHudActivator();
    }
    /// <summary>
    /// Shows the level from profile XP and the fraction of the way to the next level. With
    /// thresholds of 100 for this level and 200 for the next, 150 XP gives a progress of (150 −
    /// 100) / (200 − 100) = 0.5. Pending XP in m_xp is not included.
    /// </summary>
    public void SetUILevelAndXp() {
        if (application.UI == null)
            return;


        double currentXP = application.Controller.Profile.Data.Xp;

        int level = application.Controller.Profile.ProgressionTable.GetLevelByXp (currentXP);
        int next = level + 1;

        double prev = application.Controller.Profile.ProgressionTable.GetXPByLevel (level);
        double proxi = application.Controller.Profile.ProgressionTable.GetXPByLevel (next);
        double percent = (currentXP - prev)/(proxi - prev);

        HUDXpBar xpBar = application.UI.Hud.XPBar;
        xpBar.Level = level;
        xpBar.LevelProgress = (float)percent;
    }

    /// <summary>
    /// Runs when a level loads. The scene named ship_1.1 sends extra start events, with one label
    /// for a replay and another for a first play. Every level then resets State to Starting, time
    /// scale to 1 and the XP multiplier to 1, and saves the profile if one exists.
    /// </summary>
    public override void OnLoad() {

        if (Application.loadedLevelName == "ship_1.1") {

            CNGameTracking.Track ("INIT");

            if (application.Controller.Profile.Data.PlayedTutorial) {
                BangoManager.Instance.SendEvent ("Game_Start", "Game", "Level 1 Replay");
            } else {
                BangoManager.Instance.SendEvent ("Game_Start", "Game", "Level 1 Play");
            }
        }

        CNGameTracking.Track ("PLAY");


        State = GameStates.Starting;
        Time.timeScale = 1f;
        XpMultiplier = 1;

        if (application.Controller.Profile != null) {
            application.Controller.Profile.SaveProfile(false);
        }
    }


    public void OnStateChange(Actor p_actor, Enum p_state) {
       
    }

    /// <summary>
    /// Ends a level as won. The steps run in this order: report achievements and leaderboards, hide
    /// the HUD, show the end screen with the star thresholds, keep the best score, save, then set
    /// LevelEnd. levelName defaults to the loaded scene name.
    /// </summary>
    public void GameWin(string levelName = null) {

        // Update game center achievements and leaderboards
        application.Controller.Achievement.UpdateLeaderboardsOnGameCenter();
        application.Controller.Achievement.UpdateAchievementsOnGameCenter();

        // Show end game screen
        if (application.UI.Hud != null)
            application.UI.Hud.gameObject.SetActive(false);

        application.UI.MainMenu.ChangeScreen(MainMenuScreen.Screens.EndGame);
        ScoreController score = application.Controller.Profile.Score;

        if (levelName == null)
            levelName = Application.loadedLevelName;

        LevelID levelID = OmniverseApplication.ToLevelID(levelName);
        ScoreController.LevelScore levelScore = score.GetLevelScores(levelID);
        // If the level has no score entry, the end screen is switched to but its Show call is
        // skipped, and only a log line is written.
        if (levelScore != null)
        {
            application.UI.MainMenu.EndGame.Show(Score, levelScore.TwoStarsScore, levelScore.ThreeStarsScore, true);
        }
        else
        {
            Debug.Log("LevelScore is returning null!");
        }
        // Check Data
        OmniverseProfile data = application.Controller.Profile.Data;
        int oldScore = data.GetLevelScore(levelID);
        // A zero score is raised to 1 so a win always beats a stored 0. This happens after Show,
        // so the end screen still shows the unraised Score.
        if (Score == 0)
            Score = 1;
        // Only a higher score replaces the stored one. The FinishLevel notification and the score
        // report are sent only in that case.
        if (Score > oldScore) {
            data.AddToLevelScore(levelID, Score);
            application.Controller.Achievement.Notify(GameEventType.FinishLevel);
            CNGameTracking.SendScore (application.Controller.Game.Score);
        }
        // Save data
        application.Controller.Profile.SaveProfile(false);

        // Alert save gizmo
        application.UI.MainMenu.ShowSaveGizmo(true, 3f);

        State = GameStates.LevelEnd;

        UpdateLeaderboards();

        PlayHavenManagerWrapper.Instance.RequestContent("level_complete");

        if (Application.loadedLevelName == "ship_1.1") {
            BangoManager.Instance.SendEvent ("Game_Complete", "Game", "Level 1 Success");
        }
    }

    /// <summary>
    /// The guard makes repeat calls do nothing. For example, a second death after game over does
    /// not restart the death timer or post again.
    /// </summary>
    public void GameLose() {
        if (State == GameStates.GameOver)
            return;

        // Update game center achievements and leaderboards
        application.Controller.Achievement.UpdateLeaderboardsOnGameCenter();
        application.Controller.Achievement.UpdateAchievementsOnGameCenter();

        application.UI.Hud.gameObject.SetActive(false);

        // Update reads this timer in the GameOver state and shows the end screen when it runs out.
        m_deathTimer = 3f;
        State = GameStates.GameOver;

        UpdateLeaderboards();

        // PlayHaven Interstitial on player loses (dies)
        PlayHavenManagerWrapper.Instance.RequestContent("level_fail");

        if (Application.loadedLevelName == "ship_1.1") {
            BangoManager.Instance.SendEvent ("Game_Complete", "Game", "Level 1 Fail");
        }

        // Losing in forest_2.7 clears the KilledAntQueen profile flag, which OnEnemyDeath sets
        // when an AntQueen dies.
        switch (Application.loadedLevelName) {
            case "forest_2.7":
                application.Controller.Profile.Data.KilledAntQueen = false;
                break;
        }
    }

    public void GameQuit() {
        BangoManager.Instance.SendClickEvent ("Game", "Quit");
    }

    /// <summary>
    /// Restarts the current level by reloading its scene.
    /// </summary>
    public void GameReset() {
        application.LoadLevel(Application.loadedLevelName, true);
    }

    /// <summary>
    /// Posts five scores. The distance and play time values are cut to whole numbers by the int
    /// casts.
    /// </summary>
    public void UpdateLeaderboards() {
        PlayGameServicesWrapper.Instance.PostScore("Score", application.Controller.Game.Score);
        PlayGameServicesWrapper.Instance.PostScore("Money", application.Controller.Profile.Data.CreditsCollected);
        PlayGameServicesWrapper.Instance.PostScore("Consumables", application.Controller.Profile.Data.HealthConsumablesUsed);
        PlayGameServicesWrapper.Instance.PostScore("Distance", (int)application.Controller.Profile.Data.DistanceWalked);
        PlayGameServicesWrapper.Instance.PostScore("Time", (int)application.Controller.Profile.Data.PlayTime);
    }

    /// <summary>
    /// Plays the leader effect at the new focus. The portraits are refreshed only when the
    /// application, UI and HUD all exist.
    /// </summary>
    public void OnChangePlayerFocus(PlayerActor p_focus) {
        application.Game.Environment.Effect.LeaderFeedback(p_focus.transform.position);
        if (application && application.UI && application.UI.Hud)
        {
            application.UI.Hud.UpdatePortraits();
        }
    }

    /// <summary>
    /// Dispatches on the card type, and Variant cards act as revives. A type not listed here has no
    /// effect.
    /// </summary>
    public void ExecuteConsumable(ConsumableCard p_consumable) {
        switch (p_consumable.Type) {
            case ConsumableCardType.Health:
                ExecuteHealth(p_consumable.ID);
                break;
            case ConsumableCardType.Mana:
                ExecuteMana(p_consumable.ID);
                break;
            case ConsumableCardType.Variant:
                ExecuteRevive(p_consumable.ID);
                break;
            case ConsumableCardType.Boost:
                ExecuteBoost(p_consumable);
                break;
        }
    }

    /// <summary>
    /// The restore depends on the ID. The effect on both heroes and the HealthConsumablesUsed
    /// count, which feeds the Consumables leaderboard, happen for any ID.
    /// </summary>
    void ExecuteHealth(ConsumableID p_consumable) {
        switch (p_consumable) {
            case ConsumableID.Hp50:
                application.Game.Player.RestoreHealthPercentage(0.5f);
                break;
            case ConsumableID.Hp100:
                application.Game.Player.RestoreHealthPercentage(1f);
                break;
        }

        application.Game.Environment.Effect.Play(EffectType.HpConsumable, application.Game.Player.Ben10.transform.position);
        application.Game.Environment.Effect.Play(EffectType.HpConsumable, application.Game.Player.Rook.transform.position);

        application.Controller.Profile.Data.HealthConsumablesUsed++;
    }

    /// <summary>
    /// This mirrors ExecuteHealth for mana, except that no usage counter is kept.
    /// </summary>
    void ExecuteMana(ConsumableID p_consumable) {
        switch (p_consumable) {
            case ConsumableID.Mp50:
                application.Game.Player.RestoreManaPercentage(0.5f);
                break;
            case ConsumableID.Mp100:
                application.Game.Player.RestoreManaPercentage(1f);
                break;
        }

        application.Game.Environment.Effect.Play(EffectType.MpConsumable, application.Game.Player.Ben10.transform.position);
        application.Game.Environment.Effect.Play(EffectType.MpConsumable, application.Game.Player.Rook.transform.position);
    }

    /// <summary>
    /// Ben10 is checked first, so if both heroes are dead only Ben10 is revived. If neither is
    /// dead, nothing happens.
    /// </summary>
    void ExecuteRevive(ConsumableID p_consumable) {

        PlayerActor targetPlayer = null;

        if (application.Game.Player.Ben10.IsDead) {
            targetPlayer = application.Game.Player.Ben10;
        }
        else if (application.Game.Player.Rook.IsDead) {
            targetPlayer = application.Game.Player.Rook;
        }

        if (targetPlayer == null) {
            return;
        }

        // Only the Revive ID resurrects. Any other ID still plays the revive effect at the target.
        switch (p_consumable) {
            case ConsumableID.Revive:
                targetPlayer.Ressurect(0.5f);
                break;
        }

        application.Game.Environment.Effect.Play(EffectType.ReviveConsumable, targetPlayer.transform.position);
    }

    /// <summary>
    /// The same buff from the card goes to both heroes.
    /// </summary>
    void ExecuteBoost(ConsumableCard p_consumable) {
        application.Game.Player.Ben10.AddBuff(p_consumable.Buff);
        application.Game.Player.Rook.AddBuff(p_consumable.Buff);
    }

    /// <summary>
    /// Card names "0"–"2" are Ben10's attack slots and "3"–"5" are Rook's, so "4" means Rook slot
    /// 1. The name must be a decimal integer, or int.Parse throws. The checks run in this order:
    /// tutorial lock, hero alive, slot, cards left, no special attack in progress, cooldown, then
    /// mana.
    /// </summary>
    public bool IsAttackFromCardAvailable(string p_cardName) {
        if (m_tutorialHudLock && p_cardName != m_tutorialHudLockException) {
            return false;
        }

        DebugLog("GameController> IsCardAvailable [" + p_cardName + "]");

        Ben10Actor ben10 = application.Game.Player.Ben10;
        RookActor rook = application.Game.Player.Rook;
        OmniverseProfile profile = application.Controller.Profile.Data;

        int index = int.Parse(p_cardName);
        // Without both slot arrays, no attack card is available.
        if (profile.Ben10AttackSlots == null || profile.RookAttackSlots == null) {
            return false;
        }
        AttackData attackData = null;
        int count = 0;

        AttackType type = AttackType.Default;

        switch (index) {
            case 0:
            case 1:
            case 2:
                // Check if Ben10 is alive
                if (ben10.IsDead) {
                    return false;
                }

                if (profile.Ben10AttackSlots.Length < index) {
                    return false;
                }

                type = profile.Ben10AttackSlots[index].Type;
                count = profile.GetBen10AttackCardAmount(type);

                if (count <= 0) {
                    return false;
                }

                // A hero whose current attack is anything other than Default is treated as
                // mid-attack, so a new card is refused.
                if (ben10.CurrentAttackData == null || ben10.CurrentAttackData.Type != AttackType.Default) {
                    return false;
                }

                if (ben10.GetAttack(type).IsCooldown) {
                    return false;
                }

                attackData = ben10.GetAttack(type);
                // A lack of mana triggers the HUD out-of-mana warning as a side effect, even
                // though this is only a query.
                if (ben10.Mana < attackData.ManaCost) {
                    application.UI.Hud.OutOfMana(CharacterType.Ben10);
                }
                return ben10.Mana >= attackData.ManaCost;

            case 3:
            case 4:
            case 5:
                // Shifts Rook's card names down to slot indices 0–2.
                index -= 3;
                // Check if Rook is alive
                if (rook.IsDead) {
                    return false;
                }

                if (profile.RookAttackSlots.Length < index) {
                    return false;
                }

                type = profile.RookAttackSlots[index].Type;
                count = profile.GetRookAttackCardAmount(type);

                if (count <= 0) {
                    return false;
                }

                if (rook.CurrentAttackData == null || rook.CurrentAttackData.Type != AttackType.Default) {
                    return false;
                }


                if (rook.GetAttack(type).IsCooldown) {
                    return false;
                }

                attackData = rook.GetAttack(type);
                if (rook.Mana < attackData.ManaCost) {
                    application.UI.Hud.OutOfMana(CharacterType.Rook);
                }
                return rook.Mana >= attackData.ManaCost;
               

            default:
                return false;
        }
    }

    /// <summary>
    /// Handles every HUD and keyboard card. Touches are blocked before the tutorial lock is
    /// checked, so a rejected card still blocks them. The special names are "omnitrix", "prototool"
    /// and "item_N"; anything else is parsed as an attack index.
    /// </summary>
    public void OnCardClick(string p_cardName) {
        TouchReceiver.BlockTouches();
        application.Game.Player.Focus.IsCollecting();

        if (m_tutorialHudLock && p_cardName != m_tutorialHudLockException) {
            return;
        }

        if (p_cardName == "omnitrix") {

            // The omnitrix works only in battle, off cooldown and with a Ben10 actor present. If
            // that actor's type is still Ben10 it transforms, otherwise the current transformation
            // ends.
            if (!application.Game.IsOmnitrixInCooldown && application.Game.Player.Ben10 != null && application.Game.InBattle) {
                if (application.Game.Player.Ben10.Type == CharacterType.Ben10) {
                    application.Game.Player.Ben10.ActivateOmnitrix();
                    application.Controller.Achievement.Notify(GameEventType.Morph, CharacterType.Ben10);
                }
                else {
                    application.Game.EndTransformation();
                }
            }
            return;
        }
        if (p_cardName == "prototool") {
            if (application.Game.InBattle) {
                application.Game.Player.Rook.ChangeWeapon();
            }
            return;
        }


        // Item slots are numbered from 1. "item_3" becomes "3" and reads ConsumableSlots[2].
        if (p_cardName.Contains("item_")) {
            p_cardName = p_cardName.Substring(5);

            ConsumableSlot slot = application.Controller.Profile.Data.ConsumableSlots[int.Parse(p_cardName) - 1];
            if (slot == null) {
                return;
            }
            ConsumableCard consumable = application.Game.Card.GetConsumableCard(slot.Type, slot.ID);
            DebugLog("Card " + consumable);
            int amount = application.Controller.Profile.Data.GetConsumableAmount(slot.ID);
            // With none left, nothing is spent and a three-second consumable warning timer is set.
            if (amount <= 0) {
                m_warningConsumableTimer = 3f;
                return;
            }

            // A revive card with no hero dead is not spent. Otherwise the card is decremented before
            // it takes effect.
            if (consumable.Type == ConsumableCardType.Variant && !application.Game.Player.Ben10.IsDead && !application.Game.Player.Rook.IsDead) {
                return;
            }
            application.Controller.Profile.Data.AddToConsumableAmount(slot.ID, -1);
            ExecuteConsumable(consumable);
            application.Controller.Achievement.Notify(GameEventType.UseConsumable, CharacterType.None, consumable);
            return;
        }

        Ben10Actor ben10 = application.Game.Player.Ben10;
        RookActor rook = application.Game.Player.Rook;
        OmniverseProfile profile = application.Controller.Profile.Data;

        // The attack path checks only the slot, the cards left and the mana. The alive, cooldown
        // and current-attack checks are in IsAttackFromCardAvailable.
        int index = int.Parse(p_cardName);
        if (profile.Ben10AttackSlots == null || profile.RookAttackSlots == null) {
            return;
        }
        AttackData attackData = null;
        int count = 0;

        AttackType type = AttackType.Default;

        switch (index) {
            case 0:
            case 1:
            case 2:
                if (profile.Ben10AttackSlots.Length < index) {
                    return;
                }

                type = profile.Ben10AttackSlots[index].Type;
                count = profile.GetBen10AttackCardAmount(type);

                if (count <= 0) {
                    return;
                }

                attackData = ben10.GetAttack(type);

                // The card and mana are taken before SetAttack. For example, 30 mana with a cost
                // of 20 leaves 10. Without enough mana nothing is spent and only the warning is
                // shown.
                if (ben10.Mana >= attackData.ManaCost) {

                    profile.AddToBen10AttackCards(type, -1);

                    ben10.Mana -= attackData.ManaCost;
                    ben10.SetAttack(attackData);

                    application.Controller.Achievement.Notify(GameEventType.UseAttack, CharacterType.Ben10);
                }
                else {
                    application.UI.Hud.OutOfMana(CharacterType.Ben10);
                }
                break;
            case 3:
            case 4:
            case 5:
                index -= 3;

                if (profile.RookAttackSlots.Length < index) {
                    return;
                }

                type = profile.RookAttackSlots[index].Type;
                count = profile.GetRookAttackCardAmount(type);

                if (count <= 0) {
                    return;
                }

                attackData = rook.GetAttack(type);

                if (rook.Mana >= attackData.ManaCost) {
                    profile.AddToRookAttackCards(type, -1);

                    rook.Mana -= attackData.ManaCost;
                    rook.SetAttack(attackData);
                    application.Controller.Achievement.Notify(GameEventType.UseAttack, CharacterType.Rook);
                }
                else {
                    application.UI.Hud.OutOfMana(CharacterType.Rook);
                }
                break;
        }

        // Only the numeric attack path reaches this HUD refresh, because every earlier branch
        // returns. An index outside 0–5 changes nothing but still refreshes the HUD.
        application.UI.Hud.UpdateHUD();
    }

    /// <summary>
    /// Any character type other than Rook, including transformed forms, spends from Ben10's attack
    /// cards.
    /// </summary>
    public void SpendCard(CharacterType p_char, AttackType p_attack) {
        if (p_char != CharacterType.Rook) {
            application.Controller.Profile.Data.AddToBen10AttackCards(p_attack, -1);
        }
        else {
            application.Controller.Profile.Data.AddToRookAttackCards(p_attack, -1);
        }
    }


    /// <summary>
    /// These lock and visibility flags are switched by outside callers. HideHUDCards and
    /// ShowHUDCards only change what AreHUDCardsVisible reports.
    /// </summary>
    public void LockHud() {
        m_tutorialHudLock = true;
    }

    public void UnlockHud() {
        m_tutorialHudLock = false;
    }

    public void LockOmnitrix() {
        m_tutorialOmnitrixLock = true;
    }

    public void UnlockOmnitrix() {
        m_tutorialOmnitrixLock = false;
    }

    public void HideHUDCards() {
        m_tutorialHideHUDCards = true;
    }

    public void ShowHUDCards() {
        m_tutorialHideHUDCards = false;
    }

    public bool AreHUDCardsVisible {
        get {
            return !m_tutorialHideHUDCards;
        }
    }

    /// <summary>
    /// While the HUD is locked, only this exact card name is accepted, for example "omnitrix".
    /// </summary>
    public void SetHUDLockException(string p_exception) {
        m_tutorialHudLockException = p_exception;
    }

    /// <summary>
    /// Places the hit effect on the attacked character, half its controller radius from its
    /// collider centre toward the attacker. With a radius of 2 the effect sits 1 unit from the
    /// centre.
    /// </summary>
    public void OnAttack(CharacterActor p_attacker, CharacterActor p_attacked) {
        Vector3 attackerCenter = p_attacker.collider.bounds.center;
        Vector3 attackedCenter = p_attacked.collider.bounds.center;

        Vector3 vector = attackerCenter - attackedCenter;
        Vector3 point = attackedCenter + vector.normalized * p_attacked.controller.radius * 0.5f;

        application.Game.Environment.Effect.PlayerWeakHit(point);
    }

    /// <summary>
    /// Players are told apart by reference equality with the two player actors. Any other dying
    /// character takes the enemy path and gets the death effect.
    /// </summary>
    public void OnCharacterDeath(CharacterActor p_actor) {
        if (p_actor != application.Game.Player.Ben10 && p_actor != application.Game.Player.Rook) {
            OnEnemyDeath(p_actor);
            application.Game.Environment.Effect.Play(EffectType.EnemyDeath, p_actor.transform.position);
        }
        else {
            OnPlayerDeath(p_actor);
        }
    }

    /// <summary>
    /// Handles an enemy death in this order: generate loot, grant XP, add score, remove the health
    /// bar, track the Octagon and Rhomboid pair, set boss flags, send an achievement, and destroy
    /// or keep the body.
    /// </summary>
    public void OnEnemyDeath(CharacterActor p_enemy) {

        if (p_enemy.Loot != null) {
            p_enemy.Loot.Generate ();
        }

        // The score uses the pool change rather than the raw XP. When GiveXp returns early at the
        // level cap, the change is 0 and only BonusScore is added. For example, 40 XP with a
        // multiplier of 2 adds 80 to the pool, and with a score multiplier of 1.5 that gives 120
        // plus the bonus.
        float xpBefore = m_xp;
        GiveXp ((int)p_enemy.Data.XP);

        // The score gain is based on the XP this kill added to the pending pool, plus the enemy's
        // fixed bonus.
        Score += (int) ((m_xp - xpBefore) * application.Controller.Profile.Score.MonsterScoreMultiplier) + p_enemy.BonusScore;
        if (application.UI) {
            application.UI.RemoveEnemyBar(p_enemy);
        }

        // Pair tracking starts only once the profile already has both the Octagon and Rhomboid
        // flags. The switch below sets those flags after this block, so the kills that first set
        // them are not tracked.
        if (p_enemy.Type == CharacterType.Octagon || p_enemy.Type == CharacterType.Rhomboid) {
            if (application.Controller.Profile.Data.KilledOctagon && application.Controller.Profile.Data.KilledRhomboid) {
                if (p_enemy.Type == CharacterType.Octagon) {
                    m_killedOctagon = true;
                    m_DeadOctagon = p_enemy;
                } else if (p_enemy.Type == CharacterType.Rhomboid) {
                    m_killedRhomboid = true;
                    m_DeadRhomboid = p_enemy;
                }
                
                // When the second of the pair falls, the profile records both as killed.
                if (m_killedOctagon && m_killedRhomboid) {
                    application.Controller.Profile.Data.KilledOctagonAndRhomboid = true;
                }
            }
        }

        bool normalKill = false;

        // The listed bosses each set their own profile flag. Every other type counts as a normal
        // kill.
        switch (p_enemy.Type) {
            case CharacterType.Slamworm:
                application.Controller.Profile.Data.KilledSlamWorm = true;
                break;
            case CharacterType.AntQueen:
                application.Controller.Profile.Data.KilledAntQueen = true;
                break;
            case CharacterType.Crabdozer:
                application.Controller.Profile.Data.KilledCrabdozer = true;
                break;
            case CharacterType.Octagon:
                application.Controller.Profile.Data.KilledOctagon = true;
                break;
            case CharacterType.Rhomboid:
                application.Controller.Profile.Data.KilledRhomboid = true;
                break;
            case CharacterType.Malware:
                application.Controller.Profile.Data.KilledMalware = true;
                break;
            case CharacterType.AlternativeMalware:
                application.Controller.Profile.Data.KilledAlternativeMalware = true;
                break;
            case CharacterType.Arachnoid:
                application.Controller.Profile.Data.KilledArachnoid = true;
                break;
            case CharacterType.Psyphon:
                application.Controller.Profile.Data.KilledPsyphon = true;
                break;
            case CharacterType.Mucillator:
                application.Controller.Profile.Data.KilledMucillator = true;
                break;
            case CharacterType.Khyber:
                application.Controller.Profile.Data.KilledKhyber = true;
                break;
            case CharacterType.Psychobos:
                application.Controller.Profile.Data.KilledPsychobos = true;
                break;
            default:
                normalKill = true;
                break;
        }        

        // Champion types are checked first. They fall into the default branch above, so they
        // report KillChampion rather than KillMinion.
        if (p_enemy.Type == CharacterType.AntE || p_enemy.Type == CharacterType.AutomatonC ||
            p_enemy.Type == CharacterType.SpiderE || p_enemy.Type == CharacterType.MegaWhattC || p_enemy.Type == CharacterType.Tuchanka) {
            application.Controller.Achievement.Notify(GameEventType.KillChampion, p_enemy.Type);
        }
        else if (normalKill) {
            application.Controller.Achievement.Notify(GameEventType.KillMinion, p_enemy.Type);
        }
        else {
            application.Controller.Achievement.Notify(GameEventType.KillBoss, p_enemy.Type);
        }

        // While one of the pair is dead, its body is kept, and both are destroyed together once
        // the second falls. Any other enemy is destroyed at once.
        if ((m_killedOctagon && p_enemy == m_DeadOctagon) || (m_killedRhomboid && p_enemy == m_DeadRhomboid)) {
            // The flags are reset once both bodies are destroyed, so the next pair is tracked from
            // scratch.
            if (m_killedOctagon && m_killedRhomboid) {
                Destroy(m_DeadOctagon.gameObject);
                Destroy(m_DeadRhomboid.gameObject);
                m_killedOctagon = false;
                m_killedRhomboid = false;
            }
        } else {
            Destroy(p_enemy.gameObject);
        }
    }

    /// <summary>
    /// Adds XP to the pending pool, scaled by XpMultiplier, so 50 with a multiplier of 2 adds 100.
    /// A profile at level 25 or above gets nothing. The UI refresh shows profile XP only, so the
    /// new XP appears as Update drains it.
    /// </summary>
    public void GiveXp(int p_xp) {
        if (application.Controller.Profile.Level >= 25) {
            // Cap!
            return;
        }


        m_xp += p_xp * XpMultiplier;
        SetUILevelAndXp();
    }

    /// <summary>
    /// A dying actor whose type is neither Ben10 nor Rook is a transformed form, so the
    /// transformation is ended. The base heroes instead lose their move target and attack target.
    /// </summary>
    public void OnPlayerDeath(CharacterActor p_player) {
        ((PlayerActor)p_player).SetEnableReceiver(false);

        if (p_player.Type != CharacterType.Rook && p_player.Type != CharacterType.Ben10) {
            application.Game.EndTransformation();
        }
        else {
            p_player.ResetMoveTarget();
            p_player.Target = null;
        }

        // The auto-revive medal fires once, on the first player death while it is equipped and not
        // yet spent.
        if (application.Game.Player.Ben10.IsDead || application.Game.Player.Rook.IsDead) {
            if (m_autoRess && !m_autoRessMedalUsed) {
                m_autoRessMedalUsed = true;
                ExecuteRevive(ConsumableID.Revive);
            }
        }

        // The lose check runs after the revive attempt. Focus moves off a dead hero, and the drag
        // gizmo follows the new focus.
        if (application.Game.Player.Ben10.IsDead && application.Game.Player.Rook.IsDead) {
            GameLose();
        }
        if (application.Game.Player.Focus.IsDead) {
            application.Game.Player.SwitchFocus();
            application.Game.Environment.Effect.TouchDragGizmo.Player = application.Game.Player.Focus;
        }
    }

    /// <summary>
    /// Damage is Strength × Multiplier + Power. For example, 10 × 1.5 + 5 = 20.
    /// </summary>
    public static float CalculateDamage(CharacterData p_data, AttackData p_attack) {

        return p_data.Strength * p_attack.Multiplier + p_attack.Power;
    }

    public void OnConsumableUsed(ConsumableID p_consumable) {

    }

    /// <summary>
    /// Mines start their timer and spikes activate. A shield damages its target and pushes it with
    /// an explosion placed 4 units below the shield. Acid does nothing on entry; its damage is
    /// applied in OnZoneStay.
    /// </summary>
    public void OnZoneEnter(GameZone p_zone) {
        DebugLog(p_zone + " OnZoneEnter");

        switch (p_zone.Type) {
            case ZoneType.Acid:
                break;
            case ZoneType.Mine:
                ((Mine)p_zone).StartTimer();
                break;
            case ZoneType.Spike:
                ((Spike)p_zone).Activate();
                break;
            case ZoneType.Shield:
                Shield shield = p_zone as Shield;
                Vector3 explosionPoint = shield.transform.position;
                explosionPoint.y -= 4f;
                p_zone.Target.TakeDamage(shield.Damage);
                p_zone.Target.Explode(explosionPoint, 1000000f, shield.Impulse);
                break;
        }
    }

    public void OnZoneExit(GameZone p_zone) {
    }

    /// <summary>
    /// Acid deals the owner's range-attack damage per second, scaled by the frame time. At 60
    /// frames per second, 20 damage becomes about 0.33 per frame. Spikes activate again on each
    /// stay call.
    /// </summary>
    public void OnZoneStay(GameZone p_zone) {
        switch (p_zone.Type) {
            case ZoneType.Acid:
                DebugLog(p_zone.Owner.Data + " with " + p_zone.Owner.Data.GetAttack(AttackType.Range));
                p_zone.Target.TakeDamage(CalculateDamage(p_zone.Owner.Data, p_zone.Owner.Data.GetAttack(AttackType.Range)) * Time.deltaTime);
                break;
            case ZoneType.Spike:
                ((Spike)p_zone).Activate();
                break;
        }
    }

    /// <summary>
    /// Draws attack cards in immediate-mode GUI, with Ben10's slots stepping left from the centre
    /// and Rook's stepping right. Buttons use the same names as OnCardClick: i for Ben10 and i + 3
    /// for Rook. A slot with no card shows its state as a label instead of a button.
    /// </summary>
    void Hud() {
        AttackSlot[] ben10Slots = application.Controller.Profile.Data.Ben10AttackSlots;
        for (int i = 0; i < ben10Slots.Length; i++) {
            int count = application.Controller.Profile.Data.GetBen10AttackCardAmount(ben10Slots[i].Type);
            AttackCard card = application.Game.Card.GetAttackCard(CharacterType.Ben10, ben10Slots[i].Type);

            if (card == null) {
                GUI.Label(new Rect(Screen.width * 0.5f - 150 - 100 * i - 40, Screen.height - 200, 80, 100), "" + ben10Slots[i].State);
            }
            else {
                GUI.Label(new Rect(Screen.width * 0.5f - 150 - 100 * i, Screen.height - 240, 40, 30), "" + count);
                if (GUI.Button(new Rect(Screen.width * 0.5f - 150 - 100 * i - 40, Screen.height - 200, 80, 100), "" + ben10Slots[i].Type)) {
                    application.Controller.Game.OnCardClick("" + i);
                }
            }
        }

        AttackSlot[] rookSlots = application.Controller.Profile.Data.RookAttackSlots;
        for (int i = 0; i < rookSlots.Length; i++) {
            int count = application.Controller.Profile.Data.GetRookAttackCardAmount(rookSlots[i].Type);
            AttackCard card = application.Game.Card.GetAttackCard(CharacterType.Rook, rookSlots[i].Type);

            if (card == null) {
                GUI.Label(new Rect(Screen.width * 0.5f + 150 + 100 * i, Screen.height - 200, 80, 100), "" + rookSlots[i].State);
            }
            else {
                GUI.Label(new Rect(Screen.width * 0.5f + 150 + 100 * i + 40, Screen.height - 240, 40, 30), "" + count);
                if (GUI.Button(new Rect(Screen.width * 0.5f + 150 + 100 * i, Screen.height - 200, 80, 100), "" + rookSlots[i].Type)) {
                    application.Controller.Game.OnCardClick("" + (i + 3));
                }
            }
        }

        if (GUI.Button(new Rect(20, Screen.height - 150, 80, 100), "Omnitrix")) {
            application.Controller.Game.OnCardClick("omnitrix");
        }

        int amount = application.Controller.Profile.Data.GetConsumableAmount(ConsumableID.Hp50);
        GUI.Label(new Rect(Screen.width * 0.5f - 10, Screen.height - 100, 40, 40), "" + amount);
        if (GUI.Button(new Rect(Screen.width * 0.5f - 30, Screen.height - 80, 60, 40), "Heal50")) {
            application.Controller.Game.OnCardClick("Heal50");
        }
    }

    /// <summary>
    /// Uses the same layout as Hud, but each button buys the card with credits and shows its price
    /// under it. One button buys the Hp50 consumable.
    /// </summary>
    void Store() {
        GUI.Label(new Rect(Screen.width * 0.5f - 20, 20, 100, 50), "Credits: " + application.Controller.Profile.Data.Money.Credits);

        AttackSlot[] ben10Slots = application.Controller.Profile.Data.Ben10AttackSlots;
        for (int i = 0; i < ben10Slots.Length; i++) {
            int count = application.Controller.Profile.Data.GetBen10AttackCardAmount(ben10Slots[i].Type);
            AttackCard card = application.Game.Card.GetAttackCard(CharacterType.Ben10, ben10Slots[i].Type);
            if (card == null) {
                GUI.Label(new Rect(Screen.width * 0.5f - 150 - 100 * i - 40, 200, 80, 100), "" + ben10Slots[i].State);
            }
            else {
                GUI.Label(new Rect(Screen.width * 0.5f - 150 - 100 * i, 140, 40, 30), "" + count);
                if (GUI.Button(new Rect(Screen.width * 0.5f - 150 - 100 * i - 40, 200, 80, 100), "" + ben10Slots[i].Type)) {
                    application.Controller.Profile.PurchaseCard(card, OmniverseProfileController.Currency.Credit, false);
                }

                GUI.Label(new Rect(Screen.width * 0.5f - 150 - 100 * i - 40, 320, 100, 30), "Credits Cost: " + card.Price.Credits);
            }
        }

        AttackSlot[] rookSlots = application.Controller.Profile.Data.RookAttackSlots;
        for (int i = 0; i < rookSlots.Length; i++) {
            int count = application.Controller.Profile.Data.GetRookAttackCardAmount(rookSlots[i].Type);
            AttackCard card = application.Game.Card.GetAttackCard(CharacterType.Rook, rookSlots[i].Type);

            if (card == null) {
                GUI.Label(new Rect(Screen.width * 0.5f + 150 + 100 * i, 200, 80, 100), "" + rookSlots[i].State);
            }
            else {
                GUI.Label(new Rect(Screen.width * 0.5f + 150 + 100 * i + 40, 140, 40, 30), "" + count);
                if (GUI.Button(new Rect(Screen.width * 0.5f + 150 + 100 * i, 200, 80, 100), "" + rookSlots[i].Type)) {
                    application.Controller.Profile.PurchaseCard(card, OmniverseProfileController.Currency.Credit, false);
                }

                GUI.Label(new Rect(Screen.width * 0.5f + 150 + 100 * i, 320, 100, 30), "Credits Cost: " + card.Price.Credits);
            }
        }

        int amount = application.Controller.Profile.Data.GetConsumableAmount(ConsumableID.Hp50);
        GUI.Label(new Rect(Screen.width * 0.5f - 10, Screen.height - 100, 40, 40), "" + amount);

        ConsumableCard consumable = application.Game.Card.GetConsumableCard(ConsumableCardType.Health, ConsumableID.Hp50);
        if (GUI.Button(new Rect(Screen.width * 0.5f - 30, Screen.height - 80, 60, 40), "Heal50")) {
            application.Controller.Profile.PurchaseCard(consumable, OmniverseProfileController.Currency.Credit, false);
        }

        GUI.Label(new Rect(Screen.width * 0.5f - 40, Screen.height - 30, 100, 30), "Credits Cost: " + consumable.Price.Credits);
    }

    public void OnEndingStage() {

    }

    /// <summary>
    /// After a win or a loss, Play loads level selection. Otherwise it unpauses and hides the menu.
    /// </summary>
    public void OnPlayClick() {
        if (State == GameStates.LevelEnd || State == GameStates.GameOver) {
            application.LoadLevel("level_selection", true, "lab");
        }
        else {
            Pause(false);
            application.UI.MainMenu.Hide(false);
        }
    }

    /// <summary>
    /// Does nothing when there is no Ben10 actor. DisableManaDrain below follows the same rule.
    /// </summary>
    public void EnableManaDrain() {
        Ben10Actor ben10 = application.Game.Player.Ben10;
        if (!ben10) {
            return;
        }
        ben10.ManaDrainEnable = true;
    }

    public void DisableManaDrain() {
        Ben10Actor ben10 = application.Game.Player.Ben10;
        if (!ben10) {
            return;
        }
        ben10.ManaDrainEnable = false;
    }

    public void EnableEnemyAI() {
        SetEnemyAI(true);
    }

    public void DisableEnemyAI() {
        SetEnemyAI(false);
    }

    /// <summary>
    /// Locks or unlocks the AI agent of every enemy in the current wave, skipping destroyed enemies
    /// and those without an agent. Locking also cancels any attack in progress.
    /// </summary>
    void SetEnemyAI(bool p_flag) {
        WaveAction wave = application.Game.Trigger.CurrentWave;

        if (!wave) {
            return;
        }

        List<CharacterActor> enemies = wave.Enemies;
        foreach (CharacterActor enemy in enemies) {
            if (enemy == null) {
                continue;
            }
            Agent ai = enemy.GetComponent<Agent>();
            if (!ai) {
                continue;
            }

            if (p_flag) {
                ai.Unlock();
            }
            else {
                ai.Lock();
            }

            if (!p_flag) {
                enemy.CancelAttack();
            }
        }
    }

    /// <summary>
    /// Pauses by setting the time scale to zero and showing the battle pause modal, without setting
    /// State to Paused. Resuming sets State to Running and the time scale back to 1.
    /// </summary>
    public void PauseBattle(bool p_pause) {
        TouchReceiver.BlockTouches();
        if (application.Game.Player.Focus) {
            application.Game.Player.Focus.IsCollecting();
        }

        if (p_pause) {
            application.Game.SetTimeScale(0f);
            application.UI.Modal.ShowBattlePause();
        }     
        else {
            State = GameStates.Running;
            application.Game.SetTimeScale(1f);
        }
                    
    }

    public void EnterPause() {
        Pause(true);
    }

    public void ExitPause() {
        Pause(false);
    }

    /// <summary>
    /// Enables or disables both heroes, every projectile, the enemies of the current wave, the main
    /// camera and the HUD. Update keeps enemies disabled while the state stays Paused.
    /// </summary>
    public void Pause(bool p_pause) {
        if (p_pause) {
            State = GameStates.Paused;

            application.Game.Player.Ben10.ResetMoveTarget();
            application.Game.Player.Rook.ResetMoveTarget();
            application.Game.Camera.Main.enabled = false;
        }
        else {
            // On resume, Rook's weapon is reloaded from the profile's current proto tool and the
            // aliens are updated before the state returns to Running.
            if (application.UI.Hud != null)
                application.UI.Hud.UpdateHUD();

            application.Game.Player.Rook.CurrentWeaponType = application.Controller.Profile.Data.CurrentProtoTool;
            application.Game.Player.UpdateAliens(false);
            State = GameStates.Running;
            application.Game.Camera.Main.enabled = true;
        }

        application.Game.Player.Ben10.enabled = !p_pause;
        application.Game.Player.Rook.enabled = !p_pause;

        ProjectileEntity[] projectiles = application.Game.Projectile.GetComponentsInChildren<ProjectileEntity>();

        foreach (ProjectileEntity projectile in projectiles) {
            projectile.enabled = !p_pause;
        }

        if (application.Game.Trigger.CurrentWave != null) {
            foreach (CharacterActor enemy in application.Game.Trigger.CurrentWave.Enemies) {
                if (enemy != null) {
                    enemy.enabled = !p_pause;
                }
            }
        }

        application.UI.Hud.gameObject.SetActive(!p_pause);
    }

    /// <summary>
    /// Outside campaign mode, keys 1–6 fire attack cards 0–5, Q, W, E and R use item slots 1–4, and
    /// Space triggers the omnitrix.
    /// </summary>
    void SimpleKeyboardHudActivator() {
        if (application.Game.GameMode == GameModes.Campaign) return;

        if (Input.GetKeyDown(KeyCode.Alpha1)) {
            OnCardClick("0");
        }
        if (Input.GetKeyDown(KeyCode.Alpha2)) {
            OnCardClick("1");
        }
        if (Input.GetKeyDown(KeyCode.Alpha3)) {
            OnCardClick("2");
        }
        if (Input.GetKeyDown(KeyCode.Alpha4)) {
            OnCardClick("3");
        }
        if (Input.GetKeyDown(KeyCode.Alpha5)) {
            OnCardClick("4");
        }
        if (Input.GetKeyDown(KeyCode.Alpha6)) {
            OnCardClick("5");
        }
        if (Input.GetKeyDown(KeyCode.Q)) {
            OnCardClick("item_1");
        }
        if (Input.GetKeyDown(KeyCode.W)) {
            OnCardClick("item_2");
        }
        if (Input.GetKeyDown(KeyCode.E)) {
            OnCardClick("item_3");
        }
        if (Input.GetKeyDown(KeyCode.R)) {
            OnCardClick("item_4");
        }
        if (Input.GetKeyDown(KeyCode.Space)) {
            OnCardClick("omnitrix");
        }
    }
}
