/// <summary>
/// Keeps the game's achievements and missions as components on child objects, which are created by
/// reflection over all loaded assemblies, restores their progress from a string stored in the
/// profile, and feeds them game events. Notify records each event and passes it to listeners. Once
/// the shop tutorial has been played, it also passes the event to every incomplete achievement and
/// mission; any that becomes complete is reported, saved and queued, and Update then shows queued
/// entries one per frame. Missions run in blocks 1 to 7: GetNewMissions activates the next block
/// when none is active, and RetrieveCompletedMissionsReward pays out once at least five active
/// missions are all complete.
/// </summary>
public class AchievementController : BaseController
{
    /// <summary>
    /// Invoked from Notify with each new event, before the shop-tutorial check, so listeners get
    /// events even while achievements are not being fed.
    /// </summary>
    public System.Action<GameEvent>     OnGameEvent;
    /// <summary>
    /// Every event passed to Notify, in order; created in Awake, and Notify appends to it without a
    /// null check.
    /// </summary>
    public System.Collections.Generic.List<GameEvent> History;
    private float GameCenterUpdateTimer = 10.0f;
    
    
    /// <summary>
    /// Instances of non-Mission achievement types found by ReloadAchievements, sorted by Order.
    /// </summary>
    public System.Collections.Generic.List<GameAchievement> AchievementList;
    /// <summary>
    /// Instances of Mission subclasses; unlike AchievementList this is left in discovery order.
    /// </summary>
    public System.Collections.Generic.List<Mission>         MissionList;
    /// <summary>
    /// Completions waiting for Update to show them, oldest first; created on the first completion.
    /// </summary>
    private System.Collections.Generic.List<AccomplishmentInLine> m_accomplishmentsInLine;
    
    [System.Serializable]
    private class AccomplishmentInLine
    {
        public string   Title;
        public string   SpriteName;
        public bool     IsMission;
    }
    
    /// <summary>
    /// Set once saved progress has been loaded, so Load runs its body at most once.
    /// </summary>
    private bool    m_loaded;
       
    private void Awake()
    {
        // Loads the profile's saved string through the application's achievement controller; that
        // Load returns at once if m_loaded is already set.
        application.Controller.Achievement.Load( application.Controller.Profile.Data.Achievements );
        m_loaded = true;
        
        if ( null == AchievementList ) AchievementList = new System.Collections.Generic.List<GameAchievement>();
        // Builds the instances only if loading did not already produce them, because
        // ReloadAchievements destroys and recreates every object.
        if ( AchievementList.Count <= 0 )
        {
            ReloadAchievements();
        }
        
        if ( null == History )
        {
            History = new System.Collections.Generic.List<GameEvent>();
        }
        
        m_timer = 999999.0f;
    }
    
    private void ReloadAchievements()
    {
        // Clear runs first because it destroys the previous objects and also creates either list
        // if it is null, so the Add calls below never see a null list.
        Clear();
        
        // Look up all classes that derive from GameAchievement
        System.Reflection.Assembly[] allAss = System.AppDomain.CurrentDomain.GetAssemblies();
        foreach ( System.Reflection.Assembly ass in allAss )
        {
            System.Type[] types = ass.GetTypes();
            
            foreach ( System.Type type in types )
            {
                // Only public types that derive from GameAchievement qualify; the base class and
                // Mission itself are skipped, while subclasses of Mission are kept.
                if (type.IsPublic == false) continue;
                if ( false == type.IsSubclassOf( typeof(GameAchievement) ) ) continue;
                
                // assign all GameAchievement to the list
                if ( type == typeof(GameAchievement) ) continue;
                if ( type == typeof(Mission) ) continue;
                
                // Each type gets its own child object named after the type, so every instance
                // lives under this controller and is destroyed together by Clear.
                UnityEngine.GameObject go = new UnityEngine.GameObject();
                go.name = type.Name;
                go.transform.parent   = transform;
                go.transform.localPosition = UnityEngine.Vector3.zero;

                GameAchievement achieve = go.AddComponent(type) as GameAchievement;
                achieve.Initialize();
                
                // Mission instances go only to MissionList, so they are not sorted and are not
                // counted among achievements.
                if ( achieve is Mission )
                {
                    MissionList.Add((Mission)achieve);
                    continue;
                }
                
                AchievementList.Add( achieve );
            }
        }

        // Ascending Order; for example Order values 3, 1 and 2 end up as 1, 2, 3.
        AchievementList.Sort( (GameAchievement a, GameAchievement b)=>{ return a.Order.CompareTo( b.Order ); } );
    }
    
