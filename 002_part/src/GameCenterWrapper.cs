using UnityEngine;

public class GameCenterWrapper : MonoBehaviour
{
	/// <summary>
	/// Cached singleton reference, filled lazily by the Instance getter.
	/// </summary>
	private static GameCenterWrapper m_Instance;
	
	public static GameCenterWrapper Instance
    {
		get
        {
			// On first access the getter looks for a component already in the scene, and creates a
			// new GameObject holding one only if none is found.
			if(m_Instance == null)
			{
				m_Instance = FindObjectOfType(typeof(GameCenterWrapper)) as GameCenterWrapper;
				
				if(m_Instance == null)
				{
					GameObject container = new GameObject("_GameCenterWrapper");
					// This keeps the created container across scene loads, so the cached reference
					// stays valid; a component found in the scene is not marked this way.
					DontDestroyOnLoad(container);
					m_Instance = container.AddComponent<GameCenterWrapper>();
				}	
			}
			return m_Instance;
		}
	}
    
	// Use this for initialization
	void Start ()
    {
        // Start runs once the component is active, whether it was placed in a scene or created by
        // Instance.
        Initialize();
    }
    
    #region GameCenter
    
    public void Initialize()
    {
    }
    
	void LoadFriends()
    {
    }
    
    #region Up our score
    
    public void PostScore(string p_leaderboardId, int p_score)
    {
        // The switch turns the game's short leaderboard names into prefixed ids; for example,
        // "Money" becomes "WOPMoney". Any other name, including null, is left as given, since a
        // null switch value matches no case.
        switch (p_leaderboardId)
		{
            case "Distance":
                p_leaderboardId = "WOPDistance";
                break;
            case "Money":
                p_leaderboardId = "WOPMoney";
                break;
            case "Time":
                p_leaderboardId = "WOPTime";
                break;
            case "Consumables":
                p_leaderboardId = "WOPHConsumables";
                break;
            case "Score":
                p_leaderboardId = "WOPScore";
                break;
			
		}
    }
    
    public void GetMyScore(string p_leaderboardId){
    }
    
    public void GetAllScore()
    {
    }
    
    #endregion
        
    public void LoadLeaderboards(){ 
    }

    public void ShowLeaderboards()
    {
        // Both display methods hand off to the PlayGameServicesManager singleton.
        PlayGameServicesManager.Instance.ShowLeaderbards();     
    }
    
    public void ShowAchievements()
    {
        PlayGameServicesManager.Instance.ShowAchievements();     
    }
    
    public void ReportAchievement(int p_index, float p_percentageCompleted)
    {
    }
    public void ReportAchievement(string p_achievementId, float p_percentageCompleted)
    {
        
        // The switch maps in-game achievement names to other ids; for example, "TrueHero" becomes
        // "Bosses". Several names map to an empty string, and unlisted names pass through
        // unchanged.
        switch (p_achievementId)
        {
            case "NarrowEscape": p_achievementId = "Escape"; break;
            case "Brainpower": p_achievementId = "Puzzles"; break;
            case "CrashingTheBoulder": p_achievementId = string.Empty; break;
            case "DoubleDefeat": p_achievementId = "Vreedles"; break;
            case "EarlyBird": p_achievementId = "Slamworm"; break;
            case "FillErUp": p_achievementId = string.Empty; break;
            case "JackOfAllTrades": p_achievementId = string.Empty; break;
            case "JungleFever": p_achievementId = string.Empty; break;
            case "MrMoneybags": p_achievementId = string.Empty; break;
            case "ReadySettingsGo": p_achievementId = string.Empty; break;
            case "TreasureSeeker": p_achievementId = "Chests"; break;
            case "TrueHero": p_achievementId = "Bosses"; break;
            case "UndergroundMess": p_achievementId = string.Empty; break;
            case "WorshiperOfTheStars": p_achievementId = string.Empty; break;
            case "NotTooCrabby": p_achievementId = "End"; break;
            case "OmnitrixRestored": p_achievementId = "Aliens"; break;
            case "ProtoPower": p_achievementId = "Proto_tools"; break;
            case "PsychedOut": p_achievementId = "Psyphon"; break;
            case "HuntsEnd": p_achievementId = "Khyber"; break;
            case "AntiVirus": p_achievementId = "Malware"; break;
        }

        // The method stops here for a null input or for a name that the switch mapped to an empty
        // string.
        if(string.IsNullOrEmpty(p_achievementId))
            return;
        
    }
    public void RetrieveAchievementData(){
    }
    
    #endregion
}
