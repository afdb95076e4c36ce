/*
 * Holds one player's saved progress as a Unity ScriptableObject: currency, tutorial and audio
 * flags, play counters, owned aliens, proto tools, attack cards, consumables, trinkets, missions,
 * level records and boss kills. Reset rebuilds a fresh starting profile, and UpdateProfile
 * overwrites this profile with another profile's state. The typed public accessors keep key/value
 * lists of ProfileContent entries through four private generic helpers (AddTo, SetTo, Get and
 * RemoveFrom). Loadouts live in slot arrays whose Locked, Empty and Filled states are read by
 * AlienSetup, IsInSlots, AddAlien, RemoveAlien and ToString. All of these assume the lists and
 * arrays are non-null, which Reset guarantees.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class OmniverseProfile : ScriptableObject
{
    #region Fields

    /// <summary>
    /// Reset sets Credits to 0 and Gems from GemsPurchased, and UpdateProfile assigns the source
    /// profile's Money directly.
    /// </summary>
    public OmniverseProfileController.Money Money;
    /// <summary>
    /// Reset starts Gems from this count when it is positive, so purchases survive a reset.
    /// </summary>
    public int GemsPurchased;
    public double BirthTime;
    /// <summary>
    /// Time.time of the last Reset, in seconds since the game started; it is also used to build the
    /// asset name.
    /// </summary>
    public double ResetTime;
    /// <summary>
    /// Time.time of the last UpdateProfile call; it also renames the asset the same way Reset does.
    /// </summary>
    public double CopyTime;
    public double Xp;
    public double PlayTime;
    public bool PlayedTutorial;
    public bool PlayedShopTutorial;
    public bool PlayedRPTutorial;
    public bool Sound;
    public bool Music;
    public bool OmniLink;
    public bool VoiceOvers;
    public int CreditsCollected;
    public int HealthConsumablesUsed;
    public double DistanceWalked;
    [SerializeField]
    public List<CorruptedDataContent> CorruptedData;
    /// <summary>
    /// Copied as a new list by UpdateProfile, but the GameCard objects inside are shared with the
    /// source profile.
    /// </summary>
    public List<GameCard> ResearchQueue;
    public double ResearchTimer;
    public List<CharacterType> AlienForms;
    /// <summary>
    /// Reset creates five slots. Only the first starts Empty and the rest are Locked, so AddAlien
    /// can fill just one alien until another slot is set to Empty elsewhere.
    /// </summary>
    public AlienSlot[] AlienSlots;
    public List<ProtoToolType> ProtoTools;
    /// <summary>
    /// IsInSlots treats a proto tool card as equipped only when its type equals this single value.
    /// </summary>
    public ProtoToolType CurrentProtoTool;
    [SerializeField]
    public List<AttackCardsContent> Ben10AttackCards;
    [SerializeField]
    public List<AttackCardsContent> RookAttackCards;
    /// <summary>
    /// Reset creates three slots, and the first is pre-filled with SpecialA1 to match the ten
    /// starter SpecialA1 cards.
    /// </summary>
    public AttackSlot[] Ben10AttackSlots;
    public AttackSlot[] RookAttackSlots;
    [SerializeField]
    public List<ConsumablesContent> Consumables;
    /// <summary>
    /// Reset creates four slots with only the first Empty; IsInSlots matches a card against them by
    /// both Type and ID.
    /// </summary>
    public ConsumableSlot[] ConsumableSlots;
    public List<BenSpecialTrinketID> BenSpecialTrinkets;
    public List<RookSpecialTrinketID> RookSpecialTrinkets;
    public List<GenericTrinketID> GenericTrinkets;
    public BenSpecialTrinketID CurrentBenSpecialTrinket;
    public RookSpecialTrinketID CurrentRookSpecialTrinket;
    public GenericTrinketID CurrentGenericTrinket;
    /// <summary>
    /// Stored as a single string, copied as-is by UpdateProfile and printed raw by ToString.
    /// </summary>
    public string Achievements;
    public int CurrentMissionBlock;
    public List<MissionID> CompletedMissions;
    [SerializeField]
    public List<LevelContent> LevelScore;
    [SerializeField]
    public List<LevelContent> TimesCompletedLevel;
    [SerializeField]
    public List<CharacterType> UnblockedCorruptedAliens;
    [SerializeField]
    public List<ProtoToolType> UnblockedCorruptedProtoTools;
    public bool KilledSlamWorm;
    public bool KilledAntQueen;
    public bool KilledCrabdozer;
    public bool KilledOctagon;
    public bool KilledRhomboid;
    public bool KilledOctagonAndRhomboid;
    public bool KilledMalware;
    public bool KilledAlternativeMalware;
    public bool KilledArachnoid;
    public bool KilledPsyphon;
    public bool KilledMucillator;
    public bool KilledKhyber;
    public bool KilledPsychobos;
    public bool ShownParentsNotice;
    public bool BigHeadMode;
    public int TotalEnemiesKilled;

    #endregion

    #region Properties

    /// <summary>
    /// Builds a new list on every read, holding the Alien of each Filled slot in slot order and
    /// skipping Empty and Locked slots. Edits to the returned list do not change AlienSlots.
    /// </summary>
    public List<CharacterType> AlienSetup
    {
        get
        {
            List<CharacterType> aliens = new List<CharacterType>();
            foreach (AlienSlot slot in AlienSlots)
            {
                if (slot.State == Slot.States.Filled)
                {
                    aliens.Add(slot.Alien);
                }
            }
            return aliens;
        }
    }

    /// <summary>
    /// True only when all thirteen boss flags are set. A new flag added to the fields must also be
    /// added here, to Reset and to UpdateProfile.
    /// </summary>
    public bool KilledAllBosses
    {
        get
        {
            return KilledAntQueen && KilledSlamWorm && KilledCrabdozer && 
                KilledOctagon && KilledRhomboid && KilledOctagonAndRhomboid &&
                KilledMalware && KilledAlternativeMalware &&
                KilledArachnoid && KilledPsyphon && KilledMucillator &&
                KilledKhyber && KilledPsychobos;
        }
    }

    /// <summary>
    /// True only when AlienForms contains each of the sixteen listed types. Duplicates in the list
    /// neither help nor hurt, and other types are ignored.
    /// </summary>
    public bool GotAllAliens
    {
        get
        {
            return AlienForms.Contains(CharacterType.XLR8) &&
                AlienForms.Contains(CharacterType.FourArms) &&
                AlienForms.Contains(CharacterType.Articguana) &&
                AlienForms.Contains(CharacterType.Diamondhead) &&
                AlienForms.Contains(CharacterType.Gravattack) &&
                AlienForms.Contains(CharacterType.Feedback) &&
                AlienForms.Contains(CharacterType.Cannonbolt) &&
                AlienForms.Contains(CharacterType.EyeGuy) &&
                AlienForms.Contains(CharacterType.Wildvine) &&
                AlienForms.Contains(CharacterType.Spidermonkey) &&
                AlienForms.Contains(CharacterType.Shocksquatch) &&
                AlienForms.Contains(CharacterType.Bloxx) &&
                AlienForms.Contains(CharacterType.Armodrillo) &&
                AlienForms.Contains(CharacterType.Heatblast) &&
                AlienForms.Contains(CharacterType.KickinHawk) &&
                AlienForms.Contains(CharacterType.Rath);
        }
    }

    /// <summary>
    /// True only when all ten listed tools are owned. Whip is granted by Reset, so a fresh profile
    /// already meets one of the ten conditions.
    /// </summary>
    public bool GotAllProtoTools
	{
		get 
		{
			return ProtoTools.Contains(ProtoToolType.Pistol) &&
				ProtoTools.Contains(ProtoToolType.NetCaster) &&
				ProtoTools.Contains(ProtoToolType.Sword) &&
				ProtoTools.Contains(ProtoToolType.PowerGlove) &&
				ProtoTools.Contains(ProtoToolType.Bow) &&
				ProtoTools.Contains(ProtoToolType.DualPistol) &&
				ProtoTools.Contains(ProtoToolType.DualSword) &&
				ProtoTools.Contains(ProtoToolType.ProtoShield) &&
				ProtoTools.Contains(ProtoToolType.Shotgun) &&
                ProtoTools.Contains(ProtoToolType.Whip);
		}
	}

    #endregion

    #region Methods

    /// <summary>
    /// The body is empty, so calls have no output. Their string arguments are still built, and "+
    /// this" runs the full ToString each time.
    /// </summary>
    private void DebugLog(object s)
    {
    }

    /// <summary>
    /// Rebuilds every field to starting values in place. Lists and arrays are replaced with new
    /// instances, so references held from before the reset no longer reflect this profile.
    /// </summary>
    public void Reset()
    {
        DebugLog("[BEFORE RESET] " + this);
        DebugLog("Creating new Profile.");
        this.ResetTime = Time.time;
        this.name = "profile@" + this.ResetTime;
        
        Money.Credits = 0;
        // Worked cases: GemsPurchased 25 gives Gems 25 (not 36); GemsPurchased 0 gives 11;
        // GemsPurchased -3 is clamped to 0 and gives 11.
        Money.Gems = 11;
        if (GemsPurchased <= 0)
        {
            GemsPurchased = 0;
        }
        if (GemsPurchased > 0)
        {
            Money.Gems = GemsPurchased;
        }
        Xp = 0;
        PlayTime = 0;

        PlayedTutorial = false;
        PlayedShopTutorial = false;
        PlayedRPTutorial = false;
        Music = true;
        Sound = true;
        OmniLink = false;
        VoiceOvers = true;

        CreditsCollected = 0;
        HealthConsumablesUsed = 0;
        DistanceWalked = 0;
        CorruptedData = new List<CorruptedDataContent>();
        ResearchQueue = new List<GameCard>();
        ResearchTimer = 0;
        AlienForms = new List<CharacterType>();
        AlienSlots = new AlienSlot[5];
        // Every slot is created Locked first, and then slot 0 alone is opened so one alien can be
        // equipped.
        for (int i = 0; i < AlienSlots.Length; i++)
        {
            AlienSlots[i] = new AlienSlot();
            AlienSlots[i].State = Slot.States.Locked;
        }
        AlienSlots[0].State = Slot.States.Empty;

        ProtoTools = new List<ProtoToolType>();
        // Whip is both owned and current, so CurrentProtoTool always names an owned tool after a
        // reset.
        ProtoTools.Add(ProtoToolType.Whip);
        CurrentProtoTool = ProtoToolType.Whip;

        // Both card lists must exist before the AddTo calls below, because those helpers iterate
        // and append to them.
        Ben10AttackCards = new List<AttackCardsContent>();
        RookAttackCards = new List<AttackCardsContent>();
        // Ten SpecialA1 cards are added per character. Each list is empty at this point, so a new
        // entry is created with Value 10.
        AddToBen10AttackCards(AttackType.SpecialA1, 10);
        AddToRookAttackCards(AttackType.SpecialA1, 10);
        Ben10AttackSlots = new AttackSlot[3];
        for (int i = 0; i < Ben10AttackSlots.Length; i++)
        {
            Ben10AttackSlots[i] = new AttackSlot();
            Ben10AttackSlots[i].Owner = CharacterType.Ben10;
            Ben10AttackSlots[i].State = Slot.States.Locked;
        }
        // Slot 0 is pre-filled with the card type granted just above, so IsInSlots reports
        // SpecialA1 as equipped for both characters.
        Ben10AttackSlots[0].State = Slot.States.Filled;
        Ben10AttackSlots[0].Type = AttackType.SpecialA1;
        RookAttackSlots = new AttackSlot[3];
        for (int i = 0; i < RookAttackSlots.Length; i++)
        {
            RookAttackSlots[i] = new AttackSlot();
            RookAttackSlots[i].Owner = CharacterType.Rook;
            RookAttackSlots[i].State = Slot.States.Locked;
        }
        RookAttackSlots[0].State = Slot.States.Filled;
        RookAttackSlots[0].Type = AttackType.SpecialA1;

        // The list is created before AddToConsumableAmount so the helper has something to search
        // and append to. The result is one Hp50 entry with 9.
        Consumables = new List<ConsumablesContent>();
        AddToConsumableAmount(ConsumableID.Hp50, 9);
        ConsumableSlots = new ConsumableSlot[4];
        for (int i = 0; i < ConsumableSlots.Length; i++)
        {
            ConsumableSlots[i] = new ConsumableSlot();
            ConsumableSlots[i].State = Slot.States.Locked;
        }
        ConsumableSlots[0].State = Slot.States.Empty;

        BenSpecialTrinkets = new List<BenSpecialTrinketID>();
        RookSpecialTrinkets = new List<RookSpecialTrinketID>();
        GenericTrinkets = new List<GenericTrinketID>();
        CurrentBenSpecialTrinket = BenSpecialTrinketID.None;
        CurrentRookSpecialTrinket = RookSpecialTrinketID.None;
        CurrentGenericTrinket = GenericTrinketID.None;

        Achievements = string.Empty;
        CurrentMissionBlock = 0;
        // Achievement clearing is skipped when no application instance exists, so Reset still
        // completes without one.
        if (OmniverseEntity.m_application != null)
            OmniverseEntity.m_application.Controller.Achievement.Clear();
        CompletedMissions = new List<MissionID>();
        LevelScore = new List<LevelContent>();
        TimesCompletedLevel = new List<LevelContent>();
        UnblockedCorruptedAliens = new List<CharacterType>();
        UnblockedCorruptedProtoTools = new List<ProtoToolType>();
        UnblockedCorruptedProtoTools.Add(ProtoToolType.Whip);

        KilledAntQueen = false;
        KilledCrabdozer = false;
        KilledOctagon = false;
        KilledRhomboid = false;
        KilledOctagonAndRhomboid = false;
        KilledSlamWorm = false;
        KilledMalware = false;
        this.KilledAlternativeMalware = false;
        KilledArachnoid = false;
        KilledPsyphon = false;
        KilledMucillator = false;
        KilledKhyber = false;
        KilledPsychobos = false;
        ShownParentsNotice = false;
        this.BigHeadMode = false;
        TotalEnemiesKilled = 0;

        // Unlike DebugLog, this is Unity's real log, so every reset prints the full ToString
        // report.
        Debug.Log("[AFTER RESET] " + this);
    }

    /// <summary>
    /// Overwrites this profile with p's state. It does not touch BirthTime, ResetTime or
    /// ShownParentsNotice. Lists become new List instances, but their elements (ProfileContent
    /// entries, GameCards) are the same objects as in p.
    /// </summary>
    public void UpdateProfile(OmniverseProfile p)
    {
        DebugLog("[UPDATE FROM] " + this);
        DebugLog("[UPDATE TO] " + p);
        CopyTime = Time.time;
        this.name = "profile@" + CopyTime;
        
        Money = p.Money;
        GemsPurchased = p.GemsPurchased;
        Xp = p.Xp;
        PlayTime = p.PlayTime;
        PlayedTutorial = p.PlayedTutorial;
        PlayedShopTutorial = p.PlayedShopTutorial;
        PlayedRPTutorial = p.PlayedRPTutorial;
        Sound = p.Sound;
        Music = p.Music;
        OmniLink = p.OmniLink;
        VoiceOvers = p.VoiceOvers;

        CreditsCollected = p.CreditsCollected;
        HealthConsumablesUsed = p.HealthConsumablesUsed;
        DistanceWalked = p.DistanceWalked;
        // The List copy constructor throws ArgumentNullException if p's list is null, so p must be
        // fully initialised, for example by Reset or by loading.
        CorruptedData = new List<CorruptedDataContent>(p.CorruptedData);
        ResearchQueue = new List<GameCard>(p.ResearchQueue);
        ResearchTimer = p.ResearchTimer;
        AlienForms = new List<CharacterType>(p.AlienForms);
        // Array.Copy copies only this.AlienSlots.Length elements, so both arrays must exist and
        // p's must be at least as long. AlienSlot is a class, so the copied elements are the same
        // slot objects as in p.
        Array.Copy(p.AlienSlots, AlienSlots, AlienSlots.Length);
        ProtoTools = new List<ProtoToolType>(p.ProtoTools);
        CurrentProtoTool = p.CurrentProtoTool;
        Ben10AttackCards = new List<AttackCardsContent>(p.Ben10AttackCards);
        RookAttackCards = new List<AttackCardsContent>(p.RookAttackCards);
        // As with AlienSlots, the copy length comes from this profile's array, so both profiles
        // must have arrays of matching size.
        Array.Copy(p.Ben10AttackSlots, Ben10AttackSlots, Ben10AttackSlots.Length);
        Array.Copy(p.RookAttackSlots, RookAttackSlots, RookAttackSlots.Length);
        Consumables = new List<ConsumablesContent>(p.Consumables);
        Array.Copy(p.ConsumableSlots, ConsumableSlots, ConsumableSlots.Length);
        BenSpecialTrinkets = new List<BenSpecialTrinketID>(p.BenSpecialTrinkets);
        RookSpecialTrinkets = new List<RookSpecialTrinketID>(p.RookSpecialTrinkets);
        GenericTrinkets = new List<GenericTrinketID>(p.GenericTrinkets);
        CurrentBenSpecialTrinket = p.CurrentBenSpecialTrinket;
        CurrentRookSpecialTrinket = p.CurrentRookSpecialTrinket;
        CurrentGenericTrinket = p.CurrentGenericTrinket;
        Achievements = p.Achievements;
        CurrentMissionBlock = p.CurrentMissionBlock;
        CompletedMissions = new List<MissionID>(p.CompletedMissions);
        LevelScore = new List<LevelContent>(p.LevelScore);
        TimesCompletedLevel = new List<LevelContent>(p.TimesCompletedLevel);
        UnblockedCorruptedAliens = new List<CharacterType>(p.UnblockedCorruptedAliens);
        UnblockedCorruptedProtoTools = new List<ProtoToolType>(p.UnblockedCorruptedProtoTools);

        KilledAntQueen = p.KilledAntQueen;
        KilledCrabdozer = p.KilledCrabdozer;
        KilledOctagon = p.KilledOctagon;
        KilledRhomboid = p.KilledRhomboid;
        KilledOctagonAndRhomboid = p.KilledOctagonAndRhomboid;
        KilledSlamWorm = p.KilledSlamWorm;
        KilledMalware = p.KilledMalware;
        KilledAlternativeMalware = p.KilledAlternativeMalware;
        KilledArachnoid = p.KilledArachnoid;
        KilledPsyphon = p.KilledPsyphon;
        KilledMucillator = p.KilledMucillator;
        KilledKhyber = p.KilledKhyber;
        KilledPsychobos = p.KilledPsychobos;
        TotalEnemiesKilled = p.TotalEnemiesKilled;
        BigHeadMode = p.BigHeadMode;

        DebugLog("[UPDATE FINISHED] " + this);
    }

    // General methods
    private bool AddTo<T>(List<T> p_contentList, int p_key, int p_value = 1) where T : ProfileContent
    {
        foreach (ProfileContent pc in p_contentList)
        {
            if (pc.GetKey() == p_key)
            {
                pc.Value += p_value;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Same lookup as AddTo, but it replaces the value instead of adding. For example, a stored 500
    /// with p_value 300 becomes 300.
    /// </summary>
    private bool SetTo<T>(List<T> p_contentList, int p_key, int p_value = 1) where T : ProfileContent
    {
        foreach (ProfileContent pc in p_contentList)
        {
            if (pc.GetKey() == p_key)
            {
                pc.Value = p_value;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the first matching entry's value, or 0 when the key is absent. A null list is
    /// logged, and the foreach that follows then throws NullReferenceException.
    /// </summary>
    private int Get<T>(List<T> p_contentList, int p_key) where T : ProfileContent
    {
        if (p_contentList == null)
            Debug.LogError("ContentList not found");

        foreach (ProfileContent pc in p_contentList)
        {
            if (pc.GetKey() == p_key)
                return pc.Value;
        }
        return 0;
    }

    /// <summary>
    /// Subtracts p_value from the first matching entry and removes the entry once it reaches zero
    /// or below. For example, 1 minus 1 removes it, while 3 minus 1 leaves 2. A key that is not
    /// present is a silent no-op.
    /// </summary>
    private void RemoveFrom<T>(List<T> p_contentList, int p_key, int p_value = 1) where T : ProfileContent
    {
        if (p_contentList == null)
            Debug.LogError("ContentList not found");

        foreach (ProfileContent pc in p_contentList)
        {
            if (pc.GetKey() == p_key)
            {
                pc.Value -= p_value;
                if (pc.Value <= 0)
                {
                    // Removing during the foreach is tolerated only because the method returns
                    // right after. The enumerator is never advanced again, so no
                    // modified-collection exception occurs.
                    p_contentList.Remove((T)pc);
                }
                return;
            }
        }
    }
    
    // Corrupted Data
    public int GetCorruptedData(CorruptedDataType p_key)
    {
        return Get(CorruptedData, (int)p_key);
    }

    /// <summary>
    /// The 999 cap applies only when a new entry is created. For example, a new key with 1500
    /// stores 999, but an existing 998 plus 5 goes through AddTo and becomes 1003.
    /// </summary>
    public void AddToCorruptedData(CorruptedDataType p_key, int p_value = 1)
    {
        if (!AddTo(CorruptedData, (int)p_key, p_value))
        {
            CorruptedDataContent content = new CorruptedDataContent();
            content.SetKey((int)p_key);
            content.Value = p_value;
            if (content.Value > 999)
            {
                content.Value = 999;
            }
            CorruptedData.Add(content);
        }
    }

    public void RemoveFromCorruptedData(CorruptedDataType p_key)
    {
        // Always removes exactly one unit, because the default p_value of 1 is used.
        RemoveFrom(CorruptedData, (int)p_key);
    }

    // Attack Cards
    public int GetBen10AttackCardAmount(AttackType p_key)
    {
        return Get(Ben10AttackCards, (int)p_key);
    }

    /// <summary>
    /// Merges into an existing AttackType entry or creates one capped at 999. Only this Ben10
    /// variant logs when a new key is created.
    /// </summary>
    public void AddToBen10AttackCards(AttackType p_key, int p_value = 1)
    {
        if (!AddTo(Ben10AttackCards, (int)p_key, p_value))
        {
            Debug.Log(p_key + " key not found.");
            AttackCardsContent content = new AttackCardsContent();
            content.SetKey((int)p_key);
            content.Value = p_value;
            if (content.Value > 999)
            {
                content.Value = 999;
            }
            Ben10AttackCards.Add(content);
        }
    }

    public int GetRookAttackCardAmount(AttackType p_key)
    {
        return Get(RookAttackCards, (int)p_key);
    }

    /// <summary>
    /// Mirrors AddToBen10AttackCards for Rook's list, without the log line.
    /// </summary>
    public void AddToRookAttackCards(AttackType p_key, int p_value = 1)
    {
        if (!AddTo(RookAttackCards, (int)p_key, p_value))
        {
            AttackCardsContent content = new AttackCardsContent();
            content.SetKey((int)p_key);
            content.Value = p_value;
            if (content.Value > 999)
            {
                content.Value = 999;
            }
            RookAttackCards.Add(content);
        }
    }

    // Consumables
    public int GetConsumableAmount(ConsumableID p_key)
    {
        return Get(Consumables, (int)p_key);
    }

    /// <summary>
    /// Same merge-or-create pattern with the 999 cap on creation. Reset relies on it to seed the
    /// nine starter Hp50 consumables.
    /// </summary>
    public void AddToConsumableAmount(ConsumableID p_key, int p_value = 1)
    {
        if (!AddTo(Consumables, (int)p_key, p_value))
        {
            ConsumablesContent content = new ConsumablesContent();
            content.SetKey((int)p_key);
            content.Value = p_value;
            if (content.Value > 999)
            {
                content.Value = 999;
            }
            Consumables.Add(content);
        }
    }

    // Levels
    public int GetLevelScore(LevelID p_key)
    {
        return Get(LevelScore, (int)p_key);
    }

    /// <summary>
    /// SetTo overwrites rather than accumulates, so the stored value is the last p_value passed,
    /// not a running total or a maximum.
    /// </summary>
    public void AddToLevelScore(LevelID p_key, int p_value = 1)
    {
        if (!SetTo(LevelScore, (int)p_key, p_value))
        {
            LevelContent content = new LevelContent();
            content.SetKey((int)p_key);
            content.Value = p_value;
            LevelScore.Add(content);
        }
    }

    public int GetTimesCompletedLevel(LevelID p_key)
    {
        return Get(TimesCompletedLevel, (int)p_key);
    }

    /// <summary>
    /// AddTo accumulates. For example, calls with 1, 1 and 1 leave 3. A missing level is created
    /// with p_value and no cap.
    /// </summary>
    public void AddToTimesCompletedLevel(LevelID p_key, int p_value = 1)
    {
        if (!AddTo(TimesCompletedLevel, (int)p_key, p_value))
        {
            LevelContent content = new LevelContent();
            content.SetKey((int)p_key);
            content.Value = p_value;
            TimesCompletedLevel.Add(content);
        }
    }

    #endregion

    /// <summary>
    /// Defaults to Ben10's loadout, which matters only for attack cards.
    /// </summary>
    public bool IsInSlots(GameCard p_card)
    {
        return IsInSlots(p_card, CharacterType.Ben10);
    }

    /// <summary>
    /// Dispatches on the card's Category and casts to the matching subclass. A card whose Category
    /// does not match its runtime type throws InvalidCastException.
    /// </summary>
    public bool IsInSlots(GameCard p_card, CharacterType p_char)
    {
        switch (p_card.Category)
        {
            case GameCardType.Attack:
                AttackCard card = (AttackCard)p_card;
                // Any p_char other than Ben10 selects Rook's slots.
                AttackSlot[] slots = (p_char == CharacterType.Ben10) ? Ben10AttackSlots : RookAttackSlots;
                foreach (AttackSlot slot in slots)
                {
                    // A slot counts only when Filled, so a Locked or Empty slot still holding an
                    // old Type is ignored.
                    if (slot.Type == card.Type && slot.State == Slot.States.Filled)
                    {
                        return true;
                    }
                }
                return false;
            case GameCardType.AlienForm:
                AlienCard aCard = (AlienCard)p_card;
                // AlienSetup rebuilds its list on each call, so this check reflects the current
                // slots.
                return AlienSetup.Contains(aCard.Type);
            case GameCardType.ProtoTool:
                ProtoToolCard pCard = (ProtoToolCard)p_card;
                return pCard.Type == CurrentProtoTool;
            case GameCardType.Consumable:
                ConsumableCard cCard = (ConsumableCard)p_card;
                foreach (ConsumableSlot slot in ConsumableSlots)
                {
                    // Both Type and ID must match a Filled slot. Two consumables sharing a Type
                    // but differing in ID are treated as different cards.
                    if (slot.Type == cCard.Type && slot.ID == cCard.ID && slot.State == Slot.States.Filled)
                    {
                        return true;
                    }
                }
                return false;
            case GameCardType.Trinket:
                // Trinkets report false here even when they are set as current.
                return false;
            default:
                return false;
        }
    }

    /// <summary>
    /// Fills the first Empty slot in array order and stops. Locked slots are skipped. When no slot
    /// is Empty, nothing changes, and the alien is not checked against slots that already hold it.
    /// </summary>
    public void AddAlien(CharacterType p_alien)
    {
        foreach (AlienSlot slot in AlienSlots)
        {
            if (slot.State == Slot.States.Empty)
            {
                slot.Alien = p_alien;
                slot.State = Slot.States.Filled;
                break;
            }
        }
    }

    /// <summary>
    /// Clears the first slot whose Alien matches, whatever its State, and marks it Empty. If no
    /// slot holds the alien, nothing happens.
    /// </summary>
    public void RemoveAlien(CharacterType p_alien)
    {
        foreach (AlienSlot slot in AlienSlots)
        {
            if (slot.Alien == p_alien)
            {
                slot.Alien = CharacterType.None;
                slot.State = Slot.States.Empty;
                break;
            }
        }
    }

    /// <summary>
    /// Builds a multi-line report with one heading per section and "   - " items. Empty or null
    /// collections print "   - NONE" instead of items.
    /// </summary>
    public override string ToString()
    {
        StringBuilder sb = new StringBuilder();

        // General Stats
        sb.AppendLine("PLAYER PROFILE: " + this.name);
        sb.Append("   - ").Append("Credits: ").AppendLine(Money.Credits.ToString());
        sb.Append("   - ").Append("Gems: ").AppendLine(Money.Gems.ToString());
        sb.Append("   - ").Append("GemsPurchased: ").AppendLine(GemsPurchased.ToString());
        sb.Append("   - ").Append("XP: ").AppendLine(Xp.ToString());
        sb.Append("   - ").Append("PlayTime: ").AppendLine(PlayTime.ToString());
        sb.Append("   - ").Append("PlayedTutorial: ").AppendLine(PlayedTutorial.ToString());
        sb.Append("   - ").Append("PlayedShopTutorial: ").AppendLine(PlayedShopTutorial.ToString());
        sb.Append("   - ").Append("PlayedRPTutorial: ").AppendLine(PlayedRPTutorial.ToString());
        sb.Append("   - ").Append("Sound: ").AppendLine(Sound.ToString());
        sb.Append("   - ").Append("Music: ").AppendLine(Music.ToString());
        sb.Append("   - ").Append("BirthTime: ").AppendLine(BirthTime.ToString());
        sb.Append("   - ").Append("ResetTime: ").AppendLine(ResetTime.ToString());
        sb.Append("   - ").Append("CopyTime: ").AppendLine(CopyTime.ToString());

        // Bosses
        sb.AppendLine("BOSSES");
        sb.Append("   - ").Append("KilledAntQueen: ").AppendLine(KilledAntQueen.ToString());
        sb.Append("   - ").Append("KilledCrabdozer: ").AppendLine(KilledCrabdozer.ToString());
        sb.Append("   - ").Append("KilledOctagon: ").AppendLine(KilledOctagon.ToString());
        sb.Append("   - ").Append("KilledRhomboid: ").AppendLine(KilledRhomboid.ToString());
        sb.Append("   - ").Append("KilledOctagonAndRhomboid: ").AppendLine(KilledOctagonAndRhomboid.ToString());
        sb.Append("   - ").Append("KilledSlamWorm: ").AppendLine(KilledSlamWorm.ToString());
        sb.Append("   - ").Append("KilledMalware: ").AppendLine(KilledMalware.ToString());
        sb.Append("   - ").Append("KilledAlternativeMalware: ").AppendLine(KilledAlternativeMalware.ToString());
        sb.Append("   - ").Append("KilledArachnoid: ").AppendLine(KilledArachnoid.ToString());
        sb.Append("   - ").Append("KilledPsyphon: ").AppendLine(KilledPsyphon.ToString());
        sb.Append("   - ").Append("KilledMucillator: ").AppendLine(KilledMucillator.ToString());
        sb.Append("   - ").Append("KilledKhyber: ").AppendLine(KilledKhyber.ToString());
        sb.Append("   - ").Append("KilledPsychobos: ").AppendLine(KilledPsychobos.ToString());

        // Corrupted Data
        sb.AppendLine("CORRUPTED DATA");
        if (CorruptedData != null && CorruptedData.Count > 0)
        {
            foreach (CorruptedDataContent content in CorruptedData)
            {
                // Corrupted data keys print as raw integers, while the other keyed sections cast
                // back to their enum names.
                sb.Append("   - ").AppendLine(content.GetKey() + ": " + content.Value);
            }
        }
        else
        {
            sb.AppendLine("   - NONE");
        }

        // Research Queue
        sb.AppendLine("RESEARCH QUEUE");
        if (ResearchQueue != null && ResearchQueue.Count > 0)
        {
            foreach (GameCard card in ResearchQueue)
            {
                sb.Append("   - ").AppendLine(card.ToString());
            }
        }
        else
        {
            sb.AppendLine("   - NONE");
        }
        sb.Append("   - ").Append("ReseachTimer: ").AppendLine(ResearchTimer.ToString());

        // Alien Forms
        sb.AppendLine("ALIEN FORMS");
        if (AlienForms != null && AlienForms.Count > 0)
        {
            foreach (CharacterType alien in AlienForms)
            {
                sb.Append("   - ").AppendLine(alien.ToString());
            }
        }
        else
        {
            sb.AppendLine("   - NONE");
        }

        // Aliens Setup
        sb.AppendLine("ALIENS SETUP");
        if (AlienSlots != null && AlienSlots.Length > 0)
        {
            for (int i = 0; i < AlienSlots.Length; i++)
            {
                // Filled slots show their alien, and other slots show their state name (Locked or
                // Empty).
                if (AlienSlots[i].State == Slot.States.Filled)
                {
                    sb.Append("   - ").AppendLine(AlienSlots[i].Alien.ToString());
                }
                else
                {
                    sb.Append("   - ").AppendLine(AlienSlots[i].State.ToString());
                }
            }
        }
        else
        {
            sb.AppendLine("   - NONE");
        }

        // ProtoTools
        sb.AppendLine("PROTO WEAPONS");
        if (ProtoTools != null && ProtoTools.Count > 0)
        {
            foreach (ProtoToolType weapon in ProtoTools)
            {
                sb.Append("   - ").AppendLine(weapon.ToString());
            }
        }
        else
        {
            sb.AppendLine("   - NONE");
        }
        sb.Append("   - ").Append("CurrentWeapon: ").AppendLine(CurrentProtoTool.ToString());

        // Attack Cards
        sb.AppendLine("ATTACK CARDS");
        // This section lists only Ben10AttackCards; Rook's card counts are not printed.
        if (Ben10AttackCards != null && Ben10AttackCards.Count > 0)
        {
            foreach (AttackCardsContent content in Ben10AttackCards)
            {
                sb.Append("   - ").AppendLine(((AttackType)content.GetKey()) + ": " + content.Value);
            }
        }
        else
        {
            sb.AppendLine("   - NONE");
        }

        // Ben Attack Cards Setup
        sb.AppendLine("BEN10 ATTACK CARDS SETUP");
        if (Ben10AttackSlots != null && Ben10AttackSlots.Length > 0)
        {
            for (int i = 0; i < Ben10AttackSlots.Length; i++)
            {
                if (Ben10AttackSlots[i].State == Slot.States.Filled)
                {
                    sb.Append("   - ").AppendLine(Ben10AttackSlots[i].Type.ToString());
                }
                else
                {
                    sb.Append("   - ").AppendLine(Ben10AttackSlots[i].State.ToString());
                }
            }
        }
        else
        {
            sb.AppendLine("   - NONE");
        }

        // Rook Attack Cards Setup
        sb.AppendLine("ROOK ATTACK CARDS SETUP");
        if (RookAttackSlots != null && RookAttackSlots.Length > 0)
        {
            for (int i = 0; i < RookAttackSlots.Length; i++)
            {
                if (RookAttackSlots[i].State == Slot.States.Filled)
                {
                    sb.Append("   - ").AppendLine(RookAttackSlots[i].Type.ToString());
                }
                else
                {
                    sb.Append("   - ").AppendLine(RookAttackSlots[i].State.ToString());
                }
            }
        }
        else
        {
            sb.AppendLine("   - NONE");
        }

        // Consumables
        sb.AppendLine("CONSUMABLES");
        if (Consumables != null && Consumables.Count > 0)
        {
            foreach (ConsumablesContent content in Consumables)
            {
                sb.Append("   - ").AppendLine(((ConsumableID)content.GetKey()) + ": " + content.Value);
            }
        }
        else
        {
            sb.AppendLine("   - NONE");
        }

        // Consumables Setup
        sb.AppendLine("CONSUMABLES SETUP");
        if (ConsumableSlots != null && ConsumableSlots.Length > 0)
        {
            for (int i = 0; i < ConsumableSlots.Length; i++)
            {
                if (ConsumableSlots[i].State == Slot.States.Filled)
                {
                    // Filled consumable slots show only their Type, so two slots with the same
                    // Type but different IDs look alike here.
                    sb.Append("   - ").AppendLine(ConsumableSlots[i].Type.ToString());
                }
                else
                {
                    sb.Append("   - ").AppendLine(ConsumableSlots[i].State.ToString());
                }
            }
        }
        else
        {
            sb.AppendLine("   - NONE");
        }

        // Ben Special Trinkets
        sb.AppendLine("BEN SPECIAL TRINKETS");
        if (BenSpecialTrinkets != null && BenSpecialTrinkets.Count > 0)
        {
            foreach (BenSpecialTrinketID trinket in BenSpecialTrinkets)
            {
                sb.Append("   - ").AppendLine(trinket.ToString());
            }
        }
        else
        {
            sb.AppendLine("   - NONE");
        }

        // Rook Special Trinkets
        sb.AppendLine("ROOK SPECIAL TRINKETS");
        if (RookSpecialTrinkets != null && RookSpecialTrinkets.Count > 0)
        {
            foreach (RookSpecialTrinketID trinket in RookSpecialTrinkets)
            {
                sb.Append("   - ").AppendLine(trinket.ToString());
            }
        }
        else
        {
            sb.AppendLine("   - NONE");
        }

        // Generic Trinkets
        sb.AppendLine("GENERIC TRINKETS");
        if (GenericTrinkets != null && GenericTrinkets.Count > 0)
        {
            foreach (GenericTrinketID trinket in GenericTrinkets)
            {
                sb.Append("   - ").AppendLine(trinket.ToString());
            }
        }
        else
        {
            sb.AppendLine("   - NONE");
        }

        // Trinket Setup
        sb.AppendLine("BEN10 TRINKET SETUP");
        sb.Append("   - ").Append("BenSpecial: ").AppendLine(CurrentBenSpecialTrinket.ToString());
        sb.Append("   - ").Append("RookSpecial: ").AppendLine(CurrentRookSpecialTrinket.ToString());
        sb.Append("   - ").Append("Generic: ").AppendLine(CurrentGenericTrinket.ToString());


        // Achievements
        sb.AppendLine("ACHIEVEMENTS");
        // Printed raw. An empty string yields a blank line under the heading.
        sb.AppendLine(Achievements);

        // MissionBlock
        sb.AppendLine("CURRENT MISSION BLOCK");
        sb.AppendLine(CurrentMissionBlock.ToString());

        // Procedural Missions
        sb.AppendLine("COMPLETED MISSIONS");
        if (CompletedMissions != null && CompletedMissions.Count > 0)
        {
            foreach (MissionID id in CompletedMissions)
            {
                sb.Append("   - ").AppendLine(id.ToString());
            }
        }
        else
        {
            sb.AppendLine("   - NONE");
        }

        // Highscore
        sb.AppendLine("LEVEL SCORE");
        if (LevelScore != null && LevelScore.Count > 0)
        {
            foreach (LevelContent content in LevelScore)
            {
                sb.Append("   - ").AppendLine(((LevelID)content.GetKey()) + ": " + content.Value);
            }
        }
        else
        {
            sb.AppendLine("   - NONE");
        }

        // Completed Levels
        sb.AppendLine("TIMES COMPLETED LEVEL");
        if (TimesCompletedLevel != null && TimesCompletedLevel.Count > 0)
        {
            foreach (LevelContent content in TimesCompletedLevel)
            {
                sb.Append("   - ").AppendLine(((LevelID)content.GetKey()) + ": " + content.Value);
            }
        }
        else
        {
            sb.AppendLine("   - NONE");
        }

        // Unblocked Corrupted Aliens
        sb.AppendLine("UNBLOCKED ALIENS");
        if (UnblockedCorruptedAliens != null && UnblockedCorruptedAliens.Count > 0)
        {
            foreach (CharacterType alien in UnblockedCorruptedAliens)
            {
                sb.Append("   - ").AppendLine(alien.ToString());
            }
        }
        else
        {
            sb.AppendLine("   - NONE");
        }

        // Unblocked Corrupted ProtoTools
        sb.AppendLine("UNBLOCKED PROTOTOOLS");
        if (UnblockedCorruptedProtoTools != null && UnblockedCorruptedProtoTools.Count > 0)
        {
            foreach (ProtoToolType protoTool in UnblockedCorruptedProtoTools)
            {
                sb.Append("   - ").AppendLine(protoTool.ToString());
            }
        }
        else
        {
            sb.AppendLine("   - NONE");
        }
        return sb.ToString();
    }
}
