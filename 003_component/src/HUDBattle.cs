/*
 * Runs the battle HUD for the two playable characters: mana bars, portraits, three attack cards
 * each, four consumable slots, and the omnitrix and prototool buttons. Child widgets are looked up
 * by name under three UI anchors on every access; only the two mana fill sprites are cached. Start
 * reads the profile and builds the card and consumable lists. UpdateHUD then fills those slots
 * from the profile and routes card clicks to ItemClickHandler, which passes the card id on to the
 * game controller. Show and Hide play the NGUI tweens forward or backward and switch parts off
 * after a delay. Each frame, Update times the stats panel, plays a sound when a mana bar refills,
 * and sets the low-mana loop volume.
 */
using System.Collections.Generic;
using UnityEngine;
using jaldatec.events;

public class HUDBattle : OmniverseEntity
{
    /// <summary>
    /// Names each HUD slot that SetItemCoolDown can address; ProtoTool has no case there, so a
    /// cooldown sent for it changes nothing.
    /// </summary>
    public enum HUDItem
    {
        Omnitrix,
        ProtoTool,
        BenCard01,
        BenCard02,
        BenCard03,
        RookCard01,
        RookCard02,
        RookCard03,
        Consumable01,
        Consumable02,
        Consumable03,
        Consumable04
    }

    // content
    private UIAnchor m_bottomAnchor { get { return this.transform.FindChild("bottom_anchor").GetComponent<UIAnchor>(); } }
    private UIAnchor m_rightAnchor { get { return this.transform.FindChild("right_anchor").GetComponent<UIAnchor>(); } }
    private UIAnchor m_topAnchor { get { return this.transform.FindChild("top_anchor").GetComponent<UIAnchor>(); } }

    private GameObject m_content   { get { return this.m_bottomAnchor.transform.FindChild("content").gameObject; } }
    private UIPanel    m_stats     { get { return this.m_content.transform.FindChild("stats").GetComponent<UIPanel>(); } }
    private GameObject m_pullBtn   { get { return this.m_content.transform.FindChild("pullBtn").gameObject; } }
    private UIPanel    m_consumables { get { return this.m_content.transform.FindChild("consumables").GetComponent<UIPanel>(); } }
    private UIPanel    m_ben       { get { return this.m_content.transform.FindChild("ben").GetComponent<UIPanel>(); } }
    private UIPanel    m_rook      { get { return this.m_content.transform.FindChild("rook").GetComponent<UIPanel>(); } }
    private UIPanel    m_benCards  { get { return this.m_content.transform.FindChild("ben_cards").GetComponent<UIPanel>(); } }
    private UIPanel    m_rookCards { get { return this.m_content.transform.FindChild("rook_cards").GetComponent<UIPanel>(); } }
    private GameObject m_prototool { get { return this.m_rook.transform.FindChild("prototool").gameObject; } }

    private GameObject m_benMPContainer { get { return this.m_stats.transform.FindChild("ben_mp").gameObject; } }
    /// <summary>
    /// Backing field for m_benMP. It is filled on the first read and reused after that.
    /// </summary>
    private UISprite   m_benMPInstance;
    /// <summary>
    /// Caches the "fill" sprite of ben_mp the first time it is read, so the per-frame mana reads in
    /// Update avoid a fresh lookup.
    /// </summary>
    private UISprite   m_benMP { get { if (m_benMPInstance == null) { m_benMPInstance = this.m_benMPContainer.transform.FindChild("fill").GetComponent<UISprite>(); } return m_benMPInstance; } }

    private GameObject m_rookMPContainer { get { return this.m_stats.transform.FindChild("rook_mp").gameObject; } }
    private UISprite   m_rookMPInstance;
    private UISprite   m_rookMP { get { if (m_rookMPInstance == null) { m_rookMPInstance = this.m_rookMPContainer.transform.FindChild("fill").GetComponent<UISprite>(); } return m_rookMPInstance; } }

    private GameObject m_omnitrix  { get { return this.m_ben.transform.FindChild("omnitrix").gameObject; } }

    public UISprite BenPortrait {
        get { return this.m_ben.transform.FindChild("portrait/image").GetComponent<UISprite>(); }
    }
    public UISprite RookPortrait {
        get { return this.m_rook.transform.FindChild("portrait/image").GetComponent<UISprite>(); }
    }

    // properties

    public HUDXpBar XPBar;

    private GameCard m_alien;

    /// <summary>
    /// Mana as the fill amount of Ben's bar. It reads 0 when the sprite is missing, and a write is
    /// then dropped.
    /// </summary>
    public float BenMP
    {
        get 
        {
            if (m_benMP)
                return m_benMP.fillAmount;

            return 0;
        }

        set
        {
            if (m_benMP)
                m_benMP.fillAmount = value;
        }
    }

