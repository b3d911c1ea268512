// The game modes popup and the single-event list (J03), through the Menu scene.
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class MenuGameModesTests : WithGameServer
	{
		static Transform EventItem(string eventName)
		{
			foreach (UIButton b in Object.FindObjectsOfType(typeof(UIButton)))
			{
				AthleticEventsSetup.EventSetup es = b.Data as AthleticEventsSetup.EventSetup;
				if (es != null && es.eventName == eventName)
					return b.transform.parent;
			}
			return null;
		}

		[Fact]
		public void AModeShowsItsRecordsThenSingleEventOpensTheListWhereAnEventShowsItsLevel()
		{
			using (GameRun game = GameRun.With(() => { PlayerPrefs.SetInt("survival_PERSO_RECORD", 6); PlayerPrefs.SetInt("HURDLES_PERSO_LEVEL", 2); }, "wait 2"))
			{
				game.Do("press PlayButton", "wait 1", "press Survival");
				Assert.Equal(1, game.Shown("text GameModeTitle: Mode Survival :"));
				Assert.Equal(1, game.Shown("text RecordPersoValue: 7"));

				game.Do("press SingleEvent");
				Assert.Equal(1, game.Shown("text GameModeTitle: Mode Single event :"));
				Assert.False(MenuGameModes.manager.recordPersoGO.activeSelf);
				Assert.Null(Object.FindObjectOfType(typeof(MenuSingleEvent)));

				game.Do("press SingleEvent", "wait 1");
				MenuSingleEvent list = (MenuSingleEvent)Object.FindObjectOfType(typeof(MenuSingleEvent));
				Assert.NotNull(list);
				Assert.Equal(12, list.scrollListEventsTop.Count + list.scrollListEventsBottom.Count);

				game.Do("press 110 m hurdles");
				Assert.Equal(1, game.Shown("text EventName: 110 m hurdles"));
				Assert.Equal(1, game.Shown("text EventLevelValue: 3"));
				Assert.Equal("Menu", Application.loadedLevelName);

				game.Do("press CountryFlagButton");
				Assert.NotNull(Object.FindObjectOfType(typeof(MenuChooseCountry)));
			}
		}

		[Fact]
		public void AnEventItemShowsOnlyTheMedalsWonAtLeastOnce()
		{
			using (GameRun game = GameRun.With(() => { PlayerPrefs.SetInt("HURDLES1", 2); PlayerPrefs.SetInt("HURDLES0", 0); }, "wait 2"))
			{
				game.Do("press PlayButton", "wait 1", "press SingleEvent", "press SingleEvent", "wait 1");
				Transform hurdles = EventItem("HURDLES");
				Assert.False(hurdles.Find("bronzeMedal").gameObject.activeSelf);
				Assert.True(hurdles.Find("silverMedal").gameObject.activeSelf);
				Assert.False(hurdles.Find("goldMedal").gameObject.activeSelf);
				Transform bmx = EventItem("BMX");
				Assert.False(bmx.Find("bronzeMedal").gameObject.activeSelf || bmx.Find("silverMedal").gameObject.activeSelf || bmx.Find("goldMedal").gameObject.activeSelf);
			}
		}

		[Fact]
		public void WithTheFirstCountryChoiceCancelledTheModesOpenWithoutACountry()
		{
			using (GameRun game = new GameRun("wait 2", "press CancelButton", "press PlayButton", "wait 1"))
			{
				Assert.Equal("", PlayerManager.manager.currentCountry);
				Assert.Null(CountryManager.manager.GetCountry(""));
				Assert.Equal(1, game.Shown("text GameModeTitle: Mode Tournament :"));
				Assert.Equal(0, game.Shown("exception"));
			}
		}
	}
}
