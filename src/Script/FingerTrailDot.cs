/*
 * A pooled trail dot that starts inactive. Each time it is enabled, it shrinks from its scale at
 * that moment to zero while fading its sprite's alpha from color.a to 0 over duration seconds,
 * then deactivates itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FingerTrailDot : MonoBehaviour {

	public float duration;
	public Color color;
	
	Vector3 startScale;

	public PackedSprite sprFlash;

	void Awake()
	{
	    gameObject.active = false;
	}
	
	IEnumerator Animate()
	{
	    startScale = transform.localScale;
		float elapsedTime = 0;
		while (elapsedTime < duration) {
	    float coef = (elapsedTime / duration);
			transform.localScale = startScale * (1-coef);
			sprFlash.SetColor(new Color(color.r, color.g, color.b, (1-coef) * color.a));
			elapsedTime += Time.deltaTime;
			yield return null;
		}
		gameObject.active = false;
	}
	
	void OnEnable()
	{
		StartCoroutine(Animate());
	}
}