    /// <summary>
    /// Same contract as BenMP, for Rook's bar.
    /// </summary>
    public float RookMP
    {
        get 
        {
            if (m_rookMP)
            {
                return m_rookMP.fillAmount;
            }

            return 0;
        }

        set
        {
            if (m_rookMP)
                m_rookMP.fillAmount = value;
        }
    }

    public bool IsLocked = false;
    public bool IsMouseOver;

    public bool OmnitrixCharging = false;

    public GameObject PlayerIndicatorPrefab;

    public HUDHpBar Ben10Hp;
    public HUDHpBar RookHp;

    public HUDHpBar HpBarPrefab;
    public HUDHpBar BossHp;

    public HUDTimeDisplay TimeDisplay;
    public HUDMoney MoneyDisplay;

    /// <summary>
    /// Looping low-mana audio source, looked up fresh on each access. Update drives its volume
    /// every frame.
    /// </summary>
    private AudioSource LowMana { get { return this.transform.FindChild("low_mana").GetComponent<AudioSource>(); } }

    // attackcards
    private HUDAttackCard m_benCard01 { get { return m_benCards.transform.FindChild("0").GetComponent<HUDAttackCard>(); } }
    private HUDAttackCard m_benCard02 { get { return m_benCards.transform.FindChild("1").GetComponent<HUDAttackCard>(); } }
    private HUDAttackCard m_benCard03 { get { return m_benCards.transform.FindChild("2").GetComponent<HUDAttackCard>(); } }

    private HUDAttackCard m_rookCard01 { get { return m_rookCards.transform.FindChild("3").GetComponent<HUDAttackCard>(); } }
    private HUDAttackCard m_rookCard02 { get { return m_rookCards.transform.FindChild("4").GetComponent<HUDAttackCard>(); } }
    private HUDAttackCard m_rookCard03 { get { return m_rookCards.transform.FindChild("5").GetComponent<HUDAttackCard>(); } }

    /// <summary>
    /// Slot order matches the profile's attack slot arrays. UpdateHUD and HideCards index both
    /// lists with 0–2.
    /// </summary>
    private List<HUDAttackCard> m_benCardsList;
    private List<HUDAttackCard> m_rookCardsList;

    // consumables
    private HUDConsumable m_consumable01 { get { return m_consumables.transform.FindChild("item_1").GetComponent<HUDConsumable>(); } }
    private HUDConsumable m_consumable02 { get { return m_consumables.transform.FindChild("item_2").GetComponent<HUDConsumable>(); } }
    private HUDConsumable m_consumable03 { get { return m_consumables.transform.FindChild("item_3").GetComponent<HUDConsumable>(); } }
    private HUDConsumable m_consumable04 { get { return m_consumables.transform.FindChild("item_4").GetComponent<HUDConsumable>(); } }

    private List<HUDConsumable> m_consumablesList;

    // omnitrix
    private GameObject m_particleEmitter { get { return m_omnitrix.transform.FindChild("particle_emitter").gameObject; } }

    [SerializeField]
    private GameEffect m_activationParticle;

    private UISprite m_omnitrixCooldown { get { return m_omnitrix.transform.FindChild("cooldown").GetComponent<UISprite>(); } }

    private UIEventListener m_evtListenter { get { return this.GetComponent<UIEventListener>(); } }

    /// <summary>
    /// The fill amount of the cooldown overlay. Setting it also shows or hides the overlay: for
    /// example, 0.3 gives alpha 1, and 0 gives alpha 0.
    /// </summary>
    public float OmnitrixCooldown
    {
        get
        {
            return m_omnitrixCooldown.fillAmount;
        }

        set
        {
            m_omnitrixCooldown.fillAmount = value;

            if (m_omnitrixCooldown.fillAmount > 0)
            {
                m_omnitrixCooldown.alpha = 1f;
            }
            else
            {
                m_omnitrixCooldown.alpha = 0f;
            }
        }
    }

    private OmniverseProfile m_profile;

    public AudioClip CardClickSound;
    public AudioClip NotEnoughManaSound;
    public AudioClip ManaFullSound;
    public AudioClip LowManaSound;
    public AudioClip CardRecoveredSound;

    /// <summary>
    /// Plays the full-mana sound only on a frame where mana rises and lands at about 1, and never
    /// in Story mode. Because the last values start at 1, full mana at load plays nothing.
    /// </summary>
    private void CheckManaRecovered(float p_last, float p_new)
    {
        if (p_new > p_last && Mathf.Approximately(p_new, 1) && application.Game.GameMode != GameModes.Story)
            application.Game.Environment.Effect.PlaySound(ManaFullSound, 0.7f);
    }

