// Stand-in for Prime31's GameCenterBinding: Game Center is there and signs in a local player when asked; score reports and leaderboards shown are printed.
using UnityEngine;

public static class GameCenterBinding
{
	static bool authenticated;

	public static bool isGameCenterAvailable()
	{
		return true;
	}

	// The local player signs in at once: GameCenterManager.playerAuthenticated is raised.
	public static void authenticateLocalPlayer()
	{
		authenticated = true;
		Debug.Log("GameCenter local player authenticated");
		GameCenterManager.RaisePlayerAuthenticated();
	}

	public static bool isPlayerAuthenticated()
	{
		return authenticated;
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
