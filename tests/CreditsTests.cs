// Buy credits (J8, J9, J11, J13) and Game Center (J14): the Android window opened from the market, the
// billing stand-in's cancellation, a purchase made to succeed by the test, the sign-in and the leaderboard.
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class CreditsTests
	{
		static GameRun BuyCreditsFromTheMarket()
		{
			return new GameRun(GameRun.ToMenu).Do("press MarketButton", "wait 1", "press MarketCreditsButton", "wait 1");
		}

		[Fact]
		public void AProductPressIsCancelledByTheStoreAndTheWindowCanBuyAgain()
		{
			using (GameRun game = BuyCreditsFromTheMarket())
			{
				game.Do("press BuyCredits3Button", "wait 0.5");
				Assert.Equal(1, game.Shown("text BuyCreditsMessage(Clone): Adding the credits to your stack..."));
				Assert.False(MenuBuyCreditsANDROID.manager.backButton.activeSelf);
				game.Do("wait 1");
				Assert.Equal(1, game.Shown("log PurchaseCanceled: jo2012.credits3"));
				Assert.Equal(1, game.Shown("text BuyCreditsMessage(Clone): An error occurred."));
				Assert.True(MenuBuyCreditsANDROID.manager.backButton.activeSelf);
				Assert.Equal(100, PlayerPrefs.GetInt("CREDITS"));
				Assert.Equal(0, PlayerPrefs.GetInt("NO_MORE_PUBS"));
				game.Do("wait 3", "press BuyCredits3Button");
				Assert.Equal(2, game.Shown("text BuyCreditsMessage(Clone): Adding the credits to your stack..."));
			}
		}

		[Fact]
		public void ASucceededPurchaseAddsTheProductsChipsTracksItAndEndsTheAds()
		{
			using (GameRun game = BuyCreditsFromTheMarket())
			{
				game.Do("press BuyCredits2Button");
				IABAndroidManager.TestPurchaseSucceeded("jo2012.credits2");
				game.Do("wait 2");
				Assert.Equal(600, PlayerPrefs.GetInt("CREDITS"));
				Assert.Equal(1, PlayerPrefs.GetInt("INAPP_jo2012.credits2"));
				Assert.Equal(1, game.Shown("text BuyCreditsCredits: 600"));
				Assert.Equal(1, game.Shown("text MarketCredits: 600"));
				Assert.Equal(1, game.Shown("text BuyCreditsMessage(Clone): 500 credits have been added to your stack!"));
				Assert.Equal(0, game.Shown("An error occurred"));
				Assert.Equal(1, PlayerPrefs.GetInt("NO_MORE_PUBS"));
			}
		}

		[Fact]
		public void GameCenterSignsInReportsTheGlobalScoreAndTheMenuButtonShowsTheLeaderboard()
		{
			using (GameRun game = GameRun.With(() => PlayerPrefs.SetInt("GLOBALSCORE", 1234), "wait 2"))
			{
				Assert.Equal(1, game.Shown("GameCenter reportScore 1234 JO2012LB1"));
				game.Do("press GameCenterButton(Clone)");
				Assert.Equal(1, game.Shown("GameCenter showLeaderboard AllTime"));
			}
		}
	}
}