    /// <summary>
    /// Mana values from the previous Update. CheckManaRecovered compares against them, and they are
    /// refreshed at the end of each Update.
    /// </summary>
    private float m_lastBenMana = 1;
    private float m_lastRookMana = 1;

    public float OmnitrixCooldownTime;

    #region LifeCycle

    /// <summary>
    /// Must run before UpdateHUD, Show or HideCards, because those use m_profile and the lists
    /// built here.
    /// </summary>
    private void Start()
    {
        m_TimeToShowStats = 0;
        m_ShowingStats = false;

        // Each anchor is given the main UI camera and reset to the origin. Update disables the
        // anchors on its first frame.
        m_bottomAnchor.uiCamera = UICamera.mainCamera;
        m_bottomAnchor.transform.localPosition = Vector3.zero;

        m_rightAnchor.uiCamera = UICamera.mainCamera;
        m_rightAnchor.transform.localPosition = Vector3.zero;

        m_topAnchor.uiCamera = UICamera.mainCamera;
        m_topAnchor.transform.localPosition = Vector3.zero;

        m_profile = application.Controller.Profile.Data;

        m_benCardsList = new List<HUDAttackCard>();
        m_benCardsList.Add(m_benCard01);
        m_benCardsList.Add(m_benCard02);
        m_benCardsList.Add(m_benCard03);

        m_rookCardsList = new List<HUDAttackCard>();
        m_rookCardsList.Add(m_rookCard01);
        m_rookCardsList.Add(m_rookCard02);
        m_rookCardsList.Add(m_rookCard03);

        m_consumablesList = new List<HUDConsumable>();
        m_consumablesList.Add(m_consumable01);
        m_consumablesList.Add(m_consumable02);
        m_consumablesList.Add(m_consumable03);
        m_consumablesList.Add(m_consumable04);

        // Setting the cooldown to 0 also sets the overlay alpha to 0, so the omnitrix starts with
        // no visible cooldown.
        OmnitrixCooldown = 0;

        // Hover events on this object keep IsMouseOver current.
        m_evtListenter.onHover += HoverHandler;

        UpdateHUD();
    }

    private void HoverHandler(GameObject p_go, bool p_isHover)
    {
        IsMouseOver = p_isHover;
    }

    /// <summary>
    /// Reveals the HUD again. CancelInvoke drops a pending Deactivate from Hide. Incrementing
    /// m_hideCardsVersion makes a pending delayed card hide from HideCards skip its work.
    /// </summary>
    public void Show()
    {
        CancelInvoke("Deactivate");
        m_hideCardsVersion++;

        m_stats.transform.gameObject.SetActive(true);
        m_omnitrix.transform.gameObject.SetActive(true);
        m_prototool.transform.gameObject.SetActive(true);
        // The consumable and card containers are turned back on only when the controller reports
        // HUD cards as visible; otherwise they stay as Deactivate left them.
        if (application.Controller.Game.AreHUDCardsVisible) {
            m_consumables.transform.gameObject.SetActive(true);
            m_benCards.transform.gameObject.SetActive(true); 
            m_rookCards.transform.gameObject.SetActive(true); 
        }

        UpdateHUD();

        // Play(true) runs each tween forward into its shown state.
        UITweener stats = m_stats.GetComponent<UITweener>();
        UITweener omnitrix = m_omnitrix.GetComponent<UITweener>();
        UITweener prototool = m_prototool.GetComponent<UITweener>();
        UITweener consumables = m_consumables.GetComponent<UITweener>();

        stats.Play(true);
        omnitrix.Play(true);
        prototool.Play(true);
        consumables.Play(true);

        // protoTool bar
        GameObject trinketContainer = this.m_rook.transform.FindChild("prototool/gear").gameObject;
        UISprite trinketIcon = this.m_rook.transform.FindChild("prototool/gear/icon").GetComponent<UISprite>();

        // With no special trinket the gear badge is hidden. Otherwise its sprite is the trinket's
        // prototool name plus "_icon", so BowMedal gives "bow_icon".
        if (m_profile.CurrentRookSpecialTrinket == RookSpecialTrinketID.None)
        {
            trinketContainer.SetActive(false);
        }
        else
        {
            trinketContainer.SetActive(true);
            trinketIcon.spriteName = this.GetProtoToolFromTrinket() + "_icon";
        }

        ShowPortraits();
    }

