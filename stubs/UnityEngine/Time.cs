// Stand-in for UnityEngine.Time (Unity 4): fixed frame steps of 1/targetFrameRate, timeScale, fixed step.
namespace UnityEngine
{
	public static class Time
	{
		static float s_TimeScale = 1f;
		static float s_FixedDeltaTime = 0.02f;

		internal static void ResetDefaults() { s_TimeScale = 1f; s_FixedDeltaTime = 0.02f; }

		public static float time { get { return (float)(Engine.s_InFixed ? Engine.s_FixedTime : Engine.s_Time); } }
		public static float deltaTime { get { return Engine.s_InFixed ? s_FixedDeltaTime : Engine.s_DeltaTime; } }
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float fixedTime { get { return (float)Engine.s_FixedTime; } }
		public static float fixedDeltaTime { get { return s_FixedDeltaTime; } set { s_FixedDeltaTime = value; } }
		public static float timeScale { get { return s_TimeScale; } set { s_TimeScale = value < 0f ? 0f : value; } }
		public static int frameCount { get { return Engine.s_FrameCount; } }
		public static float realtimeSinceStartup { get { return (float)Engine.s_Unscaled; } }
		public static float timeSinceLevelLoad { get { return (float)(Engine.s_Time - Engine.s_LevelLoadTime); } }
	}
}