    /// <summary>
    /// clear all achievement objects
    /// </summary>
    public void Clear()
    {
        if ( null != AchievementList )
        {
            for ( int i=0; i<AchievementList.Count; ++i )
            {
                GameAchievement obj = AchievementList[i];
                UnityEngine.Object.Destroy( obj.gameObject );                
            }
            
            AchievementList.Clear();
        }
        else
        {
            AchievementList = new System.Collections.Generic.List<GameAchievement>();
        }
        
        // missions
        
        if ( null != MissionList )
        {
            for ( int i=0; i<MissionList.Count; ++i )
            {
                Mission obj = MissionList[i];
                UnityEngine.Object.Destroy( obj.gameObject );                
            }
            
            MissionList.Clear();
        }
        else
        {
            MissionList = new System.Collections.Generic.List<Mission>();
        }
    }
    
    public System.Collections.Generic.List<Mission> GetCurrentMissions()
    {
        // Works on a copy, so removing inactive missions never changes MissionList itself; returns
        // an empty list when none is active.
        System.Collections.Generic.List<Mission> currentMissionList = new System.Collections.Generic.List<Mission>(MissionList);
        
        currentMissionList.RemoveAll( (mission) => { return !mission.Active; } );
        
        return currentMissionList;
    }
    
    /// <summary>
    /// Maps a mission block to its payout, for example block 3 gives 2 and block 7 gives 5; any
    /// value outside 1 to 7 falls back to 1.
    /// </summary>
    public int GetMissionBlockReward( int p_block )
    {
        switch ( p_block )
        {
            case 1: return 1;
            case 2: return 1;
            case 3: return 2;
            case 4: return 3;
            case 5: return 4;
            case 6: return 4;
            case 7: return 5;
        }
        
        return 1;
    }
    
    public bool RetrieveCompletedMissionsReward()
    {
        // get current missions, see if they are all completed
        System.Collections.Generic.List<Mission>  currentMissionList = GetCurrentMissions();
        // Fewer than five active missions, or any of them incomplete, returns false and leaves
        // every mission and the profile unchanged.
        if ( currentMissionList.Count < 5 ) return false;
        
        foreach ( Mission mission in currentMissionList )
        {
            if ( false == mission.IsComplete )
                return false;
        }
        
        // disable all current missions
        foreach ( Mission mission in currentMissionList )
        {
            // Deactivating them leaves no active missions, which lets the next GetNewMissions call
            // move on to the following block.
            mission.Active = false;
        }
        
        // calculate missions income
        int income = GetMissionBlockReward( currentMissionList[0].Block );
        application.Controller.Profile.OnGemCollect( income );
        
        SerializeAndSaveProfile();
        
        return true;
    }
    
    public void GetNewMissions()
    {
        // Does nothing while any mission is still active, so a block is never replaced before its
        // reward is taken.
        if ( GetCurrentMissions().Count > 0 ) return;
        
        // find missions with mission block
        application.Controller.Profile.Data.CurrentMissionBlock ++;
        // The block wraps after 7; for example 7 becomes 8, is set back to 1, and every mission is
        // reset before block 1 is activated again.
        if ( application.Controller.Profile.Data.CurrentMissionBlock > 7 )
        {
            application.Controller.Profile.Data.CurrentMissionBlock = 1;
            
            // reset all missions
            foreach ( Mission mission in MissionList )
            {
                mission.Reset();
            }
        }
            
        System.Collections.Generic.List<Mission> currentMissionList = new System.Collections.Generic.List<Mission>(MissionList);
        // Keeps only missions whose Block equals the new current block; every one of them becomes
        // active.
        currentMissionList.RemoveAll( (mission) => { return mission.Block != application.Controller.Profile.Data.CurrentMissionBlock; } );

        // active them
        foreach ( Mission mission in currentMissionList )
        {
            mission.Active = true;
        }
    }
    
