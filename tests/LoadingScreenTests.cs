// The event loading screen (J07), its booster and potion bought with credits (J08) and its pause
// menu (J09): from the menu, single event, the 110 m hurdles.
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class LoadingScreenTests
	{
		// A game started once with France chosen and the given PlayerPrefs, then from "Menu":
		// Play, single event twice, the hurdles twice, and the time the event scene takes to load.
		static GameRun HurdlesLoadingScreen(System.Action prefs)
		{
			return GameRun.With(prefs, "wait 2", "press PlayButton", "wait 1", "press SingleEvent", "press SingleEvent", "wait 1",
				"press 110 m hurdles", "press 110 m hurdles", "wait 2");
		}

		[Fact]
		public void TheLoadingScreenShowsTheEventItsRecordsLevelAndObjectiveLoadsTheSceneAndShowsPlay()
		{
			using (GameRun game = HurdlesLoadingScreen(() => { PlayerPrefs.SetFloat("HURDLES_PERSO_RECORD", 16.5f); PlayerPrefs.SetFloat("HURDLES_WORLD_RECORD", 13.25f); }))
			{
				Assert.Equal(1, game.Shown("text LoadingEventName: 110 m hurdles"));
				Assert.Equal(1, game.Shown("text LoadingPersoRecord: 16''50"));
				Assert.Equal(1, game.Shown("text LoadingWorldRecord: 13''25"));
				Assert.Equal(1, game.Shown("text LoadingEventProgress: Lvl 1"));
				Assert.Equal(1, game.Shown("text LoadingObjective: Run in under 18''00"));
				Assert.Equal("Hurdles", Application.loadedLevelName);
				Assert.NotNull(MediaManager.manager.GetMedia("BOOSTER_LOADING_SCREEN"));
				Assert.True(EventLoadingScreen.manager.buttonPlay.gameObject.activeInHierarchy);
				Assert.True(EventLoadingScreen.manager.medalsGO[0].activeSelf);
				Assert.Equal(0, PlayerPrefs.GetInt("BOOST"));
			}
		}

		[Fact]
		public void BoostWithTooFewCreditsOpensTheStoreThenBuysTheBoosterAndThePotion()
		{
			using (GameRun game = HurdlesLoadingScreen(() => PlayerPrefs.SetInt("CREDITS", 30)))
			{
				game.Do("press BoostButton", "wait 0.5");
				Assert.NotNull(Object.FindObjectOfType(typeof(MenuPause)));
				Assert.NotNull(Object.FindObjectOfType(typeof(MenuBuyCreditsANDROID)));
				Assert.Equal(0, PlayerPrefs.GetInt("BOOST"));

				IABAndroidManager.TestPurchaseSucceeded("jo2012.credits1");
				Assert.Equal(1, game.Shown("text PauseCredits: 230"));
				game.Do("press BuyCreditsBackButton", "press PauseBackButton", "wait 0.5");

				game.Do("press BoostButton", "wait 3");
				Assert.Equal(180, PlayerPrefs.GetInt("CREDITS"));
				Assert.Equal(1, PlayerPrefs.GetInt("BOOST"));
				Assert.Equal(1, game.Shown("text BoostText3: Potion"));

				game.Do("press BoostButton", "wait 1");
				Assert.Equal(130, PlayerPrefs.GetInt("CREDITS"));
				Assert.Equal(2, PlayerPrefs.GetInt("BOOST"));
				Assert.NotNull(Object.FindObjectOfType(typeof(DrinkPotionManager)));
				Assert.Equal(1, game.Shown("text TEXT(Clone): Skip"));

				game.Do("tap 480 320", "wait 0.5");
				Assert.Null(Object.FindObjectOfType(typeof(DrinkPotionManager)));
				Assert.NotNull(GameObject.Find("POTION_BOOSTER_FIOLE(Clone)"));
				Assert.Equal(1, game.Shown("130 credits left"));
			}
		}

		[Fact]
		public void PauseShowsTheTipAndCreditsTogglesMusicAndSoundAndHomeOpensTheEventList()
		{
			using (GameRun game = HurdlesLoadingScreen(() => { }))
			{
				game.Do("press PauseButton", "wait 0.5");
				Assert.Equal(1, game.Shown("text PauseTip: Tap fast to run.\\nSwipe up to jump over the hurdles."));
				Assert.Equal(1, game.Shown("text PauseCredits: 100"));
				Assert.False(EventLoadingScreen.manager.buttonPlay.gameObject.activeInHierarchy);

				game.Do("press PauseMusicButton", "press PauseSoundButton");
				Assert.Equal(0, PlayerPrefs.GetInt("MUSIC"));
				Assert.Equal(0, PlayerPrefs.GetInt("SOUNDS"));
				Assert.False(EventLoadingScreen.manager.audio.isPlaying);
				Assert.Equal("OFF", MenuPause.manager.musicToggleButton.StateName);

				game.Do("press PauseHomeButton", "wait 1");
				Assert.Equal("Menu", Application.loadedLevelName);
				Assert.Null(Object.FindObjectOfType(typeof(EventLoadingScreen)));
				Assert.NotNull(Object.FindObjectOfType(typeof(MenuSingleEvent)));
				Assert.Equal(0, PlayerPrefs.GetInt("OPENCHOOSEEVENT"));
			}
		}
	}
}
