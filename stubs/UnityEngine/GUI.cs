// Stand-in for UnityEngine.GUI, GUILayout, GUIStyle, GUISkin and GUIContent (Unity 4): nothing is drawn; a texture
// that GUI.DrawTexture starts drawing is printed ("gui ..."); a GUI.Button is clicked by a press that begins and ends in it.
using System;
using System.Collections.Generic;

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
		static HashSet<Texture> s_Drawn = new HashSet<Texture>(), s_Shown = new HashSet<Texture>();
		static Vector2 s_PressedAt;

		// before each frame's OnGUI: what the last frame drew is on screen; where a press (the mouse, finger 0) began
		internal static void BeginFrame()
		{
			HashSet<Texture> t = s_Shown; s_Shown = s_Drawn; s_Drawn = t; s_Drawn.Clear();
			if (Input.GetMouseButtonDown(0)) s_PressedAt = ToGUI(Input.mousePosition);
		}

		// GUI space: y down from the top of the screen
		static Vector2 ToGUI(Vector3 p) { return new Vector2(p.x, Screen.height - p.y); }

		public static void DrawTexture(Rect position, Texture image)
		{
			if (image != null && s_Drawn.Add(image) && !s_Shown.Contains(image))
				Engine.Print(string.Format("gui {0} {1}x{2} at {3},{4} {5}x{6}", string.IsNullOrEmpty(image.name) ? "texture" : image.name, image.width, image.height, position.x, position.y, position.width, position.height));
		}
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { DrawTexture(position, image); }
		public static void Label(Rect position, string text) { }
		public static void Label(Rect position, GUIContent content) { }
		public static bool Button(Rect position, string text) { return Button(position, null, null); }
		public static bool Button(Rect position, GUIContent content) { return Button(position, content, null); }
		public static bool Button(Rect position, GUIContent content, GUIStyle style)
		{
			return Input.GetMouseButtonUp(0) && position.Contains(s_PressedAt) && position.Contains(ToGUI(Input.mousePosition));
		}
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
