// Stand-in for UnityEngine.Input (Unity 4): touches fed by the host, mouse emulated from finger 0, acceleration, no keys.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Touch
	{
		internal int m_FingerId;
		internal Vector2 m_Position, m_Delta;
		internal float m_DeltaTime;
		internal TouchPhase m_Phase;

		public int fingerId { get { return m_FingerId; } }
		public Vector2 position { get { return m_Position; } }
		public Vector2 deltaPosition { get { return m_Delta; } }
		public float deltaTime { get { return m_DeltaTime; } }
		public int tapCount { get { return 1; } }
		public TouchPhase phase { get { return m_Phase; } }
	}

	public static class Input
	{
		static List<Vector2> s_Fed = new List<Vector2>();
		static List<Vector2> s_Prev = new List<Vector2>();
		static Touch[] s_Touches = new Touch[0];
		static bool s_MouseHeld, s_MouseDown, s_MouseUp;
		static Vector3 s_MousePosition;
		internal static Vector3 s_Acceleration = new Vector3(0f, 0f, -1f);

		internal static void ResetDefaults()
		{
			s_Fed = new List<Vector2>();
			s_Prev = new List<Vector2>();
			s_Touches = new Touch[0];
			s_MouseHeld = s_MouseDown = s_MouseUp = false;
			s_MousePosition = Vector3.zero;
			s_Acceleration = new Vector3(0f, 0f, -1f);
		}

		internal static void Feed(IList<Vector2> fingers)
		{
			s_Fed = fingers == null ? new List<Vector2>() : new List<Vector2>(fingers);
		}

		// once per frame: phases from the fingers fed since the last frame
		internal static void Update()
		{
			List<Touch> list = new List<Touch>();
			int n = System.Math.Max(s_Fed.Count, s_Prev.Count);
			for (int i = 0; i < n; i++)
			{
				bool was = i < s_Prev.Count, now = i < s_Fed.Count;
				Touch t = new Touch { m_FingerId = i, m_DeltaTime = Time.deltaTime };
				if (now && !was) { t.m_Phase = TouchPhase.Began; t.m_Position = s_Fed[i]; }
				else if (now) { t.m_Position = s_Fed[i]; t.m_Delta = s_Fed[i] - s_Prev[i]; t.m_Phase = t.m_Delta == Vector2.zero ? TouchPhase.Stationary : TouchPhase.Moved; }
				else { t.m_Phase = TouchPhase.Ended; t.m_Position = s_Prev[i]; }
				list.Add(t);
			}
			s_Touches = list.ToArray();
			bool down = s_Fed.Count > 0;
			s_MouseDown = down && !s_MouseHeld;
			s_MouseUp = !down && s_MouseHeld;
			s_MouseHeld = down;
			if (down) s_MousePosition = new Vector3(s_Fed[0].x, s_Fed[0].y, 0f);
			s_Prev = new List<Vector2>(s_Fed);
		}

		public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }
		public static int touchCount { get { return s_Touches.Length; } }
		public static Touch GetTouch(int index) { return s_Touches[index]; }
		public static bool multiTouchEnabled { get; set; } = true;

		public static Vector3 mousePosition { get { return s_MousePosition; } }
		public static bool GetMouseButton(int button) { return button == 0 && s_MouseHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_MouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_MouseUp; }

		public static Vector3 acceleration { get { return s_Acceleration; } }
	}
}
