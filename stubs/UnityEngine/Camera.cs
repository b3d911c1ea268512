// Stand-in for UnityEngine.Camera (Unity 4): main/allCameras and real perspective/orthographic projections.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float depth;
		public int cullingMask = -1;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		float m_Aspect = -1f;

		public bool isOrthoGraphic { get { return orthographic; } set { orthographic = value; } }

		public float aspect
		{
			get { Rect p = pixelRect; return m_Aspect > 0f ? m_Aspect : (p.height > 0f ? p.width / p.height : 1f); }
			set { m_Aspect = value; }
		}
		public void ResetAspect() { m_Aspect = -1f; }

		public Rect pixelRect
		{
			get
			{
				float w = Screen.width, h = Screen.height;
				float x0 = Mathf.Clamp01(rect.x), y0 = Mathf.Clamp01(rect.y);
				float x1 = Mathf.Clamp01(rect.x + rect.width), y1 = Mathf.Clamp01(rect.y + rect.height);
				return new Rect(x0 * w, y0 * h, (x1 - x0) * w, (y1 - y0) * h);
			}
			set
			{
				rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height);
			}
		}
		public float pixelWidth { get { return pixelRect.width; } }
		public float pixelHeight { get { return pixelRect.height; } }

		static bool Usable(Camera c) { return !c.m_Destroyed && c.m_Enabled && c.m_GameObject.activeInHierarchy; }

		public static Camera main
		{
			get
			{
				foreach (Camera c in Engine.s_Cameras)
					if (Usable(c) && c.m_GameObject.tag == "MainCamera") return c;
				return null;
			}
		}

		public static Camera[] allCameras
		{
			get
			{
				List<Camera> list = new List<Camera>();
				foreach (Camera c in Engine.s_Cameras) if (Usable(c)) list.Add(c);
				return list.ToArray();
			}
		}

		float HalfHeightAt(float z) { return orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Transform t = transform;
			Vector3 local = Quaternion.Inverse(t.rotation) * (position - t.position);
			float hh = HalfHeightAt(local.z);
			if (hh == 0f) return new Vector3(0.5f, 0.5f, local.z);
			return new Vector3(0.5f + 0.5f * local.x / (hh * aspect), 0.5f + 0.5f * local.y / hh, local.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float hh = HalfHeightAt(position.z);
			Vector3 local = new Vector3((position.x - 0.5f) * 2f * hh * aspect, (position.y - 0.5f) * 2f * hh, position.z);
			Transform t = transform;
			return t.position + t.rotation * local;
		}

		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			Rect p = pixelRect;
			return new Vector3(p.x + position.x * p.width, p.y + position.y * p.height, position.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect p = pixelRect;
			return new Vector3(p.width == 0f ? 0f : (position.x - p.x) / p.width, p.height == 0f ? 0f : (position.y - p.y) / p.height, position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
		public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }

		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 origin = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 dir = orthographic ? transform.forward : origin - transform.position;
			return new Ray(origin, dir);
		}

		public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }
	}
}
