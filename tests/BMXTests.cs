// A BMX ride from the menu (E01): the bike rides itself over the landscape, a tilt turns it in the air;
// a flip takes time off, a bad landing is a fall that the reset delays make cost time.
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class BMXTests
	{
		// From Play, the start and GO, then the ride to the jump at 212 m (on the seeded landscape).
		static GameRun AtTheFirstBigJump()
		{
			return GameRun.ToEvent("BMX", "wait 20.27");
		}

		[Fact]
		public void ABackflipTakesTwoSecondsOffAndTheArrivalGivesTheBronzeResult()
		{
			// tilted back for a third of a second from the take-off at 272 m: one turn, landed on the wheels
			using (GameRun game = GameRun.ToEvent("BMX", "wait 25.8", "tilt 0 0.5 0", "wait 0.32", "tilt 0 0 0", "wait 44"))
			{
				BMXEvent bmx = (BMXEvent)AthleticEvent.manager;
				Assert.Equal(1, game.Shown("text TEXT(Clone): -2 s"));
				Assert.Equal(2f, bmx.bonus);
				Assert.Equal(1, BMXRider.manager.nTricks);
				Assert.Equal(1, game.Shown("FINISH!"));
				Assert.Equal(650, BMXRider.manager.distanceAchieved);

				float time = TimeManager.manager.elapsedTime - bmx.bonus;
				AthleticEventsSetup.Result result = ((EventResultsScreen)Object.FindObjectOfType(typeof(EventResultsScreen))).result;
				Assert.Equal(time, result.performance);
				Assert.InRange(time, 45f, 60f);
				Assert.True(result.objectiveReached);
				Assert.Equal(1, game.Shown("text ResultObjective: Objective reached: 60''00"));
				Assert.Equal(time, PlayerPrefs.GetFloat("BMX_PERSO_RECORD"));
				Assert.Equal(1, PlayerPrefs.GetInt("BMX0"));
				Assert.Equal(100 + result.credits, PlayerPrefs.GetInt("CREDITS"));
				// the ghost rode the 650 m at the objective's pace (60 s), held back by the bonus
				Assert.Equal(650f / 60f * time, bmx.bmxOpponent.transform.position.x, 0);
			}
		}

		[Fact]
		public void ALandingTooFarTurnedIsAFallAndTheBikeComesBackInPlaceAfterTheResetDelays()
		{
			using (GameRun game = AtTheFirstBigJump())
			{
				BMXRider rider = BMXRider.manager;
				game.Do("tilt 0 0.5 0", "wait 0.17", "tilt 0 0 0");
				for (int frame = 0; frame < 90 && rider.nFalls == 0; frame++)
					game.Do("wait 0.0333");
				Assert.Equal(1, rider.nFalls);
				Assert.Equal(BMXRider.STEP.respawning, rider.step);
				Assert.True(rider.rigidbody.isKinematic);
				Vector3 fallen = rider.transform.position;
				float clock = TimeManager.manager.elapsedTime;

				// the clock runs while the bike stays; after 1 s it is put 1 m above the ground, then blinks 1.5 s
				game.Do("wait 0.9");
				Assert.Equal(fallen, rider.transform.position);
				game.Do("wait 0.2");
				RaycastHit ground;
				rider.landscape.collider.Raycast(new Ray(rider.transform.position + Vector3.up * 20f, -Vector3.up), out ground, 100f);
				Assert.Equal(fallen.x, rider.transform.position.x);
				Assert.Equal(1f, rider.transform.position.y - ground.point.y, 2);
				Assert.Equal(BMXRider.STEP.respawning, rider.step);
				game.Do("wait 1.5");
				Assert.Equal(BMXRider.STEP.run, rider.step);
				Assert.False(rider.rigidbody.isKinematic);
				Assert.Equal(2.6f, TimeManager.manager.elapsedTime - clock, 1);
				Assert.Equal(fallen.x, rider.transform.position.x, 0);
			}
		}

		[Fact]
		public void ARideStartedAgainPutsTheArrivalFlagOnTheGroundAgain()
		{
			// the ride without input: 30 m before the arrival the flag is put on the ground
			using (GameRun game = GameRun.ToEvent("BMX", "wait 1"))
			{
				BMXRider rider = BMXRider.manager;
				Vector3 raw = rider.arrivalFlag.position;
				for (int i = 0; i < 800 && rider.arrivalFlag.position == raw; i++)
					game.Do("wait 0.1");
				Vector3 placed = rider.arrivalFlag.position;
				Assert.NotEqual(raw, placed);
				Assert.True(rider.nFalls > 0);

				// Init again; the landscape behind is gone, so the new start is put back where the ride was
				Vector3 there = rider.transform.position;
				rider.Init();
				Assert.Equal(raw, rider.arrivalFlag.position);
				Assert.Equal(0, rider.nFalls);
				rider.transform.position = there;
				game.Do("wait 2.1");
				Assert.Equal(BMXRider.STEP.run, rider.step);
				Assert.Equal(0f, (rider.arrivalFlag.position - placed).magnitude, 3);
			}
		}
	}
}
