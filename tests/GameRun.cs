using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	// The tests of a class that plays or lists the javelin, whose media the game server brings: the server up
	// for each test, as the host starts it.
	public abstract class WithGameServer : IDisposable
	{
		protected WithGameServer() { Host.Servers.StartGameServer(); }
		public void Dispose() { Host.Servers.Stop(); }
	}

	// One start of the game from the host, on a fresh data folder (PlayerPrefs, caches).
	public sealed class GameRun : IDisposable
	{
		public readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

		// The first start's country choice (France), then the menu.
		public static readonly string[] ToMenu = { "wait 2", "press F", "press France", "press OkButton", "wait 1" };

		// A first start, France chosen, then Play, single event, the event's name twice (its list item shows
		// the event, then starts the session) and Play on the event's loading screen.
		public static GameRun ToEvent(string eventLabel, params string[] script)
		{
			return new GameRun("wait 2", "press F", "press France", "press OkButton", "press PlayButton", "wait 1",
				"press SingleEvent", "press SingleEvent", "wait 1", "press " + eventLabel, "press " + eventLabel, "wait 3",
				"press PlayButton").Do(script);
		}

		// The lines of host/NAME before its n-th line `stop` (the result screen's tap of the n-th event).
		public static string[] Script(string name, string stop, int n)
		{
			string dir = AppContext.BaseDirectory;
			while (!File.Exists(Path.Combine(dir, "host", name)))
				dir = Path.GetDirectoryName(dir);
			return File.ReadAllLines(Path.Combine(dir, "host", name)).TakeWhile(line => line != stop || --n > 0).ToArray();
		}

		// A game started once with France chosen and the given PlayerPrefs, then started again.
		public static GameRun With(Action prefs, params string[] script)
		{
			GameRun game = new GameRun("wait 1");
			PlayerPrefs.SetString("COUNTRY", "FRA");
			prefs();
			return game.Restart(script);
		}

		// The steps run on a device whose number format is the culture's (the engine starts each run invariant).
		public static void InCulture(string culture, Action steps)
		{
			CultureInfo before = CultureInfo.CurrentCulture;
			CultureInfo.CurrentCulture = new CultureInfo(culture);
			try { steps(); }
			finally { CultureInfo.CurrentCulture = before; }
		}

		public GameRun(params string[] script)
		{
			Directory.CreateDirectory(dataPath);
			Host.Player.Boot(dataPath);
			Do(script);
		}

		public GameRun Do(params string[] script)
		{
			foreach (string line in script)
				Host.Player.Do(line);
			return this;
		}

		// A second start of the game on the same data folder.
		public GameRun Restart(params string[] script)
		{
			Host.Player.Boot(dataPath);
			return Do(script);
		}

		// What the event's result screen shows.
		public static AthleticEventsSetup.Result Result()
		{
			return ((EventResultsScreen)UnityEngine.Object.FindObjectOfType(typeof(EventResultsScreen))).result;
		}

		public int Shown(string text)
		{
			return Engine.Output.Count(l => l.Contains(text));
		}

		public void Dispose()
		{
			Environment.SetEnvironmentVariable("GAME_LANGUAGE", null);
			Directory.Delete(dataPath, true);
		}
	}
}
