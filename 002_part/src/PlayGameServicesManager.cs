using UnityEngine;

/// <summary>
/// Play game services manager.
/// This is a wrapper on the PlayGameServices script available thru plugin.
/// This wrapper is to handle Play Game Services, for this particular game.
/// </summary>
public class PlayGameServicesManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it stays null until this component has woken. A later instance's Awake
    /// overwrites it, since nothing checks for an existing one.
    /// </summary>
    public static PlayGameServicesManager Instance;

    private string appId = "YOUR_APP_ID";

    void Awake()
    {
        Instance = this;
        // Instance is set before Initialize, so code reached from init can already use it.
        Initialize();
    }

    /// <summary>
    /// Initializes the play game services script
    /// </summary>
    public void Initialize()
    {
        PlayGameServices.init(appId, true, true, true);
    }

    /// <summary>
    /// Authenticates the Play Game Service for the current user.
    /// </summary>
    public void Authenticate()
    {
        PlayGameServices.authenticate();
    }

    /// <summary>
    /// Submits score to google.
    /// This method has no effect if score is lower than the current score provided by google.
    /// </summary>
    /// <param name="p_leaderboardID">The leaderboard identifier.</param>
    /// <param name="p_score">The game score.</param>
    public void PostScore(string p_leaderboardID, int p_score)
    {
        // The leaderboard ID goes to the plugin exactly as given: no name mapping and no sign-in
        // check.
        PlayGameServices.submitScore(p_leaderboardID, p_score);
    }

    /// <summary>
    /// Loads the all-time scores of the leaderboard with id =p_leaderboardID.
    /// </summary>
    public void LoadScoreMetadata(string p_leaderboardID)
    {
        // Uses the all-time scope only. Results come back through the plugin, not from this
        // method.
        PlayGameServices.loadScoresForLeaderboard(p_leaderboardID, GPGLeaderboardTimeScope.AllTime, false, false);
    }

    /// <summary>
    /// Shows the default leaderboards UI provided by google game services.
    /// </summary>
    public void ShowLeaderbards()
    {
        PlayGameServices.showLeaderboards();
    }

    /// <summary>
    /// Shows the specific leaderboard, with id =p_leaderboardID,UI provided by google game services. 
    /// </summary>
    /// <param name="p_leaderboardID">The leaderboard identifier.</param>
    public void ShowLeaderbards(string p_leaderboardID)
    {
        PlayGameServices.showLeaderboard(p_leaderboardID, GPGLeaderboardTimeScope.AllTime);
    }

    /// <summary>
    /// Shows the achievements UI provided by google.
    /// </summary>
    public void ShowAchievements()
    {
        PlayGameServices.showAchievements();
    }

    /// <summary>
    /// Increments the achievement with the relevant 'Achivement Id' by the passed number of steps.
    /// </summary>
    /// <param name="p_achievementId">The achievement name.</param>
    /// <param name="p_numSteps">The number of steps to add.</param>
    public void UpdateAchievement(string p_achievementId, int p_numSteps)
    {
        // The game name is swapped for its service ID. A name with no ID reaches
        // incrementAchievement as an empty string, because no check sits between the two calls.
        p_achievementId = GetAchievementID(p_achievementId);
        PlayGameServices.incrementAchievement(p_achievementId, p_numSteps);
    }

    /// <summary>
    /// Unlocks a one time achievement for the provided 'Achievement Id'
    /// </summary>
    /// <param name="p_achievementId">The achievement name.</param>
    public void UnlockAchievement(string p_achievementId)
    {
        // Same mapping as UpdateAchievement, with the same empty-string result for names that have
        // no ID.
        p_achievementId = GetAchievementID(p_achievementId);
        PlayGameServices.unlockAchievement(p_achievementId, true);
    }

    /// <summary>
    /// Gets the achievement ID.
    /// </summary>
    /// <returns>The achievement ID, or an empty string if there is none.</returns>
    /// <param name="p_achievementName">The achievement name.</param>
    private string GetAchievementID(string p_achievementName)
    {
        // This default is returned for names missing from the switch, and for null, because a null
        // string matches no case label.
        string p_achievementId = string.Empty;

        switch (p_achievementName)
        {
            case "NarrowEscape": p_achievementId = "YOUR_ACHIEVEMENT_ID_NARROW_ESCAPE"; break;
            case "Brainpower": p_achievementId = "YOUR_ACHIEVEMENT_ID_BRAINPOWER"; break;
            // These names map to empty on purpose, so they resolve the same way as unknown names.
            case "CrashingTheBoulder": p_achievementId = string.Empty; break;
            case "DoubleDefeat": p_achievementId = "YOUR_ACHIEVEMENT_ID_DOUBLE_DEFEAT"; break;
            case "EarlyBird": p_achievementId = "YOUR_ACHIEVEMENT_ID_EARLY_BIRD"; break;
            case "FillErUp": p_achievementId = string.Empty; break;
            case "JackOfAllTrades": p_achievementId = string.Empty; break;
            case "JungleFever": p_achievementId = string.Empty; break;
            case "MrMoneybags": p_achievementId = string.Empty; break;
            case "ReadySettingsGo": p_achievementId = string.Empty; break;
            case "TreasureSeeker": p_achievementId = "YOUR_ACHIEVEMENT_ID_TREASURE_SEEKER"; break;
            case "TrueHero": p_achievementId = "YOUR_ACHIEVEMENT_ID_TRUE_HERO"; break;
            case "UndergroundMess": p_achievementId = string.Empty; break;
            case "WorshiperOfTheStars": p_achievementId = string.Empty; break;
            case "NotTooCrabby": p_achievementId = "YOUR_ACHIEVEMENT_ID_NOT_TOO_CRABBY"; break;
            case "OmnitrixRestored": p_achievementId = "YOUR_ACHIEVEMENT_ID_OMNITRIX_RESTORED"; break;
            case "ProtoPower": p_achievementId = "YOUR_ACHIEVEMENT_ID_PROTO_POWER"; break;
            case "PsychedOut": p_achievementId = "YOUR_ACHIEVEMENT_ID_PSYCHED_OUT"; break;
            case "HuntsEnd": p_achievementId = "YOUR_ACHIEVEMENT_ID_HUNTS_END"; break;
        }

        return p_achievementId;
    }
}
