// Stand-in for the Play Game Services plug-in's GPGLeaderboardTimeScope, written for this port: the
// span of scores a leaderboard shows.
public enum GPGLeaderboardTimeScope
{
	AllTime
}
