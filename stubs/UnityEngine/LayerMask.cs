// Stand-in for UnityEngine.LayerMask (Unity 4): built-in layer names; other names get the next free user layer (8..31).
using System.Collections.Generic;

namespace UnityEngine
{
	public struct LayerMask
	{
		static Dictionary<string, int> s_Layers;

		internal static void ResetDefaults()
		{
			s_Layers = new Dictionary<string, int> { { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 } };
		}

		static Dictionary<string, int> Layers { get { if (s_Layers == null) ResetDefaults(); return s_Layers; } }

		int m_Mask;
		public int value { get { return m_Mask; } set { m_Mask = value; } }
		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }

		public static int NameToLayer(string layerName)
		{
			int l;
			if (Layers.TryGetValue(layerName, out l)) return l;
			for (l = 8; l < 32; l++)
				if (!Layers.ContainsValue(l)) { Layers[layerName] = l; return l; }
			return -1;
		}

		public static string LayerToName(int layer)
		{
			foreach (KeyValuePair<string, int> kv in Layers) if (kv.Value == layer) return kv.Key;
			return "";
		}
	}
}
