// Table tennis from the menu (E08) on the gestures of host/pingpong.txt: a match won at bronze on drags
// and swipes, ended by the time limit; then at level 2 a match whose balls are all missed, lost.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class PingPongTests
	{
		// host/pingpong.txt up to its taps-th "tap 950 10" (the result screen of the taps-th match)
		static string[] Script(int taps)
		{
			return GameRun.Script("pingpong.txt", "tap 950 10", taps);
		}

		[Fact]
		public void ReturnsAndFastShotsWinTheMatchWhichTheTimeLimitEnds()
		{
			using (GameRun game = new GameRun(Script(1)))
			{
				Assert.Equal(5, PingPongManager.manager.scorePlayer);
				Assert.Equal(1, PingPongManager.manager.scoreEnemy);   // the one ball let by
				Assert.Equal(1, game.Shown("Score 5-1\\nBONUS TIME!"));
				Assert.InRange(TimeManager.manager.elapsedTime, 90f, 91.5f);   // the countdown to the 90 s limit
				Assert.Equal(1, game.Shown("Score 5-1\\nFINISH!"));

				AthleticEventsSetup.Result result = GameRun.Result();
				Assert.Equal(5f, result.performance);
				Assert.True(result.objectiveReached);
				Assert.Equal(50 + 50 + 100, result.totalPoints);   // record, first bronze, objective
				Assert.Equal(1, game.Shown("text ResultObjective: Objective reached: 5 pts"));
				Assert.Equal(100 + result.credits, PlayerPrefs.GetInt("CREDITS"));
				Assert.Equal(5f, PlayerPrefs.GetFloat("PINGPONG_PERSO_RECORD"));
				Assert.Equal(1, PlayerPrefs.GetInt("PINGPONG0"));
			}
		}

		[Fact]
		public void MissedBallsArePointsForTheOpponentWhoWinsTheMatchAhead()
		{
			using (GameRun game = new GameRun(Script(2)))
			{
				Assert.Equal(0, PingPongManager.manager.scorePlayer);
				Assert.Equal(7, PingPongManager.manager.scoreEnemy);
				Assert.Equal(1, game.Shown("Score 0-7\\nLOST!"));
				Assert.True(TimeManager.manager.elapsedTime < 120f - 5f);   // before the countdown
				Assert.Equal(1, game.Shown("text CountDownText: 5"));   // the first match's only

				AthleticEventsSetup.Result result = GameRun.Result();
				Assert.Equal(0f, result.performance);
				Assert.False(result.objectiveReached);
				Assert.Equal(1, game.Shown("text ResultObjective: Objective not reached: 7 pts"));
				Assert.Equal(5f, PlayerPrefs.GetFloat("PINGPONG_PERSO_RECORD"));
				Assert.Equal(0, PlayerPrefs.GetInt("PINGPONG1"));
			}
		}
	}
}
