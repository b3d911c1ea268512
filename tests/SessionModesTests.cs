// Tournament ("challenge", J05) and survival (J06) sessions from the menu, played with the gestures of
// host/tournament.txt and host/survival.txt: the chains of events, the level steps, the survival stock
// and its bonus event, the session result screen (J13) and the tournament's win test.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class SessionModesTests : WithGameServer
	{
		// The lines of host/NAME before its n-th line `stop`, split after the second "press MODE" (the
		// session has started): a game started on the first part, the rest left to play.
		static GameRun Started(string name, string stop, int n, string mode, out string[] rest)
		{
			string[] lines = GameRun.Script(name, stop, n);
			int start = Array.LastIndexOf(lines, "press " + mode) + 1;
			rest = lines.Skip(start).ToArray();
			return new GameRun(lines.Take(start).ToArray());
		}

		static string[] Shown(string text)
		{
			return Engine.Output.Where(l => l.Contains(text)).Select(l => l.Substring(l.IndexOf(text) + text.Length)).ToArray();
		}

		[Fact]
		public void ATournamentChainsSixEventsAndGoesUpALevelAfterTwo()
		{
			string[] rest;
			using (GameRun game = Started("tournament.txt", "tap 950 10", 1, "Challenge", out rest))
			{
				Assert.Equal(6, PlayerPrefs.GetInt("SESSIONNEVENTS"));
				Assert.Equal(6, GameManager.manager.listChainEvents.Distinct().Count());
				// windsurfing, then the hammer throw, each won: the session score adds their points
				int windsurf = Array.IndexOf(rest, "tap 630 10");
				game.Do(rest.Take(windsurf).ToArray());
				int first = GameRun.Result().totalPoints;
				Assert.Equal(first, PlayerPrefs.GetInt("SESSIONSCORE"));
				game.Do(rest.Skip(windsurf).ToArray());
				Assert.Equal(first + GameRun.Result().totalPoints, PlayerPrefs.GetInt("SESSIONSCORE"));
				Assert.Equal(2, PlayerPrefs.GetInt("SESSIONVICTORIES0"));
				Assert.Equal(new[] { "Event 1/6", "Event 2/6" }, Shown("text LoadingEventProgress: "));
				Assert.Equal(new[] { "Bronze level" }, Shown("text LevelNotificationText: "));

				game.Do("tap 950 10", "wait 3");
				Assert.Equal(1, GameManager.manager.Level);
				Assert.Equal("Event 3/6", Shown("text LoadingEventProgress: ").Last());
				Assert.Equal(new[] { "Bronze level", "Silver level" }, Shown("text LevelNotificationText: "));
				Assert.Equal(GameManager.manager.listChainEvents[2].sceneName, Application.loadedLevelName);
			}
		}

		[Fact]
		public void ASurvivalLosesAStockEventForEachEventLostAndGoesUpALevelAfterEachChainOfThree()
		{
			// skeet shooting and swimming won, table tennis timed out, then the 4th event's loading screen
			using (GameRun game = new GameRun(GameRun.Script("survival.txt", "prefs LEVEL", 1)))
			{
				Assert.Equal(new[] { "5", "5", "4" }, Shown("text ResultEventsStock: "));
				Assert.Equal(new[] { "-1" }, Shown("text TEXT(Clone): "));
				Assert.Equal(4, PlayerManager.manager.survivalStockEvents);
				Assert.Equal(3, GameManager.manager.Round);
				Assert.Equal(1, GameManager.manager.Level);
				Assert.Equal(new[] { "Event #1", "Event #2", "Event #3", "Event #4" }, Shown("text LoadingEventProgress: "));
				Assert.Equal(new[] { "Bronze level", "Silver level" }, Shown("text LevelNotificationText: "));
				// a new chain of three, none of them played before
				Assert.Equal(4, Shown("text LoadingEventName: ").Distinct().Count());
				Assert.Equal(3, GameManager.manager.listChainEvents.Distinct().Count());
				Assert.DoesNotContain(GameManager.manager.listChainEvents, es => es.eventHasBeenTested);
			}
		}

		[Fact]
		public void SevenVictoriesInARowGiveAStockEventBackAndAnEmptyStockEndsTheSurvival()
		{
			string[] rest;
			using (GameRun game = Started("survival.txt", "prefs SURVIVALSTOCKEVENTS ROUND LEVEL", 1, "Survival", out rest))
			{
				// as if six events had been won in a row before, one event left in the stock
				PlayerManager.manager.sessionVictoriesInARow = 6;
				PlayerManager.manager.survivalStockEvents = 1;
				game.Do(rest);   // the skeet round won: the 7th victory in a row
				Assert.Equal(2, PlayerManager.manager.survivalStockEvents);
				Assert.Equal(new[] { "2" }, Shown("text ResultEventsStock: "));
				Assert.Equal(new[] { "+1" }, Shown("text TEXT(Clone): "));
				Assert.Equal(new[] { "7 victories in a row!\\n+1 event" }, Shown("text NotificationText: "));

				// swimming and table tennis without input: two time-outs empty the stock, the session is over
				game.Do("tap 950 10", "wait 3", "press PlayButton", "wait 125", "tap 950 10", "wait 3", "press PlayButton", "wait 96");
				Assert.Equal(new[] { "2", "1", "0" }, Shown("text ResultEventsStock: "));
				game.Do("tap 950 10", "wait 4");
				Assert.Equal(2, GameManager.manager.Round);
				Assert.Equal(1, PlayerPrefs.GetInt("survival_PERSO_RECORD"));
				Assert.Equal(new[] { "Congratulations !" }, Shown("text SessionSuccessFail: "));
				Assert.Equal(new[] { "Event #2" }, Shown("text SessionTotalPts: "));
				Assert.Equal(new[] { "1 victories out of 3" }, Shown("text SessionVictories: "));
				Assert.Equal(new[] { "Max Combo\\n7 victories in a row" }, Shown("text SessionMaxCombo: "));
			}
		}

		[Fact]
		public void ATournamentWithItsPointsButAVictoryShortIsLost()
		{
			using (GameRun game = new GameRun(GameRun.ToMenu.Concat(new[] { "press PlayButton", "wait 1", "press Challenge", "press Challenge" }).ToArray()))
			{
				// the last gold event, as if the five before it had given 3 victories and 1200 points
				GameManager.manager.indexCurrEvent = 5;
				GameManager.manager.Level = 2;
				PlayerManager.manager.sessionVictories = 3;
				PlayerManager.manager.sessionScore = 1200;
				// windsurfing without input: TIME OUT, no points
				game.Do("wait 3", "press PlayButton", "wait 140");
				Assert.Equal(2, GameRun.Result().level);
				Assert.Equal(-1f, GameRun.Result().performance);

				game.Do("tap 630 10", "wait 4");
				Assert.Equal(new[] { "What a pity !" }, Shown("text SessionSuccessFail: "));
				Assert.Equal(new[] { "1200 pts" }, Shown("text SessionTotalPts: "));
				Assert.Equal(new[] { "3 victories out of 6" }, Shown("text SessionVictories: "));
				Assert.Equal(1200, PlayerPrefs.GetInt("challenge_PERSO_RECORD"));
			}
		}
	}
}
