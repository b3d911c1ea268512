// The servers the host starts at start-up, before the game: each a stand-in from stubs/Servers/ on a free
// loopback port, that the scenes point the game at. A setting points the game at another server instead, and
// then that one is not started here: GAME_AD_SERVER=URL (AdManager.baseURL), GAME_SERVER=URL (the game server's
// media request, MediaAssetBundleManagement.urlMediaRequest). GAME_SERVER_DATA=FOLDER keeps the game server's
// records there (else in a temporary folder of its own).
using System;

namespace Host
{
	public static class Servers
	{
		static AdServer ads;
		static GameServer game;

		public static void Start()
		{
			if (Setting("GAME_AD_SERVER") == null)
				ads = new AdServer();
			StartGameServer();
		}

		// The game server alone.
		public static void StartGameServer()
		{
			if (Setting("GAME_SERVER") == null)
				game = new GameServer(BootScene.HmacKey, Setting("GAME_SERVER_DATA"));
		}

		// The servers stop; the game still asks them (and gets no answer).
		public static void Stop()
		{
			if (ads != null)
				ads.Stop();
			if (game != null)
				game.Stop();
		}

		public static string AdURL
		{
			get { return Setting("GAME_AD_SERVER") ?? (ads != null ? ads.URL : ""); }
		}

		public static string MediaURL
		{
			get { return Setting("GAME_SERVER") ?? (game != null ? game.URL + "media" : ""); }
		}

		static string Setting(string name)
		{
			string value = Environment.GetEnvironmentVariable(name);
			return string.IsNullOrEmpty(value) ? null : value;
		}
	}
}
