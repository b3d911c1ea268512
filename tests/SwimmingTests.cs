// Swimming (E10) from the menu on the gestures of host/swimming.txt: finger circles swim the lengths,
// a shake at the wall turns, the last wall stops the time; circles the wrong way pause the stroke;
// a swimmer left waiting at the wall without the shake runs into the time-out.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class SwimmingTests
	{
		// From the dive to the first wall: clockwise circles around the right rotation point, 1.5 turns a second.
		static readonly string[] FirstLength = { "wait 1.6", "circle 720 200 120 -37.5 25" };

		[Fact]
		public void CirclesAndAFlipTurnSwimTwoLengthsUnderTheBronzeObjective()
		{
			using (GameRun game = GameRun.ToEvent("Swimming", "wait 1.6", "circle 720 200 120 1.5 0.99"))
			{
				Swimmer swimmer = Swimmer.manager;
				Assert.False(swimmer.canDisplayFingerTrail);   // the wrong way: the stroke pauses
				game.Do("circle 720 200 120 -37.5 25");
				Assert.Equal(50, swimmer.distanceAchieved);
				Assert.Equal(1, swimmer.nHits);
				game.Do("tilt 0 2 -1", "wait 0.19", "tilt 0 0 -1", "circle 240 200 120 37.5 25");
				Assert.Equal(2, swimmer.nHits);
				Assert.InRange(swimmer.transform.position.x, 0.9f, 1f);   // the head at the left wall
				float time = TimeManager.manager.elapsedTime;
				Assert.InRange(time, 2 * 47.5f / SwimmingVariables.manager.swimmerMaxSpeed, 70f);

				game.Do("wait 4");
				AthleticEventsSetup.Result result = GameRun.Result();
				Assert.Equal(time, result.performance);
				Assert.True(result.objectiveReached);
				Assert.Equal(1, game.Shown("text ResultResult: Result: " + AthleticEventsSetup.manager.GetRecordString(AthleticEventsSetup.RECORD.time, time)));
				Assert.Equal(time, PlayerPrefs.GetFloat("SWIMMING_PERSO_RECORD"));
				Assert.Equal(1, PlayerPrefs.GetInt("SWIMMING0"));
				Assert.Equal(100 + result.credits, PlayerPrefs.GetInt("CREDITS"));
			}
		}

		[Fact]
		public void ASwimmerWaitingAtTheWallWithoutTheShakeRunsIntoTheTimeOut()
		{
			using (GameRun game = GameRun.ToEvent("Swimming", FirstLength))
			{
				game.Do("wait 60");
				Swimmer swimmer = Swimmer.manager;
				float x = swimmer.transform.position.x;
				Assert.Equal(50, swimmer.distanceAchieved);
				Assert.True(ShakeDeviceTip.manager.gameObject.active);

				game.Do("wait 38");
				Assert.Equal(1, game.Shown("text BIG_RESCALING_MESSAGE(Clone): TIME OUT!"));
				Assert.Equal(x, swimmer.transform.position.x);
				Assert.Equal(1, swimmer.nHits);
				Assert.Equal(-1f, GameRun.Result().performance);
				Assert.False(GameRun.Result().objectiveReached);
				Assert.Equal(-1f, PlayerPrefs.GetFloat("SWIMMING_PERSO_RECORD", -1f));
				Assert.Equal(100, PlayerPrefs.GetInt("CREDITS"));
			}
		}

		[Fact]
		public void AFingerKeptDownAtTheWallForOverAMinuteLeavesTheShakeTurning()
		{
			using (GameRun game = GameRun.ToEvent("Swimming", FirstLength))
			{
				// a finger put down at the wall and kept there 70 s (2100 frames), the shake while it stays down
				Engine.SetFingers(new List<Vector2> { new Vector2(720f, 320f) });
				game.Do("wait 70", "tilt 0 2 -1", "wait 0.19", "tilt 0 0 -1");
				Engine.SetFingers(new List<Vector2>());
				Assert.Equal(-1f, Swimmer.manager.swimDir);
			}
		}
	}
}