    /// <summary>
    /// Plays the omnitrix, prototool and consumable tweens backward and the pull button forward.
    /// The stats panel tween is left alone here.
    /// </summary>
    public void Hide()
    {
        HideCards();

        UITweener omnitrix = m_omnitrix.GetComponent<UITweener>();
        UITweener prototool = m_prototool.GetComponent<UITweener>();
        UITweener consumables = m_consumables.GetComponent<UITweener>();
        UITweener pullBtn = m_pullBtn.GetComponent<UITweener>();

        omnitrix.Play(false);
        prototool.Play(false);
        consumables.Play(false);
        pullBtn.Play(true);

        // Cancelling first means only one Deactivate is pending, timed from the latest Hide.
        CancelInvoke("Deactivate");
        Invoke("Deactivate", 1f);
    }

    /// <summary>
    /// Turns off the button and card containers once the hide tweens have had a second to run. The
    /// stats panel is not touched.
    /// </summary>
    private void Deactivate()
    {
        m_omnitrix.transform.gameObject.SetActive(false);
        m_prototool.transform.gameObject.SetActive(false);
        m_consumables.transform.gameObject.SetActive(false);
        m_benCards.transform.gameObject.SetActive(false);
        m_rookCards.transform.gameObject.SetActive(false);
    }

    /// <summary>
    /// Listeners are removed at once, so clicks during the fade-out do nothing. The cards
    /// themselves are hidden one second later, after the tween has finished, unless Show has
    /// come first.
    /// </summary>
    private void HideCards()
    {
        m_benCards.GetComponent<UITweener>().Play(false);
        m_rookCards.GetComponent<UITweener>().Play(false);

        for (int i = 0; i < 3; i++)
        {
            m_rookCardsList[i].RemoveListener(OmniverseUIEvent.HUDItemSelect, this.ItemClickHandler);
            m_benCardsList[i].RemoveListener(OmniverseUIEvent.HUDItemSelect, this.ItemClickHandler);
        }
        // The captured version lets the delayed hide check whether Show or another HideCards ran
        // in between. For example, Hide sets version 5 and Show then makes it 6; after one second
        // the callback sees 5 ≠ 6 and returns.
        int version = ++m_hideCardsVersion;
        Utils.InvokeLater(1f, () => 
        {
            if (version != m_hideCardsVersion) return;
            for (int i = 0; i < 3; i++)
            {
                m_benCardsList[i].Hide();
                m_rookCardsList[i].Hide();
            }
        });
    }

    /// <summary>
    /// Plays both card containers' tweens backward, but after one second hides only the cards of
    /// the given character. It removes no listeners, and its delayed hide does not check
    /// m_hideCardsVersion, so a later Show does not stop it.
    /// </summary>
    public void HideCards(CharacterType p_character)
    {
        m_benCards.GetComponent<UITweener>().Play(false);
        m_rookCards.GetComponent<UITweener>().Play(false);

        Utils.InvokeLater(1f, () =>
        {
            for (int i = 0; i < 3; i++)
            {
                if (p_character == CharacterType.Ben10)
                    m_benCardsList[i].Hide();

                if (p_character == CharacterType.Rook)
                    m_rookCardsList[i].Hide();
            }
        });
    }

    /// <summary>
    /// Shows the three cards of one character only. It does not replay the container tweens or
    /// re-add click listeners.
    /// </summary>
    public void ShowCards(CharacterType p_character)
    {
        UnityEngine.Debug.Log("show cards!");

        for (int i = 0; i < 3; i++)
        {
            if (p_character == CharacterType.Ben10)
                m_benCardsList[i].Show();

            if (p_character == CharacterType.Rook)
                m_rookCardsList[i].Show();
        }
    }

