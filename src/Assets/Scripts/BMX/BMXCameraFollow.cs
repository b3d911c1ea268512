/*
 * Moves the camera to a point given each call and adds two eased offsets. One is a sideways offset
 * that drifts toward a value scaled by the screen's aspect ratio. The other is a depth that drifts
 * toward the start depth plus cameraZOffset. That Z offset comes either from a one-shot arc
 * coroutine or from per-frame flying and grounded calls. Start must run before SetPosition,
 * because it captures the start depth.
 */
using UnityEngine;
using System.Collections;

public class BMXCameraFollow : MonoBehaviour
{
	private float distanceToRide{
		get{
			return BMXVariables.manager.distanceToRide;
		}
	}
	
	public Transform target;
	public bool lookAtTarget;
	

	Vector3 cameraStartPos;
	Vector3 targetPos;

	public float refOffsetPosX;
	public float refOffsetPosY;
	
	public float lerpOffsetSpeed;
	Vector3 offsetPos;
	
	// Use this for initialization
	void Start ()
	{
		// Scales the inspector value relative to a 4:3 screen; at 1920x1080 the ratio is
		// 1.78/1.33, so the offset grows about 1.34 times.
		refOffsetPosX*= (float)Screen.width/Screen.height/1.33f;
		
		cameraStartPos = transform.position;

		targetPos = target.position;
	}
	
	float cameraZOffset = 0f;
	public float maxZPosAmp;
	
	IEnumerator AnimateZCoroutine(float duration)
	{
		float elapsedTime = 0f;
		while(elapsedTime<duration)
		{
			float coef = elapsedTime/duration;
			// 4c(1-c) is 0 at both ends and 1 at c=0.5, so the camera pulls back to -maxZPosAmp
			// halfway through and returns.
			cameraZOffset = -maxZPosAmp*4f*coef*(1f-coef);
			elapsedTime += Time.deltaTime;
			yield return null;
		}
		
		cameraZOffset = 0f;
	}
	
	public void AnimateZ(float duration)
	{
		cameraZOffset = 0f;
		// Stops any running arc first so two coroutines never write cameraZOffset at the same
		// time.
		StopAllCoroutines();
		StartCoroutine(AnimateZCoroutine(duration));
	}
	
	public void BMXIsFlying(float coefLerp = 1)
	{
		cameraZOffset = Mathf.Lerp(cameraZOffset,-maxZPosAmp*0.9f,Time.deltaTime*lerpOffsetSpeed*coefLerp);
	}
	
	public void BMXIsGrounded()
	{
		cameraZOffset = Mathf.Lerp(cameraZOffset,0f,Time.deltaTime*lerpOffsetSpeed);
	}
	
	public void SetPosition(Vector3 pos)
	{
		offsetPos = Vector3.Lerp(offsetPos,new Vector3(refOffsetPosX,0f,0f),Time.deltaTime*lerpOffsetSpeed);

		// The z of pos is ignored; depth eases on its own toward the start depth plus the current
		// Z offset.
		float newZPos = Mathf.Lerp(transform.position.z,cameraStartPos.z+cameraZOffset,Time.deltaTime*lerpOffsetSpeed);
		
		transform.position = new Vector3(pos.x,pos.y,newZPos)+offsetPos;
	}
}
