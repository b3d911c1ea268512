// Stand-in for UnityEngine.Debug (Unity 4): log lines go to Engine.Print ("log ...", "warning ...", "error ..."); lines and Break are editor-only and do nothing.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		static string Text(object message) { return message == null ? "Null" : message.ToString(); }

		public static void Log(object message) { Engine.Print("log " + Text(message)); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Engine.Print("warning " + Text(message)); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Engine.Print("error " + Text(message)); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception exception) { Engine.LogException(exception); }
		public static bool isDebugBuild { get { return false; } }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void Break() { }
	}
}
