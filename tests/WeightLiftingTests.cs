// Weightlifting (E11) from the menu: circles around the bar (strokes across its height) raise it, then the
// tilt keeps the lifter's balance for 3 s: the time from GO is the result; leaning too far is a foul scored 0.
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class WeightLiftingTests
	{
		// A first start to Play at level 1, the lifter's start until GO, then two and a half circles a second
		// around the bar until the balance starts, then the tilts.
		static GameRun Lift(params string[] tilts)
		{
			return GameRun.ToEvent("Weightlifting", "wait 2.2", "circle 480 320 200 14.5 5.79").Do(tilts).Do("wait 5");
		}

		static AthleticEventsSetup.Result Result()
		{
			return ((EventResultsScreen)Object.FindObjectOfType(typeof(EventResultsScreen))).result;
		}

		[Fact]
		public void TheStrokesRaiseTheBarAndTheTiltHoldsTheBalanceInsideTheBronzeTime()
		{
			using (GameRun game = Lift("wait 0.59", "tilt 0 -0.25 -1", "wait 0.64", "tilt 0 0 -1"))
			{
				Assert.Equal(WeightLifter.STEP.animEnd, ((WeightLiftingEvent)AthleticEvent.manager).lifter.step);
				Assert.Equal(1, game.Shown("text BIG_RESCALING_MESSAGE(Clone): FINISH!"));
				Assert.Equal(0, game.Shown("FOUL!"));

				AthleticEventsSetup.Result result = Result();
				Assert.Equal(TimeManager.manager.elapsedTime, result.performance);
				Assert.InRange(result.performance, 8f, 10f);
				Assert.True(result.objectiveReached);
				Assert.Equal(result.performance, PlayerPrefs.GetFloat("WEIGHTLIFTING_PERSO_RECORD"));
				Assert.Equal(1, PlayerPrefs.GetInt("WEIGHTLIFTING0"));
				Assert.Equal(100 + result.credits, PlayerPrefs.GetInt("CREDITS"));
			}
		}

		[Fact]
		public void TheFingerTrailIsRedrawnInItsOneMesh()
		{
			using (GameRun game = GameRun.ToEvent("Weightlifting", "wait 2.2", "circle 480 320 200 1 0.5"))
			{
				Mesh mesh = FingerTrail.manager.filter.sharedMesh;
				Assert.True(mesh && mesh.vertices.Length > 0);
				game.Do("circle 480 320 200 1 0.5");
				Assert.Same(mesh, FingerTrail.manager.filter.sharedMesh);
			}
		}

		[Fact]
		public void TheDeviceKeptTiltedTipsTheLifterOverAFoulScoredZero()
		{
			using (GameRun game = Lift("tilt 0 -0.25 -1"))
			{
				WeightLifter lifter = ((WeightLiftingEvent)AthleticEvent.manager).lifter;
				Assert.Equal(WeightLifter.STEP.balanceFailed, lifter.step);
				Assert.Equal(1, game.Shown("text BIG_RESCALING_MESSAGE(Clone): FOUL!"));
				Assert.Equal(0, game.Shown("FINISH!"));
				Assert.Equal(0f, Result().performance);
				Assert.False(Result().objectiveReached);
				Assert.Equal(-1f, PlayerPrefs.GetFloat("WEIGHTLIFTING_PERSO_RECORD", -1f));
			}
		}
	}
}
