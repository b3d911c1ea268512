// Stand-in for EZ GUI's SpriteText: a text label that keeps its text, colour and anchor, and prints each new text.
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	public enum Anchor_Pos
	{
		Upper_Left,
		Upper_Center,
		Upper_Right,
		Middle_Left,
		Middle_Center,
		Middle_Right,
		Lower_Left,
		Lower_Center,
		Lower_Right
	}

	public string text;
	public Color color = Color.white;
	public Anchor_Pos anchor = Anchor_Pos.Upper_Left;

	public string Text
	{
		get { return text; }
		set
		{
			if (value == text)
				return;
			text = value;
			Engine.Print("text " + gameObject.name + ": " + (value == null ? "" : value.Replace("\n", "\\n")));
		}
	}

	public Color Color
	{
		get { return color; }
		set { SetColor(value); }
	}

	public void SetColor(Color c)
	{
		color = c;
	}
}
