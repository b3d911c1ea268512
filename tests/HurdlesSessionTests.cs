// A single-event session of the 110 m hurdles from the menu: the run (E05, J10), the result screen
// (J11), the session going one level up or ending (J04) and the session result screen (J12).
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class HurdlesSessionTests
	{
		// A first start: France chosen, then Play, single event, the hurdles twice, Play on the loading
		// screen and the runner's start until GO.
		static GameRun AtTheStart()
		{
			return GameRun.ToEvent("110 m hurdles", "wait 2.2");
		}

		// Taps every tapWait (+ the tap's two frames), an upward swipe between two counts of taps.
		static string[] Run(float tapWait, params int[] tapsBetweenSwipes)
		{
			List<string> lines = new List<string>();
			for (int i = 0; i < tapsBetweenSwipes.Length; i++)
			{
				if (i > 0)
					lines.Add("swipe 700 200 700 400 0.1");
				for (int n = 0; n < tapsBetweenSwipes[i]; n++)
					lines.AddRange(new string[] { "tap 700 200", "wait " + tapWait.ToString(CultureInfo.InvariantCulture) });
			}
			return lines.ToArray();
		}

		// 5 taps a second and a swipe 2 to 3 m before each hurdle: bronze at level 0 (objective 18 s).
		static readonly string[] bronzeRun = Run(0.133f, 10, 6, 5, 6, 6, 6, 6, 7, 6, 7, 13);

		// The hurdles of the runner's lane, in order.
		static Hurdle[] Hurdles()
		{
			return Object.FindObjectsOfType(typeof(Hurdle)).Cast<Hurdle>().Where(h => h.transform.position.z == 0f)
				.OrderBy(h => h.transform.position.x).ToArray();
		}

		static float TimeOf(GameRun game, string text)
		{
			string line = Engine.Output.Last(l => l.Contains(text));
			return float.Parse(line.Substring(1, line.IndexOf(']') - 1), CultureInfo.InvariantCulture);
		}

		[Fact]
		public void TapsRunSwipesJumpAHitHurdleFallsAndSlowsAndTheArrivalStopsTheTime()
		{
			using (GameRun game = AtTheStart())
			{
				Assert.Equal(1, game.Shown("text BIG_RESCALING_MESSAGE(Clone): GO!"));
				Hurdle second = Hurdles()[1];
				float before = 0f, after = 0f;
				bool slideTip = false;
				// no swipe at the second hurdle
				foreach (string line in Run(0.133f, 10, 14, 7, 7, 6, 6, 7, 6, 7, 13))
				{
					bool wasHit = second.hasBeenHit;
					float speed = Runner110Hurdles.manager.relSpeed;
					game.Do(line);
					if (!wasHit && second.hasBeenHit) { before = speed; after = Runner110Hurdles.manager.relSpeed; slideTip = SlidingForthFingerTip.manager.gameObject.activeSelf; }
				}
				Assert.True(after < before - 0.1f);
				Assert.True(slideTip);   // an early hurdle hit: the swipe-up tip
				game.Do("wait 1");
				Assert.Equal(1, HurdlesManager.manager.nHurdlesHit);
				Assert.Equal(9, HurdlesManager.manager.nHurdlesJumped);
				Assert.False(second.collider.enabled);
				Assert.Equal(274f, second.transform.localEulerAngles.z, 1);

				Assert.Equal(1, game.Shown("text BIG_RESCALING_MESSAGE(Clone): FINISH!"));
				Assert.False(TimeManager.manager.isRunning);
				float time = TimeManager.manager.elapsedTime;
				Assert.Equal(TimeOf(game, "FINISH!") - TimeOf(game, "GO!"), time, 1);
				Assert.InRange(time, 16f, 18f);
				Assert.Equal("text PerfTimeSeconds: " + (int)time, Engine.Output.Last(l => l.Contains("PerfTimeSeconds")).Substring(9));
				// the cents shown at each frame are those of the seconds shown, as on the result screen
				Assert.Equal(0, game.Shown("text PerfTimeCents: 100"));
				Assert.EndsWith("''" + Engine.Output.Last(l => l.Contains("PerfTimeCents")).Substring(29),
					AthleticEventsSetup.manager.GetRecordString(AthleticEventsSetup.RECORD.time, time));
				Assert.Equal("text Achieved: 400", Engine.Output.Last(l => l.Contains("text Achieved")).Substring(9));
			}
		}

		[Fact]
		public void OnADeviceWithADecimalCommaTheRunnerTakesItsSetup()
		{
			using (GameRun game = new GameRun(GameRun.ToMenu))
			{
				GameRun.InCulture("fr-FR", () => game.Do("press PlayButton", "wait 1", "press SingleEvent", "press SingleEvent", "wait 1",
					"press 110 m hurdles", "press 110 m hurdles", "wait 3"));
				Assert.Equal(1.1f, HurdlesVariables.manager.booster1Coef1);   // HurdlesVariables.xml: 1.1
			}
		}

		[Fact]
		public void TheResultScreenShowsTheTimeObjectivePointsAndCreditsAndAWinGoesOneLevelUp()
		{
			using (GameRun game = AtTheStart())
			{
				game.Do(bronzeRun);
				game.Do("wait 4");
				EventResultsScreen screen = (EventResultsScreen)Object.FindObjectOfType(typeof(EventResultsScreen));
				AthleticEventsSetup.Result result = screen.result;
				float time = TimeManager.manager.elapsedTime;
				Assert.Equal(time, result.performance);
				Assert.True(result.objectiveReached);
				Assert.Equal(50 + 50 + 100 + result.bonusPts, result.totalPoints);   // record, first bronze, objective, bonus
				Assert.True(result.bonusPts > 0);
				Assert.Equal(Mathf.CeilToInt(0.1f * result.totalPoints), result.credits);

				string shown = AthleticEventsSetup.manager.GetRecordString(AthleticEventsSetup.RECORD.time, time);
				Assert.Equal(1, game.Shown("text ResultResult: Result: " + shown));
				Assert.Equal(1, game.Shown("text ResultObjective: Objective reached: 18''00"));
				Assert.Equal(1, game.Shown("text ResultTotalPts: " + result.totalPoints + " pts"));
				Assert.Equal(1, game.Shown("text ResultCredits: + " + result.credits + " credits"));

				Assert.Equal(100 + result.credits, PlayerPrefs.GetInt("CREDITS"));
				Assert.Equal(1, PlayerPrefs.GetInt("HURDLES0"));
				Assert.Equal(0, PlayerPrefs.GetInt("HURDLES_PERSO_LEVEL"));
				Assert.Equal(time, PlayerPrefs.GetFloat("HURDLES_PERSO_RECORD"));
				Assert.Equal(result.totalPoints, PlayerPrefs.GetInt("GLOBALSCORE"));

				game.Do("tap 950 10", "wait 1");
				Assert.Equal(1, PlayerPrefs.GetInt("LEVEL"));
				Assert.Equal(1, game.Shown("text LoadingEventProgress: Lvl 2"));
				Assert.Equal(1, game.Shown("text LoadingObjective: Run in under 16''00"));
				Assert.Equal(1, game.Shown("text LoadingPersoRecord: " + shown));
				Assert.Equal(2, game.Shown("scene Hurdles"));
			}
		}

		[Fact]
		public void ATooSlowRunEndsTheSessionWhoseHomeGoesBackToTheEventList()
		{
			using (GameRun game = AtTheStart())
			{
				game.Do(Run(0.2f, 91));   // under 4 taps a second and no swipe: every hurdle down
				game.Do("wait 4");
				Assert.Equal(10, HurdlesManager.manager.nHurdlesHit);
				Assert.InRange(TimeManager.manager.elapsedTime, 18.5f, 40f);
				Assert.Equal(1, game.Shown("text ResultObjective: Objective not reached: 18''00"));
				Assert.Equal(1, game.Shown("text ResultTotalPts: 60 pts"));   // record and objective not reached
				Assert.Equal(106, PlayerPrefs.GetInt("CREDITS"));
				Assert.Equal(0, PlayerPrefs.GetInt("HURDLES0"));

				game.Do("tap 950 10", "wait 1");
				Assert.NotNull(Object.FindObjectOfType(typeof(EventSessionScreen)));
				Assert.Equal(1, game.Shown("text SessionSuccessFail: What a pity !"));
				Assert.Equal(1, game.Shown("text SessionModeName: 110 m hurdles"));
				Assert.Equal(1, game.Shown("GameCenter reportScore 60 JO2012LB1"));

				game.Do("press SessionHomeButton", "wait 1");
				Assert.Equal("Menu", Application.loadedLevelName);
				Assert.NotNull(Object.FindObjectOfType(typeof(MenuSingleEvent)));
			}
		}

		[Fact]
		public void WithoutInputTheCountdownEndsTheEventByTimeoutAndReplayStartsAgain()
		{
			using (GameRun game = AtTheStart())
			{
				game.Do("wait 34");
				Assert.Equal(0, game.Shown("text CountDownText"));
				game.Do("wait 10");
				Assert.Equal(1, game.Shown("text CountDownText: 5"));
				Assert.Equal(1, game.Shown("text CountDownText: 0"));
				Assert.Equal(1, game.Shown("text BIG_RESCALING_MESSAGE(Clone): TIME OUT!"));
				Assert.Equal(0, game.Shown("FINISH!"));
				Assert.True(Runner110Hurdles.manager.distanceAchieved < 400);

				EventResultsScreen screen = (EventResultsScreen)Object.FindObjectOfType(typeof(EventResultsScreen));
				Assert.Equal(-1f, screen.result.performance);
				Assert.Equal(1, game.Shown("text ResultCredits: + 0 credits"));
				Assert.Equal(100, PlayerPrefs.GetInt("CREDITS"));
				Assert.Equal(-1f, PlayerPrefs.GetFloat("HURDLES_PERSO_RECORD", -1f));

				game.Do("tap 950 10", "wait 1", "press SessionReplayButton", "wait 2");
				Assert.Equal(0, PlayerPrefs.GetInt("LEVEL"));
				Assert.Equal(2, game.Shown("text LoadingEventProgress: Lvl 1"));
				Assert.Equal(2, game.Shown("scene Hurdles"));
				Assert.True(EventLoadingScreen.manager.buttonPlay.gameObject.activeInHierarchy);
			}
		}

		// The hurdles laid again by Init, as for a new run: those of both lanes replace the earlier ones.
		[Fact]
		public void InitedAgainTheHurdlesOfBothLanesReplaceTheEarlierOnes()
		{
			using (GameRun game = AtTheStart())
			{
				HurdlesManager.manager.Init();
				game.Do("wait 0.1");
				Assert.Equal(10, Hurdles().Length);
				Assert.Equal(20, Object.FindObjectsOfType(typeof(Hurdle)).Length);
			}
		}
	}
}