    public void ResetMissions()
    {        
        foreach ( Mission mission in MissionList )
        {
            mission.Reset();
        }
    }
    
    public override void OnLoad() {}
    
    public void Load( string p_data )
    {
        // Load runs only until Awake or Notify sets m_loaded. Load itself never sets it, so
        // whichever of them loads first flips the flag.
        if ( m_loaded ) return;
        
        ReloadAchievements();
        
        // Tokens are split on ';'. Serialize ends each entry with ";\n", so the last piece is
        // "\n"; it has no ':' and is skipped like an empty piece.
        string[] tokens = p_data.Split(';');
        foreach ( string token in tokens )
        {
            if ( string.IsNullOrEmpty( token ) )                    continue;
            if ( token.Contains(":") == false )                     continue;
            
            string[] fields = token.Split(',');
            
            // The class name is the text after the first ':' in the second comma field; for
            // example a second field "key:Foo" yields "Foo".
            string cmpStr   = fields[1].Split(':')[1];
            GameAchievement achievement = AchievementList.Find( (GameAchievement a)=>{ 
                        if ( a.Class == cmpStr ) return true;
                        return false;
                }
            );
            
            // Achievements are searched before missions, so a class name found in both lists loads
            // only the achievement.
            if ( null == achievement )
            {
                achievement = MissionList.Find( (Mission a)=>{ 
                        if ( a.Class == cmpStr ) return true;
                        return false;
                    }
                );
            }
            
            if ( null == achievement )
            {
                UnityEngine.Debug.LogWarning( "AchievementController> Achievement Class ["+cmpStr+"] not found!" );
                continue;
            }
            
            // The whole token, not just the name, goes to the matched instance so it can restore
            // its own fields.
            achievement.Load( token );
        }
        
        // After restoring progress, a new mission block is activated if no mission is active.
        GetNewMissions();
    }
    
    /// <summary>
    /// Writes every achievement and then every mission, each followed by ";\n", which is the layout
    /// Load splits on; empty lists give an empty string.
    /// </summary>
    public string Serialize()
    {
        string ret = string.Empty;
        foreach ( GameAchievement achieve in AchievementList )
        {
            ret += achieve.Serialize() + ";\n";
        }
        
        foreach ( Mission mission in MissionList )
        {
            ret += mission.Serialize() + ";\n";
        }
        
        return ret;
    }
    
    public void Notify( GameEventType p_event, CharacterType p_character = CharacterType.None, params object[] p_args )
    {
        // Saved progress is loaded on the first event if Awake has not loaded it.
        if ( false == m_loaded )
        {
            Load( application.Controller.Profile.Data.Achievements );
            m_loaded = true;
        }
        
        GameEvent  e = new GameEvent();
        e.Type       = p_event;
        // Local time, not UTC.
        e.Time       = System.DateTime.Now;
        e.Character  = p_character;
        
        if ( null != OnGameEvent )
        {
            OnGameEvent( e );
        }
        
        History.Add( e );

        
        // notify all achievements
        if ( !application.Controller.Profile.Data.PlayedShopTutorial )
        {
            return;
        }
        
        for ( int i=0; i<AchievementList.Count; ++i )
        {
            GameAchievement achievement = AchievementList[i];
            // Entries that are already complete are skipped, so OnAchievementComplete runs only on
            // the call where an entry changes from incomplete to complete.
            if ( achievement.IsComplete ) continue;
            
            achievement.OnGameEvent( this, e, p_args );
            if( achievement.IsComplete )
                OnAchievementComplete(achievement);
        }
        
        // notify missions
        for ( int i=0; i<MissionList.Count; ++i )
        {
            GameAchievement mission = MissionList[i];
            if ( mission.IsComplete ) continue;
            
            mission.OnGameEvent( this, e, p_args );
            if( mission.IsComplete )
                OnAchievementComplete(mission);
        }
    }
    
    /// <summary>
    /// Copies the serialized progress into the profile and saves it; nothing happens while the
    /// profile controller is null.
    /// </summary>
    public void SerializeAndSaveProfile()
    {
        if ( null != application.Controller.Profile )
        {
            application.Controller.Profile.Data.Achievements = Serialize();
            application.Controller.Profile.SaveProfile( false );
        }
    }

