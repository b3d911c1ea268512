// Stand-in for EZ GUI's UVAnimation: a named sprite animation: its frames (pixel rectangles on the atlas), frame rate, loop count and what the sprite does at its end.
using System;
using UnityEngine;

[Serializable]
public class UVAnimation
{
	public enum ANIM_END_ACTION { Do_Nothing, Revert_To_Static, Play_Default_Anim, Hide, Deactivate, Destroy }

	public string name = "";
	public Rect[] frames = new Rect[0];
	public float framerate = 15f;
	public int loopCycles;
	public ANIM_END_ACTION onAnimEnd;

	public int GetFrameCount()
	{
		return frames.Length;
	}

	public float GetLength()
	{
		return frames.Length / framerate;
	}
}
