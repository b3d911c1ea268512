// Stand-in for EZ GUI's PackedSprite: a sprite cut from an atlas with its animations; a playing animation steps its frames at its frame rate in real time (like EZ GUI's animation pump), then does its end action and calls the anim-complete delegate.
using UnityEngine;

public class PackedSprite : SpriteBase
{
	public UVAnimation[] animations = new UVAnimation[0];
	public int defaultAnim;
	UVAnimation curAnim;
	int curFrame;
	int cyclesDone;
	bool animating;
	float lastTime;
	float timeSinceLastFrame;
	Rect staticCoords;

	public UVAnimation GetAnim(string name)
	{
		foreach (UVAnimation anim in animations)
			if (anim.name == name)
				return anim;
		return null;
	}

	public void PlayAnim(int index)
	{
		PlayAnim(animations[index], 0);
	}

	public void PlayAnim(string name)
	{
		UVAnimation anim = GetAnim(name);
		if (anim != null)
			PlayAnim(anim, 0);
	}

	public void PlayAnim(UVAnimation anim, int frame)
	{
		if (curAnim == null)
			staticCoords = PixelCoords;
		curAnim = anim;
		cyclesDone = 0;
		timeSinceLastFrame = 0f;
		lastTime = Time.realtimeSinceStartup;
		animating = true;
		ShowFrame(frame);
	}

	public bool IsAnimating()
	{
		return animating;
	}

	public void SetCurFrame(int index)
	{
		if (curAnim != null)
			ShowFrame(index);
	}

	public void StopAnim()
	{
		RevertToStatic();
	}

	public void RevertToStatic()
	{
		animating = false;
		if (curAnim == null)
			return;
		curAnim = null;
		SetUVsFromPixelCoords(staticCoords);
	}

	void ShowFrame(int index)
	{
		if (curAnim.frames.Length == 0)
			return;
		curFrame = Mathf.Clamp(index, 0, curAnim.frames.Length - 1);
		SetUVsFromPixelCoords(curAnim.frames[curFrame]);
	}

	void Update()
	{
		float now = Time.realtimeSinceStartup;
		float elapsed = now - lastTime;
		lastTime = now;
		if (!animating || curAnim.framerate <= 0f)
			return;
		timeSinceLastFrame += elapsed;
		float frameTime = 1f / curAnim.framerate;
		while (animating && timeSinceLastFrame >= frameTime)
		{
			timeSinceLastFrame -= frameTime;
			StepAnim();
		}
	}

	void StepAnim()
	{
		if (curFrame + 1 < curAnim.frames.Length)
		{
			ShowFrame(curFrame + 1);
			return;
		}
		if (curAnim.loopCycles < 0 || cyclesDone < curAnim.loopCycles)
		{
			cyclesDone++;
			ShowFrame(0);
			return;
		}
		animating = false;
		switch (curAnim.onAnimEnd)
		{
			case UVAnimation.ANIM_END_ACTION.Revert_To_Static:
				RevertToStatic();
				break;
			case UVAnimation.ANIM_END_ACTION.Play_Default_Anim:
				PlayAnim(defaultAnim);
				break;
			case UVAnimation.ANIM_END_ACTION.Hide:
				Hide(true);
				break;
			case UVAnimation.ANIM_END_ACTION.Deactivate:
				gameObject.active = false;
				break;
			case UVAnimation.ANIM_END_ACTION.Destroy:
				Destroy(gameObject);
				break;
		}
		if (animCompleteDelegate != null)
			animCompleteDelegate(this);
	}
}