    public void OnAchievementComplete( GameAchievement p_achievement )
    {
        UnityEngine.Debug.Log("Achievement Completed: " + p_achievement);
        // Only these six class names send a tracking badge; any other class sends none but goes
        // through every later step.
        switch (p_achievement.Class) {
        case "Brainpower" :
                CNGameTracking.SendBadge("Ben10_Brainpower");
                break;
        case "MrMoneybags" :
                CNGameTracking.SendBadge("Ben10_Mr. Moneybags");
                break;
        case "TreasureSeeker" :
                CNGameTracking.SendBadge("Ben10_Treasure Seeker");
                break;
        case "FillErUp" :
                CNGameTracking.SendBadge("Ben10_Fill 'Er Up");
                break;
        case "JackOfAllTrades" :
                CNGameTracking.SendBadge("Ben10_Jack of All Trades");
                break;
        case "ReadySettingsGo" :
                CNGameTracking.SendBadge("Ben10_Ready, Setting, Go!");
                break;
        }


        if( EventAchievementGameCenter != null )
            EventAchievementGameCenter(p_achievement.Class,1);
        
        // Queued here and shown later by Update, rather than displayed from inside event handling.
        AccomplishmentInLine    accom = new AccomplishmentInLine();
        accom.Title       = p_achievement.Title;
        accom.SpriteName  = p_achievement.SpriteName;
        accom.IsMission   = p_achievement is Mission;
        
        if ( null == m_accomplishmentsInLine ) m_accomplishmentsInLine = new System.Collections.Generic.List<AccomplishmentInLine>();
        m_accomplishmentsInLine.Add( accom );
        
        SerializeAndSaveProfile();
        
        // fire event, show notification on mainmenu
        PlayHavenManagerWrapper.Instance.RequestContent("achievement_unlocked");
        // Reports every achievement's progress, not just the one that completed.
        UpdateAchievementsOnGameCenter();
    }
    
    float   m_timer;
    void Update()
    {
        // Shows at most one queued completion per frame; an entry with an empty title is dropped
        // without being shown, and the next entry waits for the next frame.
        if ( null != m_accomplishmentsInLine && m_accomplishmentsInLine.Count > 0 )
        {
            if ( string.IsNullOrEmpty( m_accomplishmentsInLine[0].Title ) )
            {
                m_accomplishmentsInLine.Remove(m_accomplishmentsInLine[0]);
                return;
            }

            AccomplishmentInLine    head = m_accomplishmentsInLine[0];
            
            // Achievements show a modal with sprite and title, and missions show a modal with the
            // title only.
            if ( false == head.IsMission )
            {                
                application.UI.Modal.AchievementUnlocked.Show( head.SpriteName, head.Title );
            }
            else
            {                
                application.UI.Modal.MissionComplete.Show( head.Title );
            }
            
            m_accomplishmentsInLine.Remove( head );
        }
    }
    
    /// <summary>
    /// Actions - Updates all myachievements
    /// </summary>
    public void UpdateAchievementsOnGameCenter()
    {
        foreach ( GameAchievement achievement in AchievementList )
        {
            const float CONV_PERCENT = 100.0f;
            // Progress is a percentage clamped to 0 to 100; for example Step 3 of Total 4 gives
            // 75, and Step 6 of Total 4 gives 150, which is clamped to 100.
            float percentCompleted = (float)achievement.Step / achievement.Total * CONV_PERCENT;
            
            percentCompleted = UnityEngine.Mathf.Clamp( percentCompleted, 0.0f, CONV_PERCENT );
            
            PlayGameServicesWrapper.Instance.ReportAchievement( achievement.Class, achievement.Step, percentCompleted );
        }
    }
    
    public void UpdateLeaderboardsOnGameCenter()
    {
        // Each link of the chain is tested before UpdateLeaderboards is called, so a missing
        // controller skips the update.
        if ( application && application.Controller && application.Controller.Game )
            application.Controller.Game.UpdateLeaderboards();
    }
    
    /// <summary>
    /// Called from OnAchievementComplete with the achievement's class name and 1.
    /// </summary>
    public System.Action<string, float> EventAchievementGameCenter;
}
