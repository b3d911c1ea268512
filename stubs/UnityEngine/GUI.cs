// Stand-in for UnityEngine.GUI, GUILayout, GUIStyle, GUISkin and GUIContent (Unity 4): nothing is drawn; buttons are never pressed.
using System;

namespace UnityEngine
{
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	[Serializable]
	public class GUIStyle
	{
		public static GUIStyle none { get { return new GUIStyle(); } }
	}

	public class GUISkin : Object { }

	public class GUIContent
	{
		public string text = "";
		public Texture image;
		public string tooltip = "";

		public GUIContent() { }
		public GUIContent(string text) { this.text = text ?? ""; }
		public GUIContent(Texture image) { this.image = image; }

		public static GUIContent none { get { return new GUIContent(); } }
	}

	public sealed class GUILayoutOption { }

	public static class GUI
	{
		internal static void BeginFrame() { }

		public static void DrawTexture(Rect position, Texture image) { }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { }
		public static void Label(Rect position, string text) { }
		public static void Label(Rect position, GUIContent content) { }
		public static bool Button(Rect position, string text) { return false; }
		public static bool Button(Rect position, GUIContent content) { return false; }
		public static bool Button(Rect position, GUIContent content, GUIStyle style) { return false; }
	}

	public static class GUILayout
	{
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
		public static void EndScrollView() { }
		public static void Box(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { }
		public static void Label(string text, params GUILayoutOption[] options) { }
	}
}
