// The pole vault (E07) from the menu: a drag on the jumper bends the pole, letting go throws him; the
// height where he enters the trigger over the bar is the result; knocking the bar off is a foul.
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class PoleVaultTests
	{
		// A first start to the pole vault's Play (bar at 4.50 m), GO, then a drag from the jumper 1 s after GO.
		static GameRun Jump(string drag)
		{
			return GameRun.ToEvent("Pole vault", "wait 3.9", drag, "wait 5");
		}

		[Fact]
		public void ALongDragThrowsTheJumperOverTheBarAndScoresTheHeightWhereHeCrossesIt()
		{
			using (GameRun game = Jump("swipe 426 299 330 195 0.79"))
			{
				PoleVaultJumper jumper = PoleVaultManager.manager.jumper;
				Assert.True(PoleVaultSuccessCollider.manager.jumperEnteredCollider);
				Assert.True(PoleVaultBarManager.manager.barStillInPlace);
				Assert.Equal(PoleVaultManager.STEP.animEnd, PoleVaultManager.manager.step);
				float performance = GameRun.Result().performance;
				Assert.Equal(jumper.Performance, performance);
				Assert.InRange(performance, 5.2f, 5.7f);
				Assert.True(GameRun.Result().objectiveReached);
				Assert.Equal(1, game.Shown("text ResultResult: Result: " + performance.ToString("0.00") + " m"));
				Assert.Equal(performance, PlayerPrefs.GetFloat("POLEVAULT_PERSO_RECORD"));
				Assert.Equal(1, PlayerPrefs.GetInt("POLEVAULT0"));
				Assert.Equal(100 + GameRun.Result().credits, PlayerPrefs.GetInt("CREDITS"));
			}
		}

		[Fact]
		public void AShorterDragReachesTheBarKnocksItOffAndIsAFoulScoredZero()
		{
			using (GameRun game = Jump("swipe 426 299 348 205 0.79"))
			{
				Assert.True(PoleVaultManager.manager.jumper.touchedTheBar);
				Assert.False(PoleVaultBarManager.manager.barStillInPlace);
				Assert.InRange(PoleVaultBarManager.manager.bar.position.y, 0.8f, 1f);   // on the pit's mat
				Assert.Equal(1, game.Shown("text BIG_RESCALING_MESSAGE(Clone): FOUL!"));
				Assert.Equal(0f, GameRun.Result().performance);
				Assert.False(GameRun.Result().objectiveReached);
				Assert.Equal(1, game.Shown("text ResultObjective: Objective not reached: 4.50 m"));
				Assert.Equal(-1f, PlayerPrefs.GetFloat("POLEVAULT_PERSO_RECORD"));
				Assert.Equal(0, PlayerPrefs.GetInt("POLEVAULT0"));
			}
		}

		// Inited again after a jump, as for a new attempt: the pole that fell is held again where the jumper takes it.
		[Fact]
		public void InitedAgainAfterAJumpThePoleIsHeldAgainAndNoLongerFalls()
		{
			using (GameRun game = Jump("swipe 426 299 330 195 0.79"))
			{
				PoleVaultPole pole = PoleVaultManager.manager.pole;
				Assert.False(pole.rigidbody.isKinematic);
				PoleVaultManager.manager.Init();
				game.Do("wait 1");
				Assert.True(pole.rigidbody.isKinematic);
				Assert.True(pole.collider.isTrigger);
				Assert.Equal(Vector3.zero, pole.transform.localPosition);   // at the pivot on the jumper
			}
		}
	}
}
