// The javelin (E06) from the menu: a throw on a swipe, its distance and result screen; the foul.
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class JavelinTests : WithGameServer
	{
		// A first start to the javelin's Play, the run-up and GO, then a swipe 3 m before the foul line.
		static GameRun Throw(string swipe)
		{
			return GameRun.ToEvent("Javelin", "wait 4.6", swipe, "wait 8");
		}

		[Fact]
		public void ASwipeAt45DegreesThrowsTheJavelinPastTheObjectiveArcAndScoresItsDistance()
		{
			using (GameRun game = Throw("swipe 300 200 590 490 0.19"))
			{
				Javelin javelin = JavelinThrower.manager.javelin;
				float line = JavelinThrowerFieldManager.manager.refPosition.x;
				Assert.True(javelin.rigidbody.isKinematic);   // its tip stuck in the ground
				Assert.InRange(javelin.transform.position.y, 0f, 1.3f);
				float performance = GameRun.Result().performance;
				Assert.Equal(javelin.performance, performance);
				Assert.InRange(performance, 60f, 70f);
				// measured at the impact that the ray along the javelin finds on the ground, ahead of its middle
				Assert.InRange(performance - (javelin.transform.position.x - line), 0.1f, 1.3f);
				Assert.True(GameRun.Result().objectiveReached);
				Assert.Equal(1, game.Shown("text ResultResult: Result: " + performance.ToString("0.00") + " m"));

				// the objective's arc lies 60 m past the foul line
				Material record = JavelinThrowerFieldManager.manager.lineMaterialRecord;
				float[] arc = Object.FindObjectsOfType(typeof(MeshRenderer)).Cast<MeshRenderer>().Where(r => r.sharedMaterial == record).Select(r => r.transform.position.x - line).ToArray();
				Assert.NotEmpty(arc);
				Assert.All(arc, x => Assert.InRange(x, 59.9f, 60.1f));

				Assert.Equal(performance, PlayerPrefs.GetFloat("JAVELIN_PERSO_RECORD"));
				Assert.Equal(1, PlayerPrefs.GetInt("JAVELIN0"));
				Assert.Equal(100 + GameRun.Result().credits, PlayerPrefs.GetInt("CREDITS"));
			}
		}

		[Fact]
		public void ASwipeTooShortThrowsNothingAndRunningOverTheLineIsAFoulScoredZero()
		{
			using (GameRun game = Throw("swipe 300 200 330 230 0.1"))
			{
				Assert.False(JavelinThrower.manager.javelinHasBeenThrown);
				Assert.Equal(JavelinThrower.STEP.failed, JavelinThrower.manager.step);
				Assert.Equal(1, game.Shown("text BIG_RESCALING_MESSAGE(Clone): FOUL!"));
				Assert.Equal(0f, GameRun.Result().performance);
				Assert.False(GameRun.Result().objectiveReached);
				Assert.Equal(1, game.Shown("text ResultObjective: Objective not reached: 60.00 m"));
				Assert.Equal(-1f, PlayerPrefs.GetFloat("JAVELIN_PERSO_RECORD"));
				Assert.Equal(0, PlayerPrefs.GetInt("JAVELIN0"));
			}
		}

		// The event's objects inited again after a throw, as for a new attempt.
		[Fact]
		public void InitedAgainAfterAThrowTheChickenRunsOffAgainAtItsOwnSpeed()
		{
			using (GameRun game = Throw("swipe 300 200 590 490 0.19"))
			{
				JavelinChicken chicken = ((JavelinThrowEvent)AthleticEvent.manager).chicken;
				chicken.Init();
				float x = chicken.transform.position.x;
				Engine.Frame();
				Assert.Equal(JavelinVariables.manager.chickenSpeedRun * Time.deltaTime, chicken.transform.position.x - x, 4);
			}
		}

		[Fact]
		public void InitedAgainAfterAThrowTheThrowerRunsUpAgainAndWaitsForANewSwipe()
		{
			using (GameRun game = Throw("swipe 300 200 590 490 0.19"))
			{
				JavelinThrower thrower = JavelinThrower.manager;
				thrower.Init();
				game.Do("wait 3");
				Assert.Equal(JavelinThrower.STEP.run, thrower.step);
				Assert.False(thrower.javelinHasBeenThrown);
			}
		}

		// The camera's depth on the first frame that it follows the javelin (it keeps its start depth until then).
		static float FollowDepth(Transform camera)
		{
			for (int frame = 0; frame < 300 && camera.position.z == -10f; frame++)
				Engine.Frame();
			return camera.position.z;
		}

		[Fact]
		public void InitedAgainTheCameraFollowsTheNextThrowFromTheDepthOfItsOwnAngle()
		{
			using (GameRun game = GameRun.ToEvent("Javelin", "wait 4.6", "swipe 300 200 590 367 0.19"))
			{
				JavelinCameraFollowsTarget camera = JavelinThrower.manager.cameraFollowsTarget;
				FollowDepth(camera.transform);   // a flatter first throw
				game.Do("wait 8");
				camera.Init();
				JavelinThrower.manager.Init();
				game.Do("wait 4.5", "swipe 300 200 590 490 0.19");
				// at 45 degrees, halfway between 20 m away from the javelin and the start's 10 m
				Assert.Equal(-15f, FollowDepth(camera.transform), 2);
			}
		}
	}
}
