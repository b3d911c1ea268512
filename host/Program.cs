// The host: does Unity's part. It registers the scenes in build order, loads scene 0, runs the
// frame loop and feeds the player's gestures from a script (see README), printing what the game shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace Host
{
	public static class Player
	{
		static readonly CultureInfo inv = CultureInfo.InvariantCulture;
		static string devices;   // the data folder the host started on: another device's is a folder in it

		public static void Main(string[] args)
		{
			if (args.Length != 1)
			{
				Console.Error.WriteLine("usage: Host SCRIPT   (or - for standard input)");
				Environment.Exit(2);
			}
			string dataPath = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
			if (string.IsNullOrEmpty(dataPath))
				dataPath = Path.Combine(Path.GetTempPath(), "athletics-game");
			Servers.Start();
			devices = dataPath;
			Boot(dataPath);
			TextReader script = args[0] == "-" ? Console.In : new StreamReader(args[0]);
			string line;
			while ((line = script.ReadLine()) != null)
				Do(line);
		}

		// Resets the engine on that data folder, registers the scenes and loads scene 0.
		public static void Boot(string dataPath)
		{
			Engine.Reset(dataPath);
			Scenes.RegisterAll();
			Application.LoadLevel(0);
			Engine.Frame();
		}

		// Runs one line of a script.
		public static void Do(string line)
		{
			string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("#"))
				return;
			switch (w[0])
			{
			case "wait": Engine.Run(F(w[1])); break;
			case "press": Press(line.Trim().Substring(5).Trim()); break;
			case "tap": Gesture(0f, t => new Vector2(F(w[1]), F(w[2]))); break;
			case "hold": Gesture(F(w[3]), t => new Vector2(F(w[1]), F(w[2]))); break;
			case "swipe":
				Vector2 a = new Vector2(F(w[1]), F(w[2])), b = new Vector2(F(w[3]), F(w[4]));
				Gesture(F(w[5]), t => Vector2.Lerp(a, b, t));
				break;
			case "circle":
				Vector2 c = new Vector2(F(w[1]), F(w[2]));
				float r = F(w[3]), turns = F(w[4]);
				Gesture(F(w[5]), t => c + r * new Vector2(Mathf.Cos(t * turns * 2f * Mathf.PI), Mathf.Sin(t * turns * 2f * Mathf.PI)));
				break;
			case "tilt": Engine.SetAcceleration(new Vector3(F(w[1]), F(w[2]), F(w[3]))); break;
			case "restart": Boot(w.Length > 1 ? Path.Combine(devices, w[1]) : Application.persistentDataPath); break;   // the game quits and starts again on the same data, or on another device
			case "stop": if (w[1] == "servers") Servers.Stop(); break;
			case "prefs":
				for (int i = 1; i < w.Length; i++)
					Engine.Print("prefs " + w[i] + "=" + Pref(w[i]));
				break;
			default: Engine.Print("unknown command: " + line.Trim()); break;
			}
		}

		static float F(string s)
		{
			return float.Parse(s, inv);
		}

		// One finger down for `seconds` of game time, at path(0..1), then lifted.
		static void Gesture(float seconds, Func<float, Vector2> path)
		{
			float start = Time.time;
			float t = 0f;
			do
			{
				Engine.SetFingers(new List<Vector2> { path(seconds <= 0f ? 1f : Mathf.Clamp01(t / seconds)) });
				Engine.Frame();
				t = Time.time - start;
			}
			while (t < seconds);
			Engine.SetFingers(new List<Vector2>());
			Engine.Frame();
		}

		// The button on the GameObject named NAME, else the one whose label (a SpriteText in it or
		// beside it) shows NAME: the letters and the items that the game creates share one name.
		static void Press(string name)
		{
			GameObject go = GameObject.Find(name);
			if (!go)
				foreach (UIButton b in UnityEngine.Object.FindObjectsOfType(typeof(UIButton)))
					if (Shows(b.transform, name) || (b.GetComponentsInChildren<SpriteText>().Length == 0 && b.transform.parent && Shows(b.transform.parent, name)))
						go = b.gameObject;
			UIButton button = go ? go.GetComponent<UIButton>() : null;
			UIStateToggleBtn toggle = go ? go.GetComponent<UIStateToggleBtn>() : null;
			if (button)
				button.Tap();
			else if (toggle)
				toggle.Tap();
			else
				Engine.Print("no button " + name);
			Engine.Frame();
		}

		static bool Shows(Transform t, string text)
		{
			foreach (SpriteText s in t.GetComponentsInChildren<SpriteText>())
				if (s.Text == text)
					return true;
			return false;
		}

		static string Pref(string key)
		{
			if (!PlayerPrefs.HasKey(key))
				return "";
			string s = PlayerPrefs.GetString(key, "\u0001");
			if (s != "\u0001")
				return s;
			float f = PlayerPrefs.GetFloat(key, float.NaN);
			if (!float.IsNaN(f))
				return f.ToString(inv);
			return PlayerPrefs.GetInt(key, 0).ToString(inv);
		}
	}
}
