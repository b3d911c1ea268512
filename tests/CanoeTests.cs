// The canoe slalom from the menu (E03): a descent between the buoys on strokes, and one that leaves the
// path, gets penalty seconds in its result and is put back on the path.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class CanoeTests
	{
		// From GO, a downward swipe on the right (R) or left (L) half every 1.07 s.
		static string[] Strokes(string sides)
		{
			List<string> lines = new List<string> { "wait 2.4" };
			foreach (char side in sides)
			{
				string x = side == 'R' ? "700" : "260";
				lines.Add("swipe " + x + " 400 " + x + " 200 0.1");
				lines.Add("wait 0.9");
			}
			lines.Add("wait 4");
			return lines.ToArray();
		}

		[Fact]
		public void StrokesBetweenTheBuoysReachTheArrivalAndTheBronzeObjective()
		{
			using (GameRun game = GameRun.ToEvent("Canoe slalom"))
			{
				game.Do(Strokes("RLRLLRLRLLRRRLRLRLRLRRLLRLLRRLLRLLRRRLLRRL"));
				Assert.Equal(1, game.Shown("text BIG_RESCALING_MESSAGE(Clone): FINISH!"));
				Assert.Equal(0, game.Shown("+2 s"));
				Assert.True(Canoe.manager.transform.position.z > CanoeSlalomPathManager.manager.arrival.position.z);
				float time = TimeManager.manager.elapsedTime;
				Assert.InRange(time, 40f, 50f);
				AthleticEventsSetup.Result result = GameRun.Result();
				Assert.Equal(time, result.performance);
				Assert.True(result.objectiveReached);
				Assert.Equal(1, PlayerPrefs.GetInt("CANOE0"));
				Assert.Equal(time, PlayerPrefs.GetFloat("CANOE_PERSO_RECORD"));
				Assert.Equal(100 + result.credits, PlayerPrefs.GetInt("CREDITS"));
			}
		}

		[Fact]
		public void OutOfThePathEachSecondAddsTwoSecondsAndAfterFiveTheCanoeIsPutBack()
		{
			using (GameRun game = GameRun.ToEvent("Canoe slalom"))
			{
				bool crossShown = false;
				foreach (string line in Strokes("RLRLLRRRRRRRRRLRLRLRRLRLRLRLLRRLLRLRLLRLRRRLLRL"))
				{
					game.Do(line);
					crossShown |= RedCrossManager.manager.gameObject.activeSelf;
				}
				Assert.True(crossShown);
				Assert.False(RedCrossManager.manager.gameObject.activeSelf);
				Assert.Equal(5, game.Shown("text TEXT(Clone): +2 s"));
				Assert.Equal(1, game.Shown("FINISH!"));
				AthleticEventsSetup.Result result = GameRun.Result();
				Assert.Equal(TimeManager.manager.elapsedTime + 10f, result.performance, 3);
				Assert.True(result.objectiveReached);
				Assert.Equal(result.performance, PlayerPrefs.GetFloat("CANOE_PERSO_RECORD"));
			}
		}

		[Fact]
		public void ASharpTurnWhoseBankCrossesBehindItsStartLeavesTheBanksCorner()
		{
			using (GameRun game = GameRun.ToEvent("Canoe slalom"))
			{
				// a 135 degree turn 10 m after the start: the inner bank's two lines (8 m off each leg) cross behind it
				CanoeSlalomPathManager paths = CanoeSlalomPathManager.manager;
				Vector3[] turn = { Vector3.zero, new Vector3(0f, 0f, 10f), new Vector3(10f, 0f, 0f) };
				Vector3 corner = Assert.Single(paths.GetPathSide(turn, paths.curveWidthPath, 1));
				Assert.Equal(8f, corner.x, 3);
				Assert.Equal(2f - 8f * Mathf.Sqrt(2f), corner.z, 3);
				Assert.Equal(2, paths.GetPathSide(turn, paths.curveWidthPath, -1).Count);
			}
		}
	}
}
