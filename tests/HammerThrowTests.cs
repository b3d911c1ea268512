// The hammer throw (E04) from the menu: finger circles spin the thrower up, the lift releases the
// hammer, its landing gives the distance; the fouls (outside the sector, past the circle) and the time-out.
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class HammerThrowTests
	{
		// A first start through single event to the hammer throw's Play, the thrower's start until GO,
		// then circles clockwise around the thrower (two turns a second), the lift, the flight and the result.
		static GameRun Throw(string turns, string seconds)
		{
			return GameRun.ToEvent("Hammer throw", "wait 2.2", "circle 480 320 120 -" + turns + " " + seconds, "wait 7");
		}

		[Fact]
		public void CirclesSpinTheThrowerUpAndTheHammerLandsPastTheBronzeObjective()
		{
			using (GameRun game = Throw("5.8", "2.9"))
			{
				HammerThrowerHammer hammer = ((HammerThrowEvent)AthleticEvent.manager).hammer;
				Assert.False(hammer.rigidbody.isKinematic);
				Vector3 landing = GameObject.Find("MOLE_HOLE(Clone)").transform.position;   // dug where the ball landed
				Assert.Equal(new Vector2(landing.x, landing.z).magnitude, hammer.Performance, 1);
				Assert.Equal(0, game.Shown("FOUL!"));

				AthleticEventsSetup.Result result = GameRun.Result();
				Assert.Equal(hammer.Performance, result.performance);
				Assert.InRange(result.performance, 60f, 70f);
				Assert.True(result.objectiveReached);
				Assert.Equal(1, game.Shown("text ResultResult: Result: " + AthleticEventsSetup.manager.GetRecordString(AthleticEventsSetup.RECORD.distance, result.performance)));
				Assert.Equal(result.performance, PlayerPrefs.GetFloat("HAMMERTHROW_PERSO_RECORD"));
				Assert.Equal(1, PlayerPrefs.GetInt("HAMMERTHROW0"));
				Assert.Equal(100 + result.credits, PlayerPrefs.GetInt("CREDITS"));

				game.Do("tap 950 10", "wait 1");
				Assert.Equal(1, game.Shown("text LoadingObjective: Throw beyond 70.0 m"));
			}
		}

		[Fact]
		public void AHammerLandingOutsideTheSectorIsAFoulScoredZero()
		{
			using (GameRun game = Throw("6", "3"))
			{
				HammerThrowerHammer hammer = ((HammerThrowEvent)AthleticEvent.manager).hammer;
				Assert.False(HammerThrowerFieldManager.manager.ContainsPoint(hammer.Boulet.position));
				Assert.True(hammer.Performance > 60f);
				Assert.Equal(1, game.Shown("text BIG_RESCALING_MESSAGE(Clone): FOUL!"));
				Assert.Equal(0f, GameRun.Result().performance);
				Assert.False(GameRun.Result().objectiveReached);
				Assert.Equal(-1f, PlayerPrefs.GetFloat("HAMMERTHROW_PERSO_RECORD", -1f));
			}
		}

		[Fact]
		public void SpinningPastTheCircleBeforeTheReleaseIsAFoul()
		{
			using (GameRun game = Throw("10", "5"))
			{
				Assert.Equal(HammerThrower.STEP.failed, HammerThrower.manager.step);
				Assert.True(HammerThrower.manager.transform.position.x - HammerThrower.manager.startPosTransf.position.x > HammerThrowVariables.manager.throwerMaxMoveDist);
				Assert.Equal(1, game.Shown("text BIG_RESCALING_MESSAGE(Clone): FOUL!"));
				Assert.Equal(0f, GameRun.Result().performance);
				Assert.Equal(-1f, PlayerPrefs.GetFloat("HAMMERTHROW_PERSO_RECORD", -1f));
			}
		}

		[Fact]
		public void TheTimeOutEndsTheEventAndRefusesALateThrow()
		{
			using (GameRun game = GameRun.ToEvent("Hammer throw", "wait 2.2", "wait 59", "circle 480 320 120 -5 2.5", "wait 4"))
			{
				Assert.Equal(1, game.Shown("text BIG_RESCALING_MESSAGE(Clone): TIME OUT!"));
				Assert.True(((HammerThrowEvent)AthleticEvent.manager).hammer.rigidbody.isKinematic);
				Assert.Equal(0, game.Shown("FOUL!"));
				Assert.Equal(-1f, GameRun.Result().performance);
				Assert.Equal(100, PlayerPrefs.GetInt("CREDITS"));
			}
		}
	}
}
