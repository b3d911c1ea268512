/*
 * Hides everything seen by the main camera and its child cameras by zeroing their culling masks,
 * saved in index order. After StartAnimation this object moves from its start pose to the main
 * camera's pose over duration seconds, then the masks are restored and this object is destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraStartAnimation : MonoBehaviour
{
	public enum TWEENTYPE {linear, sqrt, sqrt2,square};
	public TWEENTYPE tweenType;


	Camera[] camerasMainAndUnder;
	Transform cameraMainTransf;
	List<int> oldCullingMasks = new List<int>();
	
	Vector3 initPos;
	Quaternion initRot;

	float timeStarted;
	public float duration = 2f;
	bool animStarted = false;

	// Use this for initialization
	void Start ()
	{
		camerasMainAndUnder = Camera.main.GetComponentsInChildren<Camera>();
		cameraMainTransf = Camera.main.transform;
		
		for (int i=0;i<camerasMainAndUnder.Length;++i)
		{
			oldCullingMasks.Add(camerasMainAndUnder[i].cullingMask);
			camerasMainAndUnder[i].cullingMask = 0;
		}
		initPos = transform.position;
		initRot = transform.rotation;
	}
	
	/// <summary>
	/// Eases k in 0..1: at k 0.25, sqrt gives 0.5, sqrt2 about 0.71 and square 0.0625, so the root
	/// curves move fast early and square moves slowly early.
	/// </summary>
	float GetTweenK(float k)
	{
		switch(tweenType)
		{
			case TWEENTYPE.sqrt: return Mathf.Sqrt(k);
			case TWEENTYPE.sqrt2: return Mathf.Pow(k,0.25f);
			case TWEENTYPE.square: return k*k;
			default: return k;
		}
	}

	public void StartAnimation()
	{
		timeStarted = Time.time;
		animStarted = true;
	}
	
	void LateUpdate()
	{
		if (!animStarted)
		{
			return;
		}
		
		if (Time.time > timeStarted+duration)
		{
			for (int i=0;i<camerasMainAndUnder.Length;++i)
			{
				camerasMainAndUnder[i].cullingMask = oldCullingMasks[i];
			}
			
			Destroy(gameObject);
		}
		else
		{
			float k= GetTweenK(Mathf.Clamp01((Time.time-timeStarted)/duration) );
			
			transform.position = Vector3.Lerp(initPos,cameraMainTransf.position, k);
			transform.rotation = Quaternion.Lerp(initRot,cameraMainTransf.rotation, k);
		}
	}
}
