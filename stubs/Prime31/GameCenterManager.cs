// Stand-in for Prime31's GameCenterManager: the Game Center events the game listens to.
using System;

public static class GameCenterManager
{
	public static event Action playerAuthenticated;
}
