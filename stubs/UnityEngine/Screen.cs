// Stand-in for UnityEngine.Screen and SleepTimeout (Unity 4): 960x640 landscape / 640x960 portrait, orientation and autorotate flags.
namespace UnityEngine
{
	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		static ScreenOrientation s_Orientation = ScreenOrientation.LandscapeLeft;

		internal static void ResetDefaults()
		{
			s_Orientation = ScreenOrientation.LandscapeLeft;
			autorotateToPortrait = autorotateToPortraitUpsideDown = autorotateToLandscapeLeft = autorotateToLandscapeRight = true;
			sleepTimeout = -2;
		}

		static bool Portrait { get { return s_Orientation == ScreenOrientation.Portrait || s_Orientation == ScreenOrientation.PortraitUpsideDown; } }

		public static int width { get { return Portrait ? 640 : 960; } }
		public static int height { get { return Portrait ? 960 : 640; } }
		public static float dpi { get { return 326f; } }

		// AutoRotation keeps the current physical orientation
		public static ScreenOrientation orientation
		{
			get { return s_Orientation; }
			set { if (value != ScreenOrientation.AutoRotation && value != ScreenOrientation.Unknown) s_Orientation = value; }
		}

		public static bool autorotateToPortrait { get; set; } = true;
		public static bool autorotateToPortraitUpsideDown { get; set; } = true;
		public static bool autorotateToLandscapeLeft { get; set; } = true;
		public static bool autorotateToLandscapeRight { get; set; } = true;
		public static int sleepTimeout { get; set; } = -2;
	}
}
