// Jobs J16 statistics, J17 missions and achievement popups, J18 web links, from the Menu scene.
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
	public class MenuStatsTests : WithGameServer
	{
		// The item of a scroll list whose child `label` shows `text`.
		static Transform Item(UIScrollList list, string label, string text)
		{
			foreach (Transform item in list.transform)
				if (item.Find(label) && item.Find(label).GetComponent<SpriteText>().Text == text)
					return item;
			return null;
		}

		static PopupAchievement Popup(string name)
		{
			return Object.FindObjectsOfType<PopupAchievement>().FirstOrDefault(p => p.sprTxtText2.Text == name);
		}

		[Fact]
		public void StatisticsTabsShowGeneralCountriesAndEvents()
		{
			using (GameRun game = new GameRun(GameRun.ToMenu))
			{
				PlayerPrefs.SetString("PSEUDO", "TOON42");
				PlayerPrefs.SetString("WORLDRANK", "#12 / 345");
				PlayerPrefs.SetInt("GLOBALSCORE", 1234);
				PlayerPrefs.SetFloat("BMX_PERSO_RECORD", 45.5f);
				PlayerPrefs.SetFloat("JAVELIN_WORLD_RECORD", 62.3f);
				PlayerPrefs.SetInt("BMX_PERSO_LEVEL", 3);
				game.Do("press StatsButton", "wait 1");
				Assert.Equal(1, game.Shown("text StatsWorldRank: #12 / 345"));
				Assert.Equal(1, game.Shown("text StatsPseudo: TOON42"));
				Assert.Equal(1, game.Shown("text StatsScore: 1234 pts"));
				Assert.Equal(1, game.Shown("text StatsTotalMedals: 0/36"));
				Assert.Equal(1, game.Shown("text StatsCountryName: France"));

				game.Do("press StatsCountriesButton");
				Assert.Null(Object.FindObjectOfType(typeof(StatsGeneralPanel)));
				Assert.Equal(1, game.Shown("text countryName: France"));
				game.Do("press StatsCurrentCountryButton");
				Assert.True(Menu.manager.chooseCountryPopupIsDisplayed);
				game.Do("press CancelButton", "wait 1");

				game.Do("press StatsEventsButton");
				UIScrollList events = ((StatsEventsPanel)Object.FindObjectOfType(typeof(StatsEventsPanel))).scrollListEventsStats;
				Assert.Equal(14, events.Count);
				Assert.Equal("45''50", Item(events, "eventName", "BMX").Find("eventRecordPerso").GetComponent<SpriteText>().Text);
				Assert.Equal("4", Item(events, "eventName", "BMX").Find("eventSingleEventLevel").GetComponent<SpriteText>().Text);
				Assert.Equal("62.30 m", Item(events, "eventName", "Javelin").Find("eventRecordWorld").GetComponent<SpriteText>().Text);
				Assert.Equal(1, game.Shown("text eventName: Windsurfing"));

				game.Do("press StatsBackButton", "wait 1");
				Assert.Null(Object.FindObjectOfType(typeof(MenuStatistiques)));
			}
		}

		[Fact]
		public void StatisticsCountMedalsPerLevelAndCountryPointsFromPlayerPrefs()
		{
			using (GameRun game = new GameRun(GameRun.ToMenu))
			{
				PlayerPrefs.SetString("FORMER_COUNTRIES", "ESP;");
				PlayerPrefs.SetInt("BMX0", 2);
				PlayerPrefs.SetInt("BMX1", 1);
				PlayerPrefs.SetInt("JAVELIN0", 1);
				PlayerPrefs.SetInt("SWIMMING2", 3);
				PlayerPrefs.SetInt("BMXFRA0", 1);
				PlayerPrefs.SetInt("BMXFRA1", 1);
				PlayerPrefs.SetInt("JAVELINESP0", 1);
				PlayerPrefs.SetInt("FRASCORE", 250);
				PlayerPrefs.SetInt("ESPSCORE", 40);
				game.Do("press StatsButton", "wait 1");
				Assert.Equal(1, game.Shown("text StatsBronzeMedals: 2"));
				Assert.Equal(1, game.Shown("text StatsSilverMedals: 1"));
				Assert.Equal(1, game.Shown("text StatsGoldMedals: 1"));
				Assert.Equal(1, game.Shown("text StatsTotalMedals: 4/36"));

				game.Do("press StatsCountriesButton");
				UIScrollList countries = StatsCountriesPanel.manager.scrollListCountriesStats;
				Assert.Equal(2, countries.Count);
				Transform france = Item(countries, "countryName", "France"), spain = Item(countries, "countryName", "Spain");
				Assert.NotNull(france.Find("StatsCurrentCountryButton"));
				Assert.Null(spain.Find("StatsCurrentCountryButton"));
				Assert.Equal(new[] { "1", "1", "0", "250" }, new[] { "nBronze", "nSilver", "nGold", "points" }.Select(n => france.Find(n).GetComponent<SpriteText>().Text));
				Assert.Equal(new[] { "1", "0", "0", "40" }, new[] { "nBronze", "nSilver", "nGold", "points" }.Select(n => spain.Find(n).GetComponent<SpriteText>().Text));

				game.Do("press StatsEventsButton");
				Transform bmx = Item(((StatsEventsPanel)Object.FindObjectOfType(typeof(StatsEventsPanel))).scrollListEventsStats, "eventName", "BMX");
				Assert.Equal(new[] { Vector3.one, Vector3.one, Vector3.zero }, new[] { "bronzeMedal", "silverMedal", "goldMedal" }.Select(n => bmx.Find(n).localScale));
			}
		}

		[Fact]
		public void MissionsShowTheAccomplishedCountAndTheListAndAnUnlockPopsUpOnce()
		{
			using (GameRun game = new GameRun(GameRun.ToMenu))
			{
				CreditsManager.manager.credits = 350;
				AchievementManager.manager.IncreaseAccumulateAchievementProgress("MARATHON_CUMUL_42KM", 0.8f);
				game.Do("wait 1");
				CreditsManager.manager.credits = 400;
				Assert.Equal(1, game.Shown("text PopupText2: Saver"));
				Assert.Single(Object.FindObjectsOfType<PopupAchievement>());

				game.Do("press MissionsButton", "wait 1");
				Assert.Equal(1, PlayerPrefs.GetInt("MISSION_BUTTON_CLICKED"));
				Assert.Null(GameObject.Find("MissionsNewLabel"));
				Assert.Equal(1, game.Shown("text MissionsAccomplished: 1 / 46"));
				UIScrollList list = StatsMissionsPanel.manager.scrollListMissionsStats;
				Assert.Equal(47, list.Count);
				Transform saver = Item(list, "missionName", "Saver"), marathon = Item(list, "missionName", "Marathon");
				Assert.Equal("1 / 1", saver.Find("progress").GetComponent<SpriteText>().Text);
				Assert.True(saver.Find("stateOK") && !saver.Find("stateNOK"));
				Assert.Equal("0.8 / 42", marathon.Find("progress").GetComponent<SpriteText>().Text);
				Assert.True(!marathon.Find("stateOK") && marathon.Find("stateNOK"));
				Assert.Equal(1, game.Shown("text missionDescription: Cover 42 km over all the races"));
				game.Do("press MissionsBackButton", "wait 1");
				Assert.Null(Object.FindObjectOfType(typeof(MenuMissions)));
			}
		}

		[Fact]
		public void TwoUnlocksPopUpOneAfterTheOther()
		{
			using (GameRun game = new GameRun(GameRun.ToMenu))
			{
				CreditsManager.manager.credits = 1500;
				PopupAchievement first = Popup("Saver"), second = Popup("Rich");
				game.Do("wait 1.5");
				Assert.False(AchievementManager.manager.canDisplayNextPopup);
				Vector3 shown = first.transform.position, hidden = second.transform.position;
				Assert.Equal(shown + first.offsetStartPos, hidden);
				game.Do("wait 1.5");
				Assert.Equal(hidden, second.transform.position);
				game.Do("wait 1");
				Assert.True(first == null);
				Assert.NotEqual(hidden, second.transform.position);
				game.Do("wait 0.5");
				Assert.Equal(shown, second.transform.position);
				game.Do("wait 3");
				Assert.True(second == null);
				Assert.True(AchievementManager.manager.canDisplayNextPopup);
			}
		}

		[Fact]
		public void LinksOpenTheWorldChallengeAndPseudoPagesAndMoreGamesWithTheParameters()
		{
			using (GameRun game = new GameRun(GameRun.ToMenu))
			{
				string id = SystemInfo.deviceUniqueIdentifier;
				string worldChallenge = "url http://localhost/worldchallenge.php?id=" + id + "&id2=" + id;
				game.Do("press WorldChallengeButton(Clone)");
				Assert.Equal(1, game.Shown(worldChallenge + "&action=RESULTS"));
				Assert.False(AchievementManager.manager.isAchievementOver("WORLD_CHALLENGE_CLICK_ONCE"));
				try
				{
					Environment.SetEnvironmentVariable("GAME_ONLINE", "1");
					game.Do("press WorldChallengeButton(Clone)");
				}
				finally
				{
					Environment.SetEnvironmentVariable("GAME_ONLINE", null);
				}
				Assert.True(AchievementManager.manager.isAchievementOver("WORLD_CHALLENGE_CLICK_ONCE"));

				game.Do("press StatsButton", "wait 1", "press StatsModifyPseudoButton");
				Assert.Equal(1, game.Shown(worldChallenge + "&action=pseudo"));

				game.Do("press StatsBackButton", "wait 1", "press MoreGamesButton");
				string hash = Convert.ToHexStringLower(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.ASCII.GetBytes(id + "_KLOOB")));
				Assert.Equal(1, game.Shown("url http://localhost/moregames.php?pf=ANDROID&g=JO2012&v=1.0&lg=EN&id=" + id + "&id2=" + id + "&h=" + hash));
			}
		}
	}
}
