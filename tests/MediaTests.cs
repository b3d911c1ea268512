// The downloaded media (J23) and the records sync (J24), against the game server stand-in that the host starts
// (stubs/Servers/GameServer.cs): the javelin's bundle, two devices' records, a start with the server down.
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class MediaTests : WithGameServer
	{
		// A first start to the javelin's Play, the run-up and GO, a swipe, its result; then the script.
		static GameRun Throw(string swipe, params string[] script)
		{
			return GameRun.ToEvent("Javelin", "wait 4.6", swipe, "wait 8").Do(script);
		}

		[Fact]
		public void TheJavelinsBundleIsDownloadedAtStartAndItsLoadingScreenLoadsTheMediaFromTheFile()
		{
			using (GameRun game = GameRun.ToEvent("Javelin"))
			{
				AthleticEventsSetup.EventSetup javelin = AthleticEventsSetup.manager.GetEventSetup("JAVELIN");
				Assert.False(javelin.mediaIsInResources);
				Assert.True(javelin.eventIsAvailable);
				Assert.True(File.Exists(Path.Combine(game.dataPath, "JAVELIN_MEDIA.assetbundle")));
				Assert.Equal("AssetBundles/JAVELIN_MEDIA", javelin.mediaAssetBundle.name);
				Assert.Equal("JAVELIN_MEDIA(Clone)", MediaManager.manager.name);
				Assert.Equal(1, game.Shown("bundle file://" + game.dataPath + "/JAVELIN_MEDIA.assetbundle: AssetBundles/JAVELIN_MEDIA"));
				game.Do("wait 1");
				Assert.True(JavelinThrower.manager.transform.position.x > 0f);   // the run-up has started
			}
		}

		[Fact]
		public void TwoDevicesPostTheirRecordsAndTheMenusShowTheBestRecordAndTheRankTheServerComputed()
		{
			float best;
			// the first device: 64.7 m at level 1, a short throw at level 2 ends the session, its records posted
			using (GameRun first = Throw("swipe 300 200 590 490 0.19", "tap 950 10", "wait 1", "press PlayButton", "wait 4.6", "swipe 300 200 510 410 0.19", "wait 8", "tap 950 10", "wait 1"))
			{
				best = PlayerPrefs.GetFloat("JAVELIN_PERSO_RECORD");
				Assert.Equal("#1 / 1", PlayerPrefs.GetString("WORLDRANK"));
				Assert.Equal(best, PlayerPrefs.GetFloat("JAVELIN_WORLD_RECORD"));
				// started again, the device takes the server's config, which it kept, and so where to post
				first.Restart("wait 2");
				Assert.StartsWith(Host.Servers.MediaURL.Replace("media", ""), MediaAssetBundleManagement.manager.ActionsBaseUrl);
			}
			// another device (data folder): a short throw ends its session; the world record is the first one's
			using (GameRun second = Throw("swipe 300 200 510 410 0.19", "tap 950 10", "wait 1", "press SessionHomeButton", "wait 1", "press StatsButton", "wait 1"))
			{
				Assert.True(PlayerPrefs.GetFloat("JAVELIN_PERSO_RECORD") < best);
				Assert.Equal(best, PlayerPrefs.GetFloat("JAVELIN_WORLD_RECORD"));
				Assert.Equal(0, PlayerPrefs.GetInt("JAVELIN_WORLD_LEVEL"));
				Assert.Equal(1, second.Shown("text StatsWorldRank: #2 / 2"));
				Assert.Equal(1, second.Shown("text StatsPseudo: TOON2"));
			}
		}

		// France, Britain, Spain, Italy chosen, then Britain again: an empty entry among the former countries
		[Fact]
		public void ThePostedScoreOfEachCountryIsItsOwn()
		{
			using (GameRun game = GameRun.With(() => { PlayerPrefs.SetString("COUNTRY", "GBR"); PlayerPrefs.SetString("FORMER_COUNTRIES", "ITA;ESP;;FRA;;"); PlayerPrefs.SetInt("FRASCORE", 300); }, "wait 2"))
			{
				Assert.Contains("ctry=\"FRA\" score=\"300\"", PlayerManager.manager.GetPlayerScoresAndPerfsXML());
			}
		}

		[Fact]
		public void AJavelinBundleGoneSinceTheStartTakesItsLoadingScreenBackToTheEventList()
		{
			using (GameRun game = new GameRun(GameRun.ToMenu))
			{
				File.Delete(Path.Combine(game.dataPath, "JAVELIN_MEDIA.assetbundle"));
				game.Do("press PlayButton", "wait 1", "press SingleEvent", "press SingleEvent", "wait 1", "press Javelin", "press Javelin", "wait 3");
				Assert.Equal("Menu", Application.loadedLevelName);
				Assert.False(EventLoadingScreen.manager);
				Assert.NotNull(Object.FindObjectOfType(typeof(MenuSingleEvent)));
			}
		}

		[Fact]
		public void WithTheServerDownTheStartReachesTheMenuAndTheJavelinIsUnavailable()
		{
			Host.Servers.Stop();
			using (GameRun game = new GameRun(GameRun.ToMenu).Do("press PlayButton", "wait 1", "press SingleEvent", "press SingleEvent", "wait 1"))
			{
				Assert.Equal("Menu", Application.loadedLevelName);
				Assert.False(AthleticEventsSetup.manager.GetEventSetup("JAVELIN").eventIsAvailable);
				game.Do("press Javelin");
				Assert.Equal(1, game.Shown("no button Javelin"));
			}
		}
	}
}
