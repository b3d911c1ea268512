using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The ads, against the ad server stand-in that the host starts (stubs/Servers/AdServer.cs, its Ads/ads.xml).
	public sealed class AdsTests : IDisposable
	{
		public AdsTests() { Host.Servers.Start(); }
		public void Dispose() { Host.Servers.Stop(); }

		[Fact]
		public void TheSplashShowsTheAdForItsDisplayTimeThenTheMenu()
		{
			using (GameRun game = new GameRun("wait 1"))
			{
				Assert.Equal("Intersticiel", Application.loadedLevelName);
				Assert.True(AdManager.manager.adIntersticiel.currAdInfo.isOK);
				Assert.Equal(1, game.Shown("gui texture 960x640 at 0,0 960x640"));
				game.Do("wait 1");
				Assert.Equal("Menu", Application.loadedLevelName);
			}
		}

		[Fact]
		public void AMenuAdIsDrawnMovesTheMissionsButtonOpensItsPageAndIsRefreshed()
		{
			using (GameRun game = new GameRun(GameRun.ToMenu))
			{
				Ad main = AdManager.manager.GetAd("AD_MENU_MAIN");
				Texture first = main.currAdInfo.pixAD;
				Assert.True(main.currAdInfo.isOK);
				Assert.Equal(Menu.manager.missionButtonYPosIfPub, Menu.manager.missionButtonGO.transform.position.y);
				game.Do("tap 480 40");
				Assert.Equal(new[] { "http://www.example.com/shoes" }, Engine.OpenedUrls);
				game.Do("wait 20");
				Assert.NotSame(first, main.currAdInfo.pixAD);
				Assert.EndsWith("/pix/banner_cap.png", main.currAdInfo.pixURL);
			}
		}

		[Fact]
		public void PicturesAreCachedWithTheirDateAndOldOnesErasedAfterTheSplash()
		{
			using (GameRun game = new GameRun("wait 1"))
			{
				string splash = Path.Combine(game.dataPath, "splash_stadium.png");
				Assert.True(File.Exists(splash));
				Assert.Equal(DateTime.UtcNow.ToString("yyyyMMdd"), PlayerPrefs.GetString("splash_stadium"));
				PlayerPrefs.SetString("splash_stadium", "20000101");
				game.Restart("wait 1");
				Assert.False(File.Exists(splash) || PlayerPrefs.HasKey("splash_stadium"));
				Assert.True(File.Exists(Path.Combine(game.dataPath, "banner_shoes.png")));
			}
		}

		[Fact]
		public void TheHurdlesBillboardShowsTheAdAndATapOnItOpensItsPage()
		{
			using (GameRun game = GameRun.ToEvent("110 m hurdles", "wait 1"))
			{
				Renderer billboard = GameObject.Find("Billboard").renderer;
				Assert.True(billboard.enabled);
				Assert.Same(AdManager.manager.GetAd("AD_PUB").currAdInfo.pixAD, billboard.sharedMaterials[0].mainTexture);
				game.Do("tap 480 466");
				Assert.Equal(new[] { "http://www.example.com/watch" }, Engine.OpenedUrls);
			}
		}

		[Fact]
		public void AfterAPurchaseTheNextStartShowsNoAdAndGoesStraightOn()
		{
			using (GameRun game = new GameRun(GameRun.ToMenu))
			{
				AdManager.manager.SendMessage("NoMorePubs");   // as MenuBuyCreditsANDROID.PurchaseSuccessful does
				game.Restart("wait 0.2");
				Assert.Equal("Menu", Application.loadedLevelName);
				Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(Ad)));
				Assert.Equal(0, game.Shown("gui texture"));
			}
		}

		[Fact]
		public void WithTheServerStoppedTheStartStillReachesTheMenu()
		{
			Host.Servers.Stop();
			using (GameRun game = new GameRun("wait 0.5"))
			{
				Assert.Equal(1, game.Shown("Ad AD_INTERSTICIEL failed"));
				Assert.Equal("Menu", Application.loadedLevelName);
			}
		}

		[Fact]
		public void WithAServerTooSlowToAnswerTheSplashTimeOutGoesOnToTheMenu()
		{
			// a server that takes the request and does not answer
			System.Net.Sockets.TcpListener slow = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
			slow.Start();
			Environment.SetEnvironmentVariable("GAME_AD_SERVER", "http://127.0.0.1:" + ((System.Net.IPEndPoint)slow.LocalEndpoint).Port + "/ad");
			try
			{
				using (GameRun game = new GameRun("wait 4"))
				{
					Assert.Equal("Intersticiel", Application.loadedLevelName);   // the wait screen
					game.Do("wait 2");
					Assert.Equal("Menu", Application.loadedLevelName);   // limitTimeForIntersticielXMLRetrieval: 5 s
					Assert.Equal(0, game.Shown("Ad AD_INTERSTICIEL"));
				}
			}
			finally
			{
				Environment.SetEnvironmentVariable("GAME_AD_SERVER", null);
				slow.Stop();
			}
		}
	}
}
