// Boxing (E02) from the menu: a fight won on points by guards and head taps, ended by the time limit;
// a fight without guard, whose taps are half punches, lost by KO.
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class BoxingTests
	{
		static string At(Vector3 world)
		{
			Vector3 p = Camera.main.WorldToScreenPoint(world);
			return (int)p.x + " " + (int)p.y;
		}

		// Frame by frame until the clock stops: a glove (the right one for the right side) dragged to the
		// zone of each punch as it winds up and held there, a tap on the head whenever he is open (or, without guard, every 4 s).
		static void Fight(GameRun game, bool guard)
		{
			BoxeManager boxe = BoxeManager.manager;
			BoxerOpponent opponent = boxe.opponent;
			BoxerOpponent.ATTACK_ANIM guarded = null;
			float lastTap = 0f;
			while (TimeManager.manager.isRunning || TimeManager.manager.elapsedTime == 0f)
			{
				bool ready = boxe.step == BoxeManager.STEP.defending && opponent.step != BoxerOpponent.STEP.attack2;
				BoxerOpponent.ATTACK_ANIM attack = opponent.currAttack;
				if (guard && ready && opponent.canBeBoxed && boxe.boxer.bothGlovesAreNotAttacking)
					game.Do("tap " + At(opponent.headColliderCenterWorldPos));
				else if (guard && ready && opponent.step == BoxerOpponent.STEP.attack1 && attack != guarded && !attack.canBeBoxedWhileAttacking)
				{
					guarded = attack;
					string zone = At(boxe.boxer.hitZones[attack.hitZoneIndex].pos);
					Boxer.SIDE side = attack.hitZoneIndex == 1 ? Boxer.SIDE.right : Boxer.SIDE.left;
					game.Do("swipe " + At(boxe.boxer.GetGlovePosition(Vector2.zero, side)) + " " + zone + " 0.35", "hold " + zone + " 0.5");
				}
				else if (!guard && ready && TimeManager.manager.elapsedTime > lastTap + 4f)
				{
					lastTap = TimeManager.manager.elapsedTime;
					game.Do("tap " + At(opponent.headColliderCenterWorldPos));
				}
				else
				{
					guarded = opponent.step == BoxerOpponent.STEP.attack1 ? guarded : null;
					Engine.Frame();
				}
			}
			game.Do("wait 4");
		}

		[Fact]
		public void GuardsBlockEveryPunchHeadTapsScoreAndTheTimeLimitEndsAWinOnPoints()
		{
			using (GameRun game = GameRun.ToEvent("Boxing"))
			{
				Fight(game, true);
				BoxeManager boxe = BoxeManager.manager;
				int score = boxe.scoreBoxer + (int)boxe.ptsGainedAfterStun;
				Assert.Equal(0, boxe.scoreOpponent);
				Assert.InRange(boxe.scoreBoxer, 10, 12);   // 2 a punch until the stun at the objective
				Assert.True(boxe.nHitsStun > 0);
				Assert.Equal(boxe.scoreBoxer + boxe.nHitsStun, score);
				Assert.Equal(1, game.Shown("BONUS TIME!"));
				Assert.Equal(1, game.Shown("text BIG_RESCALING_MESSAGE(Clone): Score " + score + "-0\\nFINISH!"));
				Assert.InRange(TimeManager.manager.elapsedTime, 60f, 61.5f);   // the countdown from 5 ends a second after 0 shows

				EventResultsScreen screen = (EventResultsScreen)Object.FindObjectOfType(typeof(EventResultsScreen));
				Assert.Equal(score, screen.result.performance);
				Assert.True(screen.result.objectiveReached);
				Assert.Equal(1, game.Shown("text ResultResult: Result: " + score + " pts"));
				Assert.Equal(score, PlayerPrefs.GetFloat("BOXE_PERSO_RECORD"));
				Assert.Equal(1, PlayerPrefs.GetInt("BOXE0"));
				Assert.Equal(100 + screen.result.credits, PlayerPrefs.GetInt("CREDITS"));
			}
		}

		[Fact]
		public void WithoutGuardTapsAreHalfPunchesAndHisPunchesScoreToAKnockout()
		{
			using (GameRun game = GameRun.ToEvent("Boxing"))
			{
				Fight(game, false);
				BoxeManager boxe = BoxeManager.manager;
				Assert.True(game.Shown("BoxeManager attackSuccess = False") >= 3);
				Assert.Equal(0, boxe.scoreBoxer);
				Assert.InRange(boxe.scoreOpponent, 10, 11);
				Assert.True(Boxer.manager.isKO);
				Assert.InRange(TimeManager.manager.elapsedTime, 10f, 55f);
				Assert.Equal(1, game.Shown("text BIG_RESCALING_MESSAGE(Clone): Score 0-" + boxe.scoreOpponent + "\\nLOST!"));
				Assert.Equal(0, game.Shown("FINISH!"));

				EventResultsScreen screen = (EventResultsScreen)Object.FindObjectOfType(typeof(EventResultsScreen));
				Assert.Equal(0f, screen.result.performance);
				Assert.False(screen.result.objectiveReached);
				Assert.Equal(0, PlayerPrefs.GetInt("BOXE0"));
				Assert.Equal(-1f, PlayerPrefs.GetFloat("BOXE_PERSO_RECORD", -1f));
			}
		}

		// The camera helper beside the boxing scripts, on its own: SwitchLane takes it over to the other lane.
		[Fact]
		public void AfterSwitchLaneTheFollowingCameraGoesOverToTheOtherLanesDepth()
		{
			using (GameRun game = new GameRun("wait 2"))
			{
				CameraFollowsTarget follow = new GameObject("Camera").AddComponent<CameraFollowsTarget>();
				follow.transform.position = new Vector3(0f, 2f, -10f);
				follow.target = new GameObject("Target").transform;
				follow.SendMessage("SwitchLane");
				game.Do("wait 3");
				Assert.Equal(10f, follow.transform.position.z, 2);
			}
		}
	}
}
