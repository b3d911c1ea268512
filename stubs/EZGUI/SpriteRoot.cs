// Stand-in for EZ GUI's SpriteRoot: the base of every EZ GUI sprite; keeps its colour, size, hidden flag and pixel rectangle (no mesh).
using UnityEngine;

public class SpriteRoot : MonoBehaviour
{
	public Color color = Color.white;
	public float width;
	public float height;
	bool hidden;

	public Rect PixelCoords { get; private set; }

	public Color Color
	{
		get { return color; }
		set { SetColor(value); }
	}

	public virtual void SetColor(Color c)
	{
		color = c;
	}

	public void SetSize(float width, float height)
	{
		this.width = width;
		this.height = height;
	}

	public void SetUVsFromPixelCoords(Rect pxCoords)
	{
		PixelCoords = pxCoords;
	}

	public virtual void Hide(bool tf)
	{
		hidden = tf;
	}

	public bool IsHidden()
	{
		return hidden;
	}
}
