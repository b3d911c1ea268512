using System;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class RulesTests
	{
		[Fact]
		public void LanguageFollowsTheSystemAndTextsTakeTheirArguments()
		{
			using (GameRun game = new GameRun("wait 1"))
			{
				Assert.Equal(LANG.LANGUAGE.EN, LANG.manager.lang);
				AthleticEventsSetup.EventSetup weights = AthleticEventsSetup.manager.GetEventSetup("WEIGHTLIFTING");
				string english = AthleticEventsSetup.manager.GetObjectiveString(weights, 1);
				Assert.DoesNotContain("{", english);
				Assert.Equal("NO_SUCH_KEY", LANG.manager.TEXT("NO_SUCH_KEY"));

				Environment.SetEnvironmentVariable("GAME_LANGUAGE", "French");
				game.Restart("wait 1");
				Assert.Equal(LANG.LANGUAGE.FR, LANG.manager.lang);
				Assert.NotEqual(english, AthleticEventsSetup.manager.GetObjectiveString(weights, 1));
				Assert.Contains("Finlande", CountryManager.manager.listCountries.ConvertAll(c => c.name));
			}
		}

		[Fact]
		public void AchievementsUnlockAtTheirLimitAndStayUnlocked()
		{
			using (GameRun game = new GameRun("wait 1"))
			{
				AchievementManager a = AchievementManager.manager;
				a.IncreaseAccumulateAchievementProgress("MARATHON_CUMUL_42KM", 41.5f);
				Assert.False(a.isAchievementOver("MARATHON_CUMUL_42KM"));
				a.IncreaseAccumulateAchievementProgress("MARATHON_CUMUL_42KM", 0.8f);
				Assert.True(a.isAchievementOver("MARATHON_CUMUL_42KM"));

				CreditsManager.manager.credits = 400;
				Assert.True(a.isAchievementOver("CREDITS1"));
				CreditsManager.manager.credits = 100;
				Assert.True(a.isAchievementOver("CREDITS1"));
				Assert.False(a.isAchievementOver("CREDITS2"));

				game.Restart("wait 1");
				Assert.True(AchievementManager.manager.isAchievementOver("CREDITS1"));
				Assert.Equal(42.3f, AchievementManager.manager.GetAccumulateAchievementProgress("MARATHON_CUMUL_42KM"), 3);
			}
		}

		// The pulse of a time or score text (SpriteRescaleLoop), started again halfway through its swing.
		[Fact]
		public void APulseStartedAgainHalfwayEndsAtTheTextsOwnScale()
		{
			using (GameRun game = new GameRun("wait 1"))
			{
				SpriteRescaleLoop pulse = new GameObject("PerfTime").AddComponent<SpriteRescaleLoop>();
				pulse.durationAnimLoop = 0.5f;
				pulse.targetScaleCoef = 1.25f;
				pulse.disableAfterAnimation = true;
				pulse.Animate();
				game.Do("wait 0.1");
				pulse.Animate();
				game.Do("wait 1");
				Assert.Equal(Vector3.one, pulse.transform.localScale);
			}
		}
	}
}
