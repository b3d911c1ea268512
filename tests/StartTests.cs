using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class StartTests
	{
		[Fact]
		public void FirstStartReachesTheMenuAndOpensTheCountryChooser()
		{
			using (GameRun game = new GameRun("wait 2"))
			{
				Assert.Equal("Menu", Application.loadedLevelName);
				Assert.Equal(1, game.Shown("scene Menu"));
				Assert.True(LANG.manager && CountryManager.manager && AchievementManager.manager && PlayerManager.manager);
				Assert.True(CountryManager.manager.listCountries.Count > 11);
				Assert.NotNull(Object.FindObjectOfType(typeof(MenuChooseCountry)));
			}
		}

		[Fact]
		public void ChosenCountryIsKeptAndTheNextStartGoesStraightToTheMenu()
		{
			using (GameRun game = new GameRun("wait 2", "press F", "press France", "press OkButton"))
			{
				Assert.Equal("FRA", PlayerPrefs.GetString("COUNTRY"));
				Assert.Null(Object.FindObjectOfType(typeof(MenuChooseCountry)));
				game.Restart("wait 2");
				Assert.Equal("Menu", Application.loadedLevelName);
				Assert.Null(Object.FindObjectOfType(typeof(MenuChooseCountry)));
			}
		}

		[Fact]
		public void AnEleventhNewCountryIsRefusedButAFormerOneIsTaken()
		{
			using (GameRun game = new GameRun("wait 1"))
			{
				PlayerPrefs.SetString("FORMER_COUNTRIES", "ARG;AUS;AUT;BEL;BRA;CAN;CHN;DEN;ESP;FIN;");
				game.Restart("wait 2", "press F", "press France", "press OkButton");
				Assert.Equal(1, game.Shown("You can't support more than 10 countries"));
				Assert.Equal("", PlayerPrefs.GetString("COUNTRY"));
				game.Do("press Finland", "press OkButton");
				Assert.Equal("FIN", PlayerPrefs.GetString("COUNTRY"));
			}
		}

		// A boot manager waking a second time (scene 0 loaded again): the first one stays the manager.
		[Fact]
		public void ASecondBootManagerLeavesTheFirstInPlace()
		{
			using (GameRun game = new GameRun(GameRun.ToMenu))
			{
				GameModesManager modes = GameModesManager.manager;
				GlobalMediaManager media = GlobalMediaManager.manager;
				Object.Instantiate(modes.gameObject);
				Object.Instantiate(media.gameObject);
				game.Do("wait 0.1");
				Assert.True(modes && modes == GameModesManager.manager);
				Assert.Single(Object.FindObjectsOfType(typeof(GameModesManager)));
				Assert.Equal("Survival", modes.GetGameModeTitle(GameModesManager.GAME_MODES.survival));
				Assert.True(media && media == GlobalMediaManager.manager);
				Assert.Single(Object.FindObjectsOfType(typeof(GlobalMediaManager)));
				Assert.NotNull(media.GetMedia("LEVEL_NOTIFICATION"));
			}
		}

		// The events' setup (AthleticEventsSetup.xml) read again, as at a first start, on a device whose decimal
		// separator is a comma (the engine starts each run in the invariant culture).
		[Fact]
		public void ADeviceWithADecimalCommaReadsTheEventsSetupAndPostsItsRecordsWithDots()
		{
			using (GameRun game = new GameRun(GameRun.ToMenu))
			{
				AthleticEventsSetup boot = AthleticEventsSetup.manager;
				string post = null;
				GameRun.InCulture("fr-FR", () =>
				{
					PlayerPrefs.DeleteKey("HAMMERTHROW_REFBESTRECORD");
					AthleticEventsSetup.manager = null;
					Object.Instantiate(boot.gameObject);
					PlayerManager.manager.SetPersonalEventRecord("HAMMERTHROW", 62.5f);
					post = PlayerManager.manager.GetPlayerScoresAndPerfsXML();
				});
				Assert.NotSame(boot, AthleticEventsSetup.manager);
				Assert.Equal(86.74f, AthleticEventsSetup.manager.GetEventRefBestRecord("HAMMERTHROW"));
				Assert.Contains("record=\"62.5\"", post);
			}
		}
	}
}
