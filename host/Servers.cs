// The servers the host starts at start-up, before the game: each a stand-in from stubs/Servers/ on a free
// loopback port, that the scenes point the game at. A setting points the game at another server instead:
// GAME_AD_SERVER=URL (AdManager.baseURL), and then none is started here.
using System;

namespace Host
{
	public static class Servers
	{
		static AdServer ads;

		public static void Start()
		{
			if (Setting("GAME_AD_SERVER") == null)
				ads = new AdServer();
		}

		// The servers stop; the game still asks them (and gets no answer).
		public static void Stop()
		{
			if (ads != null)
				ads.Stop();
		}

		public static string AdURL
		{
			get { return Setting("GAME_AD_SERVER") ?? (ads != null ? ads.URL : ""); }
		}

		static string Setting(string name)
		{
			string value = Environment.GetEnvironmentVariable(name);
			return string.IsNullOrEmpty(value) ? null : value;
		}
	}
}
