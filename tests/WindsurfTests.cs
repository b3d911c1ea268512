// Windsurfing from the menu (E12) on the gestures of host/windsurf.txt: a race pumped and steered through
// the buoys, jumping the waves for the time bonuses, at bronze; at silver a buoy passed on the wrong side;
// then a race left alone until the time-out.
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class WindsurfTests
	{
		// host/windsurf.txt up to the result screen of its n-th race
		static GameRun Race(int n)
		{
			return new GameRun(GameRun.Script("windsurf.txt", "tap 630 10", n));
		}

		[Fact]
		public void PumpingAndTiltSailTheCourseAndTheBonusesTakeTimeOff()
		{
			using (GameRun game = Race(1))
			{
				Assert.Equal(4, game.Shown("log EnteredRightWayTrigger"));
				Assert.Equal(3, game.Shown("log JUMPING"));
				Assert.Equal(3, game.Shown("text TEXT(Clone): -3 s"));
				Assert.Equal(9f, ((WindsurfEvent)AthleticEvent.manager).timeBonus);
				Assert.True(Windsurf.manager.transform.position.z > 680f);   // over the arrival line
				float chrono = TimeManager.manager.elapsedTime;
				Assert.InRange(chrono, 75f, 85f);
				Assert.True(Windsurf.manager.blowingDuration > 0.9f * chrono);   // the sail blown all along

				AthleticEventsSetup.Result result = GameRun.Result();
				Assert.Equal(chrono - 9f, result.performance, 3);
				Assert.True(result.objectiveReached);
				Assert.Equal(1, game.Shown("text ResultObjective: Objective reached: 90''00"));
				Assert.Equal(result.performance, PlayerPrefs.GetFloat("WINDSURF_PERSO_RECORD"));
				Assert.Equal(1, PlayerPrefs.GetInt("WINDSURF0"));
				Assert.Equal(100 + result.credits, PlayerPrefs.GetInt("CREDITS"));
			}
		}

		[Fact]
		public void ABuoyPassedOnTheWrongSideAddsSeconds()
		{
			using (GameRun game = Race(2))
			{
				Assert.Equal(1, game.Shown("log EnteredWrongWayTrigger"));
				Assert.Equal(1, game.Shown("text TEXT(Clone): +5 s"));
				Assert.Equal(9f - 5f, ((WindsurfEvent)AthleticEvent.manager).timeBonus);

				AthleticEventsSetup.Result result = GameRun.Result();
				Assert.Equal(TimeManager.manager.elapsedTime + 5f - 9f, result.performance, 3);
				Assert.True(result.objectiveReached);   // under 80 s all the same
				Assert.Equal(1, PlayerPrefs.GetInt("WINDSURF1"));
			}
		}

		[Fact]
		public void WithoutPumpingTheTimeRunsOut()
		{
			using (GameRun game = GameRun.ToEvent("Windsurfing", "wait 160"))
			{
				Assert.Equal(Vector3.zero, Windsurf.manager.transform.position);
				Assert.Equal(1, game.Shown("TIME OUT!"));
				Assert.True(Windsurf.manager.animationSurfer.IsPlaying("fail"));

				AthleticEventsSetup.Result result = GameRun.Result();
				Assert.Equal(-1f, result.performance);
				Assert.False(result.objectiveReached);
				Assert.Equal(0, PlayerPrefs.GetInt("WINDSURF0"));
			}
		}

		[Fact]
		public void AfterAPauseInThePumpingTheNextStrokeFillsTheGaugeAgain()
		{
			// pumped from GO, 8 s without pumping, then one stroke (a turn of the finger round the pump)
			using (GameRun game = GameRun.ToEvent("Windsurfing", "wait 6", "circle 512 192 100 4 2.02", "wait 8", "circle 512 192 100 1 0.49"))
			{
				Assert.True(Windsurf.manager.microHandle.matBlowingJauge.mainTextureOffset.y < -0.02f);
			}
		}
	}
}
