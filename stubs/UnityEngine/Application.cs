// Stand-in for UnityEngine.Application (Unity 4): level loading, OpenURL, data paths, platform, network, language.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		static string s_PersistentDataPath;
		static string s_CreatedPath;
		static int s_TargetFrameRate = -1;

		internal static void ResetDefaults(string persistentDataPath)
		{
			s_PersistentDataPath = persistentDataPath;
			s_TargetFrameRate = -1;
		}

		public static void LoadLevel(string name) { Engine.RequestLoad(name); }
		public static void LoadLevel(int index) { Engine.RequestLoad(index); }
		public static int loadedLevel { get { return Engine.s_LoadedLevel; } }
		public static string loadedLevelName { get { return Engine.s_LoadedLevelName; } }
		public static bool isLoadingLevel { get { return Engine.LoadPending; } }
		public static int levelCount { get { return Engine.SceneCount; } }

		public static void OpenURL(string url)
		{
			Engine.OpenedUrls.Add(url);
			Engine.Print("url " + url);
		}

		public static string persistentDataPath
		{
			get
			{
				if (string.IsNullOrEmpty(s_PersistentDataPath))
				{
					string env = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
					s_PersistentDataPath = !string.IsNullOrEmpty(env) ? env : Path.Combine(Path.GetTempPath(), "athletics-game");
				}
				if (s_CreatedPath != s_PersistentDataPath) { Directory.CreateDirectory(s_PersistentDataPath); s_CreatedPath = s_PersistentDataPath; }
				return s_PersistentDataPath;
			}
		}

		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static int targetFrameRate { get { return s_TargetFrameRate; } set { s_TargetFrameRate = value; } }

		public static NetworkReachability internetReachability
		{
			get { return Online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
		}
		internal static bool Online { get { return Environment.GetEnvironmentVariable("GAME_ONLINE") == "1"; } }

		public static SystemLanguage systemLanguage
		{
			get
			{
				string env = Environment.GetEnvironmentVariable("GAME_LANGUAGE");
				SystemLanguage lang;
				if (!string.IsNullOrEmpty(env) && Enum.TryParse(env, true, out lang)) return lang;
				return SystemLanguage.English;
			}
		}

		public static bool genuine { get { return true; } }
		public static bool genuineCheckAvailable { get { return true; } }
	}
}
