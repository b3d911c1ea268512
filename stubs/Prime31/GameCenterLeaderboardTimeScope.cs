// Stand-in for Prime31's GameCenterLeaderboardTimeScope: the time span a leaderboard shows.
public enum GameCenterLeaderboardTimeScope
{
	Today,
	Week,
	AllTime
}