    private void Update()
    {
        // On the first frame, after Start has set their camera, the three anchors are disabled, so
        // they no longer run on later frames.
        if (!m_isLoaded)
        {
            m_bottomAnchor.enabled = false;
            m_rightAnchor.enabled = false;
            m_topAnchor.enabled = false;

            m_isLoaded = true;
        }

        // While the focused character is running, any remaining stats display time is cut to at
        // most 0.8 seconds.
        if (application.Game.Player.Focus && application.Game.Player.Focus.CurrentState == CharacterState.Run) {
            m_TimeToShowStats = Mathf.Min(m_TimeToShowStats, 0.8f);
        }

        // In Story, Puzzle and Treasure modes the stats panel is shown while m_TimeToShowStats is
        // above 0, counting down by frame time, and hidden once it reaches 0. In every other mode
        // it is kept shown.
        if(application.Game.GameMode == GameModes.Story || application.Game.GameMode == GameModes.Puzzle || application.Game.GameMode == GameModes.Treasure)
        {

            if (m_TimeToShowStats > 0)
            {
                m_TimeToShowStats -= Time.deltaTime;
                if (!m_ShowingStats)
                {
                    ShowStats();
                }
            } else
            {
                // m_ShowingStats becomes false only when DeactivateStats runs, half a second after
                // HideStats.
                if (m_ShowingStats)
                {
                    HideStats();
                }
            }
        }
        else
        {
            if (!m_ShowingStats)
                this.ShowStats();
        }

        CheckManaRecovered(m_lastBenMana, BenMP);
        CheckManaRecovered(m_lastRookMana, RookMP);

        // The alert follows whichever bar is lower. With a lowest mana of 0.25, the ratio is (0.25
        // − 0.1) / 0.3 = 0.5, giving volume 0.5. Mana of 0.4 or more gives 0, and 0.1 or less
        // gives 1.
        float m_lowManaAlert = Mathf.Min(BenMP, RookMP);
        float max = 0.4f;
        float min = 0.1f;

        float m_lowManaVol = 1f - Mathf.Clamp01((m_lowManaAlert - min) / (max - min));

        LowMana.volume = m_lowManaVol;

        // At zero volume the source is disabled. Otherwise it is enabled and started if it is not
        // already playing, so the loop runs continuously while mana is low.
        if (LowMana.volume == 0)
        {
            LowMana.enabled = false;
        }
        else
        {
            LowMana.enabled = true;

            if (!LowMana.isPlaying)
            {
                LowMana.Play();
            }
        }

        m_lastBenMana = BenMP;
        m_lastRookMana = RookMP;
    }
    #endregion

    #region Update
    /// <summary>
    /// Rebuilds the cards and consumables from the profile's slots: three attack slots per
    /// character and four consumable slots.
    /// </summary>
    public void UpdateHUD()
    {
        m_benCards.GetComponent<UITweener>().Play(true);
        m_rookCards.GetComponent<UITweener>().Play(true);

        for (int i = 0; i < 3; i++)
        {
            AttackSlot m_ben10Slot = m_profile.Ben10AttackSlots[i];
            AttackSlot m_rookSlot = m_profile.RookAttackSlots[i];

            if (m_ben10Slot.State == Slot.States.Filled)
            {
                // The handler is removed before being added, so repeated refreshes of a filled
                // slot do not register it twice.
                m_benCardsList[i].RemoveListener(OmniverseUIEvent.HUDItemSelect, this.ItemClickHandler);
                m_benCardsList[i].Fill(application.Game.Card.GetAttackCard(CharacterType.Ben10, m_ben10Slot.Type));
                m_benCardsList[i].AddListener(OmniverseUIEvent.HUDItemSelect, this.ItemClickHandler);
            }
            else
            {
                // An attack slot that is not Filled has its card hidden, whatever other state it
                // is in.
                m_benCardsList[i].Hide();
            }

            if (m_rookSlot.State == Slot.States.Filled)
            {
                m_rookCardsList[i].RemoveListener(OmniverseUIEvent.HUDItemSelect, this.ItemClickHandler);
                m_rookCardsList[i].Fill(application.Game.Card.GetAttackCard(CharacterType.Rook, m_rookSlot.Type));
                m_rookCardsList[i].AddListener(OmniverseUIEvent.HUDItemSelect, this.ItemClickHandler);
            }
            else
            {
                m_rookCardsList[i].Hide();
            }
        }

        for (int i = 0; i < 4; i++)
        {
            ConsumableSlot ConsumableSlot = m_profile.ConsumableSlots[i];

            // Filled consumables are filled with their card and ID; Locked slots are shown locked;
            // any other state shows the slot as empty.
            if (ConsumableSlot.State == Slot.States.Filled)
            {
                m_consumablesList[i].RemoveListener(OmniverseUIEvent.HUDItemSelect, this.ItemClickHandler);
                m_consumablesList[i].Fill(application.Game.Card.GetConsumableCard(ConsumableSlot.Type, ConsumableSlot.ID), ConsumableSlot.ID);
                m_consumablesList[i].AddListener(OmniverseUIEvent.HUDItemSelect, this.ItemClickHandler);
            }
            else if (ConsumableSlot.State == Slot.States.Locked)
            {
                m_consumablesList[i].Lock();
            }
            else
            {
                m_consumablesList[i].Empty();
            }
        }

        // An empty trinket name means no trinket is mapped, so only the base prototool card is
        // set. Otherwise both the base card and the trinket's prototool card are passed, the
        // second for the gear badge.
        if(string.IsNullOrEmpty(this.GetProtoToolFromTrinket()))
        {
            this.ChangeProtoToolIcon(application.Game.Card.GetProtoToolCard(m_profile.CurrentProtoTool));
        }
        else
        {
            application.UI.Hud.ChangeProtoToolIcon(application.Game.Card.GetProtoToolCard(m_profile.CurrentProtoTool), application.Game.Card.GetProtoToolCard(this.GetProtoToolTypeFromTrinket()));
        }
    }
    #endregion

