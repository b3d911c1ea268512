// Jobs J13 options, J14 help pages, J15 market, from the Menu scene.
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class MenuOptionsTests
	{
		// The help page shown: HelpPage1..3.
		static string Page()
		{
			MenuHelp help = (MenuHelp)Object.FindObjectOfType(typeof(MenuHelp));
			foreach (Transform t in help.transform)
				if (t.name.StartsWith("HelpPage"))
					return t.name.Replace("(Clone)", "");
			return null;
		}

		[Fact]
		public void OptionsTogglesKeepSoundAndMusicAndStopTheMenuMusic()
		{
			using (GameRun game = new GameRun(GameRun.ToMenu).Do("press OptionsButton", "wait 1"))
			{
				AudioSource music = Menu.manager.audio;
				Assert.True(music.isPlaying);
				Assert.Equal(1, game.Shown("text OptionsVersion: 1.0"));
				game.Do("press OptionsSoundButton", "press OptionsMusicButton");
				Assert.Equal(0, PlayerPrefs.GetInt("SOUNDS"));
				Assert.Equal(0, PlayerPrefs.GetInt("MUSIC"));
				Assert.False(music.isPlaying);
				Assert.Equal("OFF", MenuOptions.manager.musicToggleButton.StateName);
				game.Do("press OptionsMusicButton");
				Assert.Equal(1, PlayerPrefs.GetInt("MUSIC"));
				Assert.True(music.isPlaying);
			}
		}

		[Fact]
		public void HelpOpensFromOptionsTurnsPagesAndCloses()
		{
			using (GameRun game = new GameRun(GameRun.ToMenu).Do("press OptionsButton", "wait 1", "press OptionsHelpButton", "wait 1"))
			{
				Assert.Equal("HelpPage1", Page());
				game.Do("press HelpRightButton");
				Assert.Equal("HelpPage2", Page());
				Assert.Equal(1, game.Shown("text HelpPageText: Each event has its own gestures"));
				game.Do("press HelpBackButton", "wait 1");
				Assert.Null(Object.FindObjectOfType(typeof(MenuHelp)));
				Assert.NotNull(Object.FindObjectOfType(typeof(MenuOptions)));
			}
		}

		[Fact]
		public void HelpPagesWrapAround()
		{
			using (GameRun game = new GameRun(GameRun.ToMenu).Do("press OptionsButton", "wait 1", "press OptionsHelpButton", "wait 1"))
			{
				game.Do("press HelpLeftButton");
				Assert.Equal("HelpPage3", Page());
				game.Do("press HelpRightButton");
				Assert.Equal("HelpPage1", Page());
			}
		}

		[Fact]
		public void MarketShowsCreditsAndBoosterCostAndOpensBuyCredits()
		{
			using (GameRun game = new GameRun(GameRun.ToMenu))
			{
				CreditsManager.manager.credits = 240;
				StoreKitANDROIDCustomManager.manager.BoostCost = 70;
				game.Do("press MarketButton", "wait 1");
				Assert.Equal(1, game.Shown("text MarketCredits: 240"));
				Assert.Equal(1, game.Shown("text MarketBoosterInstructions: Before an event, spend 70 credits for a booster"));
				game.Do("press MarketCreditsButton", "wait 1");
				Assert.True(Menu.manager.menuBuyCreditsIsDisplayed);
				Assert.Equal(1, game.Shown("text BuyCreditsCredits: 240"));
			}
		}
	}
}
