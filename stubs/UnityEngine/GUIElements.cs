// Stand-in for UnityEngine.GUIElement, GUITexture and GUIText (Unity 4): screen-space holders of texture, colour and text.
namespace UnityEngine
{
	public class GUIElement : Behaviour { }

	public class GUITexture : GUIElement
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;
	}

	public class GUIText : GUIElement
	{
		public string text = "";
		public Material material;
	}
}
