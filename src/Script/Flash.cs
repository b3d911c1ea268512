/*
 * A pooled flash that starts inactive. On each enable it shrinks from the scale captured in Awake
 * to zero and fades its sprite's alpha from 1 to 0 over duration seconds before deactivating.
 */
using UnityEngine;
using System.Collections;

public class Flash : MonoBehaviour {

	public float duration;
	Vector3 startScale;

	public PackedSprite sprFlash;

	void Awake()
	{
	    startScale = transform.localScale;
	    gameObject.active = false;
	}
	
	private IEnumerator Animate()
	{
	  float elapsedTime = 0;
		while (elapsedTime < duration) {
	    float coef = (elapsedTime / duration);
			transform.localScale = startScale * (1-coef);
			sprFlash.SetColor(new Color(sprFlash.Color.r, sprFlash.Color.g, sprFlash.Color.b, 1-coef));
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