    public void HideLevelName()
    {
        // Reverses the level name panel's alpha tween to fade it out.
        Transform container = m_topAnchor.transform.FindChild("level_name");
        UIPanel panel = container.transform.GetComponent<UIPanel>();
        TweenAlpha tween = panel.transform.GetComponent<TweenAlpha>();
        tween.Play(false);
    }

    #region OmnitrixRelated
    /// <summary>
    /// The first event argument, converted to a string, is the card id passed to OnCardClick. The
    /// call is skipped when application tests false.
    /// </summary>
    private void ItemClickHandler(BaseEvent p_evt)
    {
        string id = p_evt.args[0].ToString();

        if (application)
        {
            application.Controller.Game.OnCardClick(id);
        }
    }

    /// <summary>
    /// Sends the fixed id "omnitrix" through the same OnCardClick path as the cards.
    /// </summary>
    public void OmnitrixClick()
    {
        if (application)
        {
            application.Controller.Game.OnCardClick("omnitrix");
        }
    }

    /// <summary>
    /// Picks the mana bar sprite for the character. An alert sets its color tween to ping-pong,
    /// which loops; clearing it sets a single pass. The tween is played forward either way.
    /// </summary>
    public void ManaAlert(CharacterType p_character, bool p_alert)
    {
        UISprite mpBar;
        if (p_character == CharacterType.Ben10)
        {
            mpBar = m_benMP;
        }
        else
        {
            mpBar = m_rookMP;
        }

        TweenColor c = mpBar.GetComponent<TweenColor>();

        if (p_alert)
            c.style = UITweener.Style.PingPong;
        else
            c.style = UITweener.Style.Once;

        c.Play(true);
    }

    /// <summary>
    /// Flashes the character's fill_dark overlay. Reset comes before Play so the flash starts from
    /// its beginning even if it was already running.
    /// </summary>
    public void ManaAlertFull(CharacterType p_character)
    {
        TweenColor tween;

        if (p_character == CharacterType.Ben10)
        {
            tween = m_benMPContainer.transform.FindChild("fill_dark").GetComponent<TweenColor>();

        }
        else
        {
            tween = m_rookMPContainer.transform.FindChild("fill_dark").GetComponent<TweenColor>();
        }

        tween.Reset();
        tween.Play(true);
    }

    /// <summary>
    /// Routes a cooldown value to the widget for the given slot. HUDItem.ProtoTool has no case and
    /// is ignored.
    /// </summary>
    public void SetItemCoolDown(HUDItem p_item, float p_cooldown)
    {
        switch (p_item)
        {
            case HUDItem.Omnitrix:
                this.OmnitrixCooldown = p_cooldown;
                break;
            case HUDItem.BenCard01:
                m_benCard01.Cooldown = p_cooldown;
                break;
            case HUDItem.BenCard02:
                m_benCard02.Cooldown = p_cooldown;
                break;
            case HUDItem.BenCard03:
                m_benCard03.Cooldown = p_cooldown;
                break;
            case HUDItem.RookCard01:
                m_rookCard01.Cooldown = p_cooldown;
                break;
            case HUDItem.RookCard02:
                m_rookCard02.Cooldown = p_cooldown;
                break;
            case HUDItem.RookCard03:
                m_rookCard03.Cooldown = p_cooldown;
                break;

            case HUDItem.Consumable01:
                m_consumable01.Cooldown = p_cooldown;
                break;
            case HUDItem.Consumable02:
                m_consumable02.Cooldown = p_cooldown;
                break;
            case HUDItem.Consumable03:
                m_consumable03.Cooldown = p_cooldown;
                break;
            case HUDItem.Consumable04:
                m_consumable04.Cooldown = p_cooldown;
                break;
        }
    }

    /// <summary>
    /// When p_charge is true, it spawns a new copy of the activation effect at the local origin of
    /// the omnitrix particle emitter. Each true call adds another instance. A false value does
    /// nothing.
    /// </summary>
    public void ChargeOmnitrix(bool p_charge)
    {
        if (!p_charge)
        {
            return;
        }
        GameEffect fx = Instantiate(this.m_activationParticle) as GameEffect;
        fx.transform.parent = this.m_particleEmitter.transform;
        fx.transform.localPosition = Vector3.zero;
    }

    public void ChangeOmnitrixIcon(GameCard p_card)
    {
        this.ChargeOmnitrix(false);
    }

    #endregion

    #region ProtoToolCard
    /// <summary>
    /// Sends the fixed id "prototool" to OnCardClick, as OmnitrixClick does for the omnitrix.
    /// </summary>
    public void PrototoolClick()
    {
        if (application)
        {
            application.Controller.Game.OnCardClick("prototool");
        }
    }

