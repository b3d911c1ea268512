// Stand-in for UnityEngine.PlayerPrefs (Unity 4): typed keys kept in a text file in persistentDataPath, saved at every change.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		const string FileName = "PlayerPrefs.txt";
		static Dictionary<string, object> s_Values;
		static string s_Path;

		internal static void Reload() { s_Values = null; }

		static Dictionary<string, object> Values
		{
			get
			{
				string path = Path.Combine(Application.persistentDataPath, FileName);
				if (s_Values != null && path == s_Path) return s_Values;
				s_Path = path;
				s_Values = new Dictionary<string, object>();
				if (File.Exists(path))
					foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
					{
						string[] p = line.Split('\t');
						if (p.Length != 3) continue;
						string key = Unescape(p[1]), v = Unescape(p[2]);
						if (p[0] == "i") s_Values[key] = int.Parse(v, CultureInfo.InvariantCulture);
						else if (p[0] == "f") s_Values[key] = float.Parse(v, CultureInfo.InvariantCulture);
						else s_Values[key] = v;
					}
				return s_Values;
			}
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 >= s.Length) { b.Append(s[i]); continue; }
				char c = s[++i];
				b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return b.ToString();
		}

		public static void Save()
		{
			StringBuilder b = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in Values)
			{
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string v = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture) : System.Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				b.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
			}
			File.WriteAllText(s_Path, b.ToString(), Encoding.UTF8);
		}

		static void Set(string key, object value) { Values[key] = value; Save(); }

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { object v; return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { object v; return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }
	}
}
