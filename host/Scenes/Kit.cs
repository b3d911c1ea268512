// Stand-in for the Unity editor's scene and prefab authoring: plain GameObjects, components and blank assets.
using UnityEngine;

namespace Host
{
	public static class Kit
	{
		public static GameObject Obj(string name, Transform parent)
		{
			GameObject go = new GameObject(name);
			if (parent != null)
				go.transform.parent = parent;
			return go;
		}

		public static GameObject Obj(string name, Transform parent, Vector3 localPosition)
		{
			GameObject go = Obj(name, parent);
			go.transform.localPosition = localPosition;
			return go;
		}

		// "CameraGUI": the orthographic camera the GUI is laid out for.
		public static Camera GuiCamera(float orthographicSize, float farClipPlane)
		{
			Camera camera = Obj("CameraGUI", null, new Vector3(0f, 0f, -10f)).AddComponent<Camera>();
			camera.orthographic = true;
			camera.orthographicSize = orthographicSize;
			camera.nearClipPlane = 0.3f;
			camera.farClipPlane = farClipPlane;
			return camera;
		}

		public static T Comp<T>(string name, Transform parent) where T : Component
		{
			return Obj(name, parent).AddComponent<T>();
		}

		// A SpriteText; with a LANG id, SetLabelText shows that text at Start.
		public static SpriteText Text(string name, Transform parent, string langId)
		{
			GameObject go = Obj(name, parent);
			SpriteText text = go.AddComponent<SpriteText>();
			if (langId != null)
				go.AddComponent<SetLabelText>().textID = langId;
			return text;
		}

		// A UIButton that calls target.method when tapped.
		public static UIButton Button(string name, Transform parent, MonoBehaviour target, string method)
		{
			UIButton button = Obj(name, parent).AddComponent<UIButton>();
			button.scriptWithMethodToInvoke = target;
			button.methodToInvoke = method;
			return button;
		}

		// Slide-in of a quarter second, a small swing.
		public static void Animated(AnimatedPopup popup)
		{
			popup.duration = 0.25f;
			popup.sizeX = 100f;
			popup.coefScaleSwing = 1.1f;
		}

		public static SpriteText Label(string name, Transform parent, string langId, Vector3 position)
		{
			SpriteText text = Kit.Text(name, parent, langId);
			text.transform.localPosition = position;
			return text;
		}

		public static UIButton Button(string name, Transform parent, MonoBehaviour target, string method, string langId, Vector3 position)
		{
			UIButton button = Kit.Button(name, parent, target, method);
			button.transform.localPosition = position;
			if (langId != null)
				Kit.Text(name + "Label", button.transform, langId);
			return button;
		}

		public static UIStateToggleBtn Toggle(string name, Transform parent, MonoBehaviour target, string method, string langId, Vector3 position)
		{
			UIStateToggleBtn toggle = Comp<UIStateToggleBtn>(name, parent);
			toggle.transform.localPosition = position;
			toggle.stateNames = new string[] { "ON", "OFF" };
			toggle.scriptWithMethodToInvoke = target;
			toggle.methodToInvoke = method;
			Text(name + "Label", toggle.transform, langId);
			return toggle;
		}

		public static TextAsset TextFile(string path)
		{
			return Resources.Load(path) as TextAsset;
		}

		public static Texture2D Texture(string name, int width, int height)
		{
			Texture2D texture = new Texture2D(width, height);
			texture.name = name;
			return texture;
		}

		public static AudioClip Clip(string name, float seconds)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.length = seconds;
			return clip;
		}
	}
}