    /// <summary>
    /// Does nothing when p_card is null. The gear badge sprite is replaced only while a special
    /// trinket is equipped, using p_secondaryCard.
    /// </summary>
    public void ChangeProtoToolIcon(GameCard p_card = null, GameCard p_secondaryCard = null)
    {
        if (p_card == null)
        {
            return;
        }

        UISprite icon = this.m_prototool.transform.FindChild("icon").GetComponent<UISprite>();
        UISprite secondaryIcon = this.m_rook.transform.FindChild("prototool/gear/icon").GetComponent<UISprite>();

        if (m_profile.CurrentRookSpecialTrinket != RookSpecialTrinketID.None)
            secondaryIcon.spriteName = p_secondaryCard.Sprite + "_icon";

        // The main icon's sprite is the card's Sprite plus "_icon", resized to its pixel size.
        icon.spriteName = p_card.Sprite + "_icon";
        icon.MakePixelPerfect();
    }

    /// <summary>
    /// Maps the equipped trinket to the sprite name prefix used for the gear icon. Any trinket not
    /// listed, including None, gives an empty string, which UpdateHUD treats as having no trinket.
    /// </summary>
    private string GetProtoToolFromTrinket()
    {
        switch (application.Controller.Profile.Data.CurrentRookSpecialTrinket)
        {
            case RookSpecialTrinketID.BowMedal:
                return "bow";

            case RookSpecialTrinketID.DualPistolMedal:
                return "dual_pistol";

            case RookSpecialTrinketID.DualSwordMedal:
                return "dual_sword";

            case RookSpecialTrinketID.NetCasterMedal:
                return "netcaster";

            case RookSpecialTrinketID.PistolMedal:
                return "pistol";

            case RookSpecialTrinketID.PowerGloveMedal:
                return "power_glove";

            case RookSpecialTrinketID.PowerSwordMedal:
                return "sword";

            case RookSpecialTrinketID.ProtoShieldMedal:
                return "shield";

            case RookSpecialTrinketID.ShotgunMedal:
                return "shotgun";

            case RookSpecialTrinketID.WhipMedal:
                return "whip";

            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Mirrors GetProtoToolFromTrinket case by case, returning the ProtoToolType whose card is used
    /// for the gear icon. A trinket added to one mapping needs the matching entry in the other.
    /// </summary>
    private ProtoToolType GetProtoToolTypeFromTrinket()
    {
        switch (application.Controller.Profile.Data.CurrentRookSpecialTrinket)
        {
            case RookSpecialTrinketID.BowMedal:
                return ProtoToolType.Bow;

            case RookSpecialTrinketID.DualPistolMedal:
                return ProtoToolType.DualPistol;

            case RookSpecialTrinketID.DualSwordMedal:
                return ProtoToolType.DualSword;

            case RookSpecialTrinketID.NetCasterMedal:
                return ProtoToolType.NetCaster;

            case RookSpecialTrinketID.PistolMedal:
                return ProtoToolType.Pistol;

            case RookSpecialTrinketID.PowerGloveMedal:
                return ProtoToolType.PowerGlove;

            case RookSpecialTrinketID.PowerSwordMedal:
                return ProtoToolType.Sword;

            case RookSpecialTrinketID.ProtoShieldMedal:
                return ProtoToolType.ProtoShield;

            case RookSpecialTrinketID.ShotgunMedal:
                return ProtoToolType.Shotgun;

            case RookSpecialTrinketID.WhipMedal:
                return ProtoToolType.Whip;
        }
        return ProtoToolType.None;
    }

    /// <summary>
    /// Turning the out_of_mana object off and on again restarts an effect that plays on activation,
    /// even if the effect is already visible.
    /// </summary>
    public void OutOfMana(CharacterType p_character)
    {
        ParticleSystem ps;

        if (p_character == CharacterType.Ben10)
        {
            ps = m_benMPContainer.transform.FindChild("out_of_mana").GetComponent<ParticleSystem>();
        }
        else
        {
            ps = m_rookMPContainer.transform.FindChild("out_of_mana").GetComponent<ParticleSystem>();
        }

        ps.transform.gameObject.SetActive(false);
        ps.transform.gameObject.SetActive(true);
    }
    #endregion

    #region PlayerRelated
    /// <summary>
    /// Touches are blocked, and focus switches only when Rook has it, so tapping an already focused
    /// Ben changes nothing else. RookPortraitClick is the mirror case.
    /// </summary>
    public void BenPortraitClick()
    {
        TouchReceiver.BlockTouches();
        if(application.Game.Player.FocusPlayerType == CharacterType.Rook)
            this.application.Game.Player.SwitchFocus();
    }

    public void RookPortraitClick()
    {
        TouchReceiver.BlockTouches();
        if(application.Game.Player.FocusPlayerType != CharacterType.Rook)
            this.application.Game.Player.SwitchFocus();
    }

    /// <summary>
    /// The focused character's selection frame gets its own color and glow; the other frame is set
    /// almost black and its glow is turned off.
    /// </summary>
    public void UpdatePortraits()
    {
        UISprite ben    = this.m_ben.transform.FindChild("portrait/selected").GetComponent<UISprite>();
        UISprite rook   = this.m_rook.transform.FindChild("portrait/selected").GetComponent<UISprite>();

        GameObject benGlow  = this.m_ben.transform.FindChild("portrait/glow").gameObject;
        GameObject rookGlow = this.m_rook.transform.FindChild("portrait/glow").gameObject;

        if(this.application.Game.Player.FocusPlayerType == CharacterType.Rook)
        {
            ben.color    = new Color(0.02f, 0.02f, 0.02f, 1);
            rook.color   = new Color(0, 0.7f, 1, 1);

            benGlow.SetActive(false);
            rookGlow.SetActive(true);
        }
        else
        {
            ben.color    = new Color(0,0.83f,0.45f,1);
            rook.color   = new Color(0.02f, 0.02f, 0.02f, 1);

            benGlow.SetActive(true);
            rookGlow.SetActive(false);
        }
    }
    #endregion

    #region PortraitsStats
    /// <summary>
    /// Activates the stats panel and slides it in. The pull button tween is skipped on the first
    /// call only and played on every later call.
    /// </summary>
    public void ShowStats()
    {
        m_stats.transform.gameObject.SetActive(true);
        TweenPosition tween = m_stats.GetComponent<TweenPosition>();
        UITweener btn = this.m_pullBtn.GetComponent<UITweener>();

        tween.Play(true);

        if (!m_firstTime)
        {
            m_firstTime = true;
        }
        else
        {
            btn.Play(true);
        }
        m_ShowingStats = true;
    }

    /// <summary>
    /// Slides the stats panel and pull button back, then turns the panel off after half a second
    /// through DeactivateStats.
    /// </summary>
    public void HideStats()
    {
        TweenPosition tween = m_stats.GetComponent<TweenPosition>();
        UITweener btn = this.m_pullBtn.GetComponent<UITweener>();

        tween.Play(false);
        btn.Play(false);

        Invoke("DeactivateStats", 0.5f);
    }

    public void ShowPullButton()
    {
    }

    /// <summary>
    /// Sets how long the stats panel stays up in Story, Puzzle and Treasure modes. The default is 2
    /// seconds; PullStats uses 10.
    /// </summary>
    public void ToggleStats(float p_TimeToShow = 2f)
    {
        m_TimeToShowStats = p_TimeToShow;
    }

    public void PullStats()
    {
        ToggleStats(10f);
    }

    private float m_TimeToShowStats;
    private bool m_ShowingStats;

    /// <summary>
    /// Besides turning the panel off, it turns off both out_of_mana effects and clears
    /// m_ShowingStats, so Update may show the panel again.
    /// </summary>
    private void DeactivateStats()
    {
        m_stats.transform.gameObject.SetActive(false);
        m_benMPContainer.transform.FindChild("out_of_mana").gameObject.SetActive(false);
        m_rookMPContainer.transform.FindChild("out_of_mana").gameObject.SetActive(false);
        m_ShowingStats = false;
    }
    #endregion

    private int m_FrameCounter;

    #region PortraitVisibility
    /// <summary>
    /// Fades both portraits in; HidePortraits plays the same alpha tweens backward.
    /// </summary>
    public void ShowPortraits()
    {
        TweenAlpha ben = m_ben.GetComponent<TweenAlpha>();
        TweenAlpha rook = m_rook.GetComponent<TweenAlpha>();
        ben.Play(true);
        rook.Play(true);
    }

    public void HidePortraits()
    {
        TweenAlpha ben = m_ben.GetComponent<TweenAlpha>();
        TweenAlpha rook = m_rook.GetComponent<TweenAlpha>();
        ben.Play(false);
        rook.Play(false);
    }
    #endregion

    /// <summary>
    /// Set on the first Update, so the anchors are disabled exactly once.
    /// </summary>
    private bool m_isLoaded;

    private bool m_firstTime = false;

    /// <summary>
    /// Raised by Show and HideCards. A pending delayed card hide proceeds only if the value is
    /// still the one it captured.
    /// </summary>
    private int m_hideCardsVersion;
}
