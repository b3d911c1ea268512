// Stand-in for Prime31's GameCenterManager: the Game Center events the game listens to.
using System;
using UnityEngine;

public static class GameCenterManager
{
	public static event Action playerAuthenticated;

	// The handlers of a game that has quit (a new start in the same process) went with it: only live ones are called.
	internal static void RaisePlayerAuthenticated()
	{
		if (playerAuthenticated == null)
			return;
		foreach (Action handler in playerAuthenticated.GetInvocationList())
			if (!(handler.Target is UnityEngine.Object) || (UnityEngine.Object)handler.Target)
				handler();
	}
}
