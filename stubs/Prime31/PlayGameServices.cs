// Stand-in for the Play Game Services plug-in's PlayGameServices, written for this port. There is no
// sign-in service here: the player stays signed out until a test calls SignIn. Every call but the
// isSignedIn question is recorded in calls, as "method(arguments)".
using System.Collections.Generic;

public static class PlayGameServices
{
	static bool s_signedIn;

	#region Stand-in control
	/// <summary>
	/// The calls made so far, oldest first.
	/// </summary>
	public static readonly List<string> calls = new List<string>();

	public static void SignIn()
	{
		s_signedIn = true;
	}

	/// <summary>
	/// Signed out, no calls recorded.
	/// </summary>
	public static void Reset()
	{
		s_signedIn = false;
		calls.Clear();
	}
	#endregion

	static void Record(string p_method, params object[] p_args)
	{
		calls.Add(p_method + "(" + string.Join(", ", p_args) + ")");
	}

	public static void init(string p_clientId, bool p_option1, bool p_option2, bool p_option3)
	{
		Record("init", p_clientId, p_option1, p_option2, p_option3);
	}

	public static void authenticate()
	{
		Record("authenticate");
	}

	public static bool isSignedIn()
	{
		return s_signedIn;
	}

	public static void submitScore(string p_leaderboardId, int p_score)
	{
		Record("submitScore", p_leaderboardId, p_score);
	}

	public static void loadScoresForLeaderboard(string p_leaderboardId, GPGLeaderboardTimeScope p_timeScope, bool p_option1, bool p_option2)
	{
		Record("loadScoresForLeaderboard", p_leaderboardId, p_timeScope, p_option1, p_option2);
	}

	public static void showLeaderboards()
	{
		Record("showLeaderboards");
	}

	public static void showLeaderboard(string p_leaderboardId, GPGLeaderboardTimeScope p_timeScope)
	{
		Record("showLeaderboard", p_leaderboardId, p_timeScope);
	}

	public static void showAchievements()
	{
		Record("showAchievements");
	}

	public static void incrementAchievement(string p_achievementId, int p_numSteps)
	{
		Record("incrementAchievement", p_achievementId, p_numSteps);
	}

	public static void unlockAchievement(string p_achievementId, bool p_option)
	{
		Record("unlockAchievement", p_achievementId, p_option);
	}
}
