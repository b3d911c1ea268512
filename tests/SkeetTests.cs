// Skeet shooting (E09) from the menu: taps on the clays break them, one point each, and the time limit
// ends the round at the score; taps that lag behind the clays only spend cartridges.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class SkeetTests
	{
		// Frame by frame from GO: each of the next `clays` clays, as it crosses the screen's middle, gets a
		// tap where it was `lag` seconds before; then the round's 60 s and the result screen.
		static GameRun Round(int clays, float lag)
		{
			GameRun game = GameRun.ToEvent("Skeet shooting");
			Camera cameraGUI = GameObject.Find("CameraGUI").camera;
			List<Rigidbody> shot = new List<Rigidbody>();
			while (shot.Count < clays)
			{
				game.Do("wait 0.02");
				foreach (Rigidbody clay in Object.FindObjectsOfType(typeof(Rigidbody)))
					if (!shot.Contains(clay) && Mathf.Abs(clay.position.x) < 1f)
					{
						shot.Add(clay);
						Vector3 p = cameraGUI.WorldToScreenPoint(clay.position - clay.velocity * lag);
						game.Do("tap " + (int)p.x + " " + (int)p.y);
						break;
					}
			}
			return game.Do("wait " + (65f - TimeManager.manager.elapsedTime));
		}

		[Fact]
		public void TapsOnTheClaysScoreAndTheTimeLimitEndsTheRoundAtBronze()
		{
			using (GameRun game = Round(6, 0f))
			{
				Assert.Equal(6, ((SkeetEvent)AthleticEvent.manager).shooter.score);
				Assert.Equal(1, game.Shown("text CountDownText: 0"));
				Assert.Equal(1, game.Shown("Score 6\\nFINISH!"));

				AthleticEventsSetup.Result result = GameRun.Result();
				Assert.Equal(6f, result.performance);
				Assert.True(result.objectiveReached);
				Assert.Equal(1, game.Shown("text ResultObjective: Objective reached: 5 pts"));
				Assert.Equal(100 + result.credits, PlayerPrefs.GetInt("CREDITS"));
				Assert.Equal(6f, PlayerPrefs.GetFloat("SKEET_PERSO_RECORD"));
				Assert.Equal(1, PlayerPrefs.GetInt("SKEET0"));
			}
		}

		[Fact]
		public void TapsBehindTheClaysMissAndTheRoundEndsBelowTheObjective()
		{
			using (GameRun game = Round(6, 0.3f))
			{
				Assert.Equal(0, ((SkeetEvent)AthleticEvent.manager).shooter.score);
				Assert.Equal(1, game.Shown("Score 0\\nFINISH!"));

				AthleticEventsSetup.Result result = GameRun.Result();
				Assert.Equal(0f, result.performance);
				Assert.False(result.objectiveReached);
				Assert.Equal(1, game.Shown("text ResultObjective: Objective not reached: 5 pts"));
				Assert.Equal(0, PlayerPrefs.GetInt("SKEET0"));
			}
		}
	}
}
