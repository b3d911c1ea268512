// Stand-in for Prime31's GameCenterBinding: Game Center is there but no player signs in; score reports and leaderboard requests are only logged.
using UnityEngine;

public static class GameCenterBinding
{
	public static bool isGameCenterAvailable()
	{
		return true;
	}

	// No player signs in, so GameCenterManager.playerAuthenticated is never raised.
	public static void authenticateLocalPlayer()
	{
	}

	public static bool isPlayerAuthenticated()
	{
		return false;
	}

	public static void reportScore(long score, string leaderboardId)
	{
		Debug.Log("GameCenter reportScore " + score + " " + leaderboardId);
	}

	public static void showLeaderboardWithTimeScope(GameCenterLeaderboardTimeScope timeScope)
	{
		Debug.Log("GameCenter showLeaderboard " + timeScope);
	}
}
