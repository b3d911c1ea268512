// Stand-in for UnityEngine.Renderer, MeshRenderer, TrailRenderer, Projector, Material and Shader (Unity 4): plain holders of what is set; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] m_Materials = new Material[0];
		bool m_Instanced;

		public Material sharedMaterial
		{
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; }
		}
		public Material[] sharedMaterials { get { return (Material[])m_Materials.Clone(); } set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); m_Instanced = false; } }

		// like Unity: the first access gives this renderer its own copies
		public Material material
		{
			get { Instance(); return sharedMaterial; }
			set { sharedMaterial = value; }
		}
		public Material[] materials { get { Instance(); return sharedMaterials; } set { sharedMaterials = value; m_Instanced = true; } }

		void Instance()
		{
			if (m_Instanced) return;
			m_Instanced = true;
			for (int i = 0; i < m_Materials.Length; i++)
				if (m_Materials[i] != null)
				{
					string n = m_Materials[i].name;
					m_Materials[i] = (Material)Object.Instantiate(m_Materials[i]);
					m_Materials[i].name = n + " (Instance)";
				}
		}

		internal override void AfterClone(Component original) { m_Instanced = false; }
	}

	public class MeshRenderer : Renderer { }

	public class TrailRenderer : Renderer { }

	public class Projector : Behaviour
	{
		public float orthographicSize = 10f;
	}

	public class Shader : Object
	{
		public static Shader Find(string name) { Shader s = new Shader(); s.name = name; return s; }
	}

	public class Material : Object
	{
		internal Dictionary<string, object> m_Props = new Dictionary<string, object>();
		public Shader shader;

		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; m_Props = new Dictionary<string, object>(source.m_Props); name = source.name; }

		internal override void InitCopy() { base.InitCopy(); m_Props = new Dictionary<string, object>(m_Props); }

		T Get<T>(string prop, T def) { object v; return m_Props.TryGetValue(prop, out v) && v is T ? (T)v : def; }

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }

		public bool HasProperty(string propertyName) { return m_Props.ContainsKey(propertyName); }
		public void SetColor(string propertyName, Color color) { m_Props[propertyName] = color; }
		public Color GetColor(string propertyName) { return Get(propertyName, Color.white); }
		public void SetFloat(string propertyName, float value) { m_Props[propertyName] = value; }
		public float GetFloat(string propertyName) { return Get(propertyName, 0f); }
		public void SetTexture(string propertyName, Texture texture) { m_Props[propertyName] = texture; }
		public Texture GetTexture(string propertyName) { return Get<Texture>(propertyName, null); }
		public void SetTextureScale(string propertyName, Vector2 scale) { m_Props[propertyName + "_ST.scale"] = scale; }
		public Vector2 GetTextureScale(string propertyName) { return Get(propertyName + "_ST.scale", Vector2.one); }
		public void SetTextureOffset(string propertyName, Vector2 offset) { m_Props[propertyName + "_ST.offset"] = offset; }
		public Vector2 GetTextureOffset(string propertyName) { return Get(propertyName + "_ST.offset", Vector2.zero); }

		// colours and floats of the two materials, blended
		public void Lerp(Material start, Material end, float t)
		{
			foreach (KeyValuePair<string, object> kv in start.m_Props)
			{
				object other;
				if (!end.m_Props.TryGetValue(kv.Key, out other)) continue;
				if (kv.Value is Color && other is Color) m_Props[kv.Key] = Color.Lerp((Color)kv.Value, (Color)other, t);
				else if (kv.Value is float && other is float) m_Props[kv.Key] = Mathf.Lerp((float)kv.Value, (float)other, t);
			}
		}
	}
}
