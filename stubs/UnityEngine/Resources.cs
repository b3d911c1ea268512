// Stand-in for UnityEngine.Resources and TextAsset (Unity 4): assets the host registered, else files of the output's Resources/ folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		internal string m_Text = "";
		internal byte[] m_Bytes = new byte[0];

		public TextAsset() { }
		public TextAsset(string text) { m_Text = text ?? ""; m_Bytes = Encoding.UTF8.GetBytes(m_Text); }

		public string text { get { return m_Text; } }
		public byte[] bytes { get { return m_Bytes; } }
		public override string ToString() { return m_Text; }
	}

	public static class Resources
	{
		static Dictionary<string, Object> s_Files = new Dictionary<string, Object>();

		internal static void ResetDefaults() { s_Files.Clear(); }

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (path == null) return null;
			Object o;
			if (Engine.s_Resources.TryGetValue(path, out o))
				return o && systemTypeInstance.IsInstanceOfType(o) ? o : null;
			if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return null;
			if (s_Files.TryGetValue(path, out o) && o) return o;
			string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir)) return null;
			string[] files = Directory.GetFiles(dir, Path.GetFileName(full) + ".*");
			Array.Sort(files, StringComparer.Ordinal);
			if (files.Length == 0) return null;
			byte[] bytes = File.ReadAllBytes(files[0]);
			TextAsset t = new TextAsset { m_Bytes = bytes, m_Text = Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF') };
			t.name = Path.GetFileName(path);
			t.m_IsAsset = true;
			s_Files[path] = t;
			return t;
		}

		public static void UnloadUnusedAssets() { }
	}
}
