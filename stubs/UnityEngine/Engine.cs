// Stand-in for the Unity player loop (Unity 4): the Engine class the host, scenes and tests drive.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public static partial class Engine
	{
		class Scene { public string name; public Action build; }

		static List<Scene> s_Scenes = new List<Scene>();
		internal static Dictionary<string, Object> s_Resources = new Dictionary<string, Object>();
		static Scene s_PendingLoad;
		internal static int s_LoadedLevel = -1;
		internal static string s_LoadedLevelName = "";

		internal static double s_Time, s_FixedTime, s_Unscaled, s_FixedAccum, s_LevelLoadTime;
		internal static float s_DeltaTime, s_UnscaledDelta;
		internal static int s_FrameCount;
		internal static bool s_InFixed;

		static Engine()
		{
			CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
			CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		}

		public static List<string> Output = new List<string>();
		public static List<string> OpenedUrls = new List<string>();

		public static void RegisterScene(string name, Action build)
		{
			s_Scenes.Add(new Scene { name = name, build = build });
		}

		internal static int SceneCount { get { return s_Scenes.Count; } }

		internal static void RequestLoad(string name)
		{
			Scene s = s_Scenes.Find(x => x.name == name);
			if (s == null) { Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings."); return; }
			s_PendingLoad = s;
		}

		internal static void RequestLoad(int index)
		{
			if (index < 0 || index >= s_Scenes.Count) { Debug.LogError("Level (" + index + ") couldn't be loaded because it has not been added to the build settings."); return; }
			s_PendingLoad = s_Scenes[index];
		}

		internal static bool LoadPending { get { return s_PendingLoad != null; } }

		public static void Reset(string persistentDataPath)
		{
			CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
			CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
			// The game quits: its live objects get OnDestroy, as in Unity, then everything goes.
			foreach (GameObject go in new List<GameObject>(s_Live)) if (!go.m_Destroyed && go.transform.parent == null) DestroyNow(go);
			foreach (Object o in new List<Object>(s_AllObjects)) o.m_Destroyed = true;
			s_AllObjects.Clear();
			s_Live.Clear();
			s_Behaviours.Clear();
			s_Cameras.Clear();
			s_Animations.Clear();
			s_Colliders.Clear();
			s_Rigidbodies.Clear();
			s_Scopes.Clear();
			s_Invokes.Clear();
			s_Coroutines.Clear();
			s_DestroyQueue.Clear();
			s_Scenes.Clear();
			s_Resources.Clear();
			s_PendingLoad = null;
			WWW.Forget();
			s_LoadedLevel = -1;
			s_LoadedLevelName = "";
			s_Time = s_FixedTime = s_Unscaled = s_FixedAccum = s_LevelLoadTime = 0;
			s_DeltaTime = s_UnscaledDelta = 0f;
			s_FrameCount = 0;
			s_InFixed = false;
			Output.Clear();
			OpenedUrls.Clear();
			Time.ResetDefaults();
			Input.ResetDefaults();
			Screen.ResetDefaults();
			Application.ResetDefaults(persistentDataPath);
			LayerMask.ResetDefaults();
			Physics.ResetDefaults();
			AudioListener.ResetDefaults();
			Resources.ResetDefaults();
			Random.Reseed(0);
			PlayerPrefs.Reload();
		}

		public static void Print(string line)
		{
			string s = string.Format(CultureInfo.InvariantCulture, "[{0,6:F2}] {1}", Time.time, line);
			Console.Out.WriteLine(s);
			Output.Add(s);
		}

		public static GameObject Prefab(string name, Action<GameObject> build)
		{
			Scope scope = BeginScope(true);
			GameObject go;
			try
			{
				go = new GameObject(name);
				build(go);
			}
			finally { EndScope(scope); }
			return go;
		}

		public static void RegisterResource(string path, Object asset)
		{
			if (asset != null) asset.m_IsAsset = true;
			s_Resources[path] = asset;
		}

		public static void SetFingers(IList<Vector2> fingers) { Input.Feed(fingers); }
		public static void SetAcceleration(Vector3 a) { Input.s_Acceleration = a; }

		public static void Run(float seconds)
		{
			double end = s_Unscaled + seconds - 1e-6;
			while (s_Unscaled < end) Frame();
		}

		public static void Frame()
		{
			int fps = Application.targetFrameRate > 0 ? Application.targetFrameRate : 30;
			double step = 1.0 / fps;
			WWW.Pace(step);
			s_FrameCount++;
			s_UnscaledDelta = (float)step;
			s_Unscaled += step;
			s_DeltaTime = (float)(step * Time.timeScale);
			s_Time += s_DeltaTime;

			Input.Update();
			RunStarts();

			s_FixedAccum += s_DeltaTime;
			double fdt = Time.fixedDeltaTime;
			while (fdt > 0 && s_FixedAccum >= fdt - 1e-7)
			{
				s_FixedAccum -= fdt;
				s_FixedTime += fdt;
				s_InFixed = true;
				try
				{
					foreach (MonoBehaviour mb in s_Behaviours.ToArray())
						if (Updatable(mb)) CallMessage(mb, "FixedUpdate");
					Physics.Simulate((float)fdt);
					ResumeCoroutines(WaitKind.FixedUpdate);
				}
				finally { s_InFixed = false; }
			}
			if (s_FixedTime < s_Time - fdt) s_FixedTime = s_Time;

			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (Updatable(mb)) CallMessage(mb, "Update");
			RunInvokes();
			ResumeCoroutines(WaitKind.Frame);
			foreach (Animation a in s_Animations.ToArray())
				if (!a.m_Destroyed && a.enabled && a.gameObject.activeInHierarchy) a.Advance(s_DeltaTime);
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (Updatable(mb)) CallMessage(mb, "LateUpdate");
			GUI.BeginFrame();
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (Updatable(mb)) CallMessage(mb, "OnGUI");
			ResumeCoroutines(WaitKind.EndOfFrame);
			RunDestroys();
			if (s_PendingLoad != null) LoadNow();
			Compact();
		}

		static bool Updatable(MonoBehaviour mb)
		{
			return !mb.m_Destroyed && mb.m_Started && mb.m_Enabled && mb.m_GameObject.activeInHierarchy;
		}

		static void RunStarts()
		{
			for (int pass = 0; pass < 10; pass++)
			{
				bool any = false;
				foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				{
					if (mb.m_Started || mb.m_Destroyed || !mb.m_Awoken || !mb.m_Enabled || !mb.m_GameObject.activeInHierarchy) continue;
					mb.m_Started = true;
					any = true;
					CallMessage(mb, "Start");
				}
				if (!any) break;
			}
		}

		static void LoadNow()
		{
			Scene scene = s_PendingLoad;
			s_PendingLoad = null;
			foreach (GameObject go in s_Live.ToArray())
				if (!go.m_Destroyed && go.transform.m_Parent == null && !go.m_DontDestroyOnLoad) DestroyNow(go);
			s_LoadedLevel = s_Scenes.IndexOf(scene);
			s_LoadedLevelName = scene.name;
			s_LevelLoadTime = s_Time;
			Print("scene " + scene.name);
			Scope scope = BeginScope(false);
			try { scene.build(); }
			finally { EndScope(scope); }
		}
	}
}
