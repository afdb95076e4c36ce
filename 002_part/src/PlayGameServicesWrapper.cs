/*
 * Passes leaderboard scores, achievement progress and UI requests from the game to the
 * PlayGameServices plugin. Switch tables turn the game's short names into service identifiers
 * first. Callers reach the component through a lazily created singleton, and Start initializes the
 * plugin with the client ID. Score and achievement reports return quietly when no user is signed
 * in. The UI methods instead go through CheckSignedIn, which starts a new sign-in attempt rather
 * than showing the screen.
 */
using UnityEngine;

public class PlayGameServicesWrapper : MonoBehaviour
{
    private static PlayGameServicesWrapper m_Instance;

    private readonly string clientID = "YOUR_CLIENT_ID";

    /// <summary>
    /// Looks in the cached field first, then for any such component already in the scene, and only
    /// then creates a new GameObject. Only the object created here gets DontDestroyOnLoad; a
    /// component found in the scene is not made persistent by this getter.
    /// </summary>
    public static PlayGameServicesWrapper Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = FindObjectOfType(typeof(PlayGameServicesWrapper)) as PlayGameServicesWrapper;

                if (m_Instance == null)
                {
                    GameObject go = new GameObject("_PlayGameServicesWrapper");
                    DontDestroyOnLoad(go);
                    m_Instance = go.AddComponent<PlayGameServicesWrapper>();
                }
            }
            return m_Instance;
        }
    }
    void Start()
    {
        PlayGameServices.init(clientID, true, true, true);
    }

    public void PostScore(string p_leaderboardId, int p_score)
    {
        // Names not listed fall through unchanged, so a raw leaderboard ID can also be passed
        // straight in.
        switch (p_leaderboardId)
        {
            case "Distance": p_leaderboardId = "YOUR_LEADERBOARD_ID_DISTANCE"; break;
            case "Money": p_leaderboardId = "YOUR_LEADERBOARD_ID_MONEY"; break;
            case "Time": p_leaderboardId = "YOUR_LEADERBOARD_ID_TIME"; break;
            case "Consumables": p_leaderboardId = "YOUR_LEADERBOARD_ID_CONSUMABLES"; break;
            case "Score": p_leaderboardId = "YOUR_LEADERBOARD_ID_SCORE"; break;
        }

        // Unlike the UI methods, this check does not start a new sign-in, so a score posted while
        // signed out is simply dropped.
        if (!PlayGameServices.isSignedIn())
        {
            return;
        }

        if (!string.IsNullOrEmpty(p_leaderboardId))
        {
            PlayGameServices.submitScore(p_leaderboardId, p_score);
        }
    }

    public void ShowAllLeaderboard()
    {
        if (!CheckSignedIn())
            return;

        PlayGameServices.showLeaderboards();
    }

    public void ReportAchievement(string p_achievementId, int p_numSteps, float p_percentageCompleted)
    {
        // Unlisted names pass through unchanged, while names mapped to an empty string are
        // discarded by the check below.
        switch (p_achievementId)
        {
            case "NarrowEscape": p_achievementId = "YOUR_ACHIEVEMENT_ID_NARROW_ESCAPE"; break;
            case "Brainpower": p_achievementId = "YOUR_ACHIEVEMENT_ID_BRAINPOWER"; break;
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
            case "AntiVirus": p_achievementId = "YOUR_ACHIEVEMENT_ID_ANTIVIRUS"; break;
        }

        if (string.IsNullOrEmpty(p_achievementId))
        {
            return;
        }

        if (!PlayGameServices.isSignedIn())
        {
            return;
        }

        // The percentage only chooses the branch. At 100 or more the achievement is unlocked and
        // p_numSteps is ignored. Below that, for example 40 percent with 2 steps, the achievement
        // is incremented by 2 steps.
        if (p_percentageCompleted >= 100)
        {
            PlayGameServices.unlockAchievement(p_achievementId, true);
        }
        else
        {
            PlayGameServices.incrementAchievement(p_achievementId, p_numSteps);
        }
    }

    public void ShowAchievements()
    {
        if (!CheckSignedIn())
            return;

        PlayGameServices.showAchievements();
    }

    /// <summary>
    /// Checks the signedin and attemps to reconnect if user is not signed in.
    /// </summary>
    public bool CheckSignedIn()
    {
        // Returns the status from before the reconnect attempt, so a caller skips its UI on this
        // call even if authentication succeeds afterwards.
        bool _isSigned = PlayGameServices.isSignedIn();

        if (!_isSigned)
        {
            // Calls init again with the same client ID as Start before asking the plugin to
            // authenticate.
            PlayGameServices.init(clientID, true, true, true);
            PlayGameServices.authenticate();
        }

        return _isSigned;
    }
}
