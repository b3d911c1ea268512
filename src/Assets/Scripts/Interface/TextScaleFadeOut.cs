/*
 * Scales the attached SpriteText toward targetScaleCoef times its starting scale over duration
 * seconds while fading its alpha out, then destroys its own GameObject.
 */
using UnityEngine;
using System.Collections;

public class TextScaleFadeOut : MonoBehaviour 
{
	public float targetScaleCoef;
	public float duration;
	
	private SpriteText sprTxt;
	
	// Use this for initialization
	void Start () 
	{
		sprTxt = GetComponent<SpriteText>();
		StartCoroutine(AnimationCoroutine());
		
	}
	
	private IEnumerator AnimationCoroutine()
	{
		Vector3 initScale = transform.localScale;
		float timeElapsed = 0;
		while(timeElapsed<duration)
		{
			float k = timeElapsed/duration;
			transform.localScale = Vector3.Lerp(initScale, initScale*targetScaleCoef, k);
			// Alpha 1 - k*k fades slowly at first and faster near the end: halfway, k = 0.5 gives
			// 0.75.
			sprTxt.SetColor(new Color(sprTxt.Color.r, sprTxt.Color.g, sprTxt.Color.b, 1 - k*k));
			timeElapsed += Time.deltaTime;
			yield return null;
		}
		
		Destroy(gameObject);
	}
}
