/*
 * Grows or shrinks the object from a start scale to that scale times targetScaleCoef over duration
 * seconds, fading its assigned PackedSprite (or, if none is assigned, every PackedSprite in its
 * children), then destroys or deactivates it. Start records the current scale, collects child
 * sprites when needed and calls Animate, which stops any running coroutine before starting a new
 * one.
 */
using UnityEngine;
using System.Collections;

public class ScaleAndFadeOut : MonoBehaviour
{
	public PackedSprite sprite;
	private PackedSprite[] sprites;
	public float targetScaleCoef;
	public float duration;
	private Vector3 startScale;
	public bool destroyOnEnd = true;
	public float remainingAlpha = 0.1f;

	IEnumerator AnimateCoroutine()
	{
		Vector3 targetScale = startScale * targetScaleCoef;

		float elapsedTime = 0;
		while(elapsedTime < duration) 
		{
			float k = elapsedTime / duration;
			// The square root makes scaling fast at first and slow near the end; at k=0.25 it is
			// already halfway.
			transform.localScale = Vector3.Lerp(startScale, targetScale, Mathf.Sqrt(k));

			if (sprite)
			{
				// Alpha falls as (1-k)² but never below remainingAlpha; at k=0.5 it is 0.25.
				Color newColor = new Color(sprite.color.r, sprite.color.g, sprite.color.b, Mathf.Max((1f-k)*(1f-k), remainingAlpha));
				sprite.SetColor(newColor);
			}
			else
			{
				foreach (PackedSprite spr in sprites)
				{
					Color newColor = new Color(spr.color.r, spr.color.g, spr.color.b, Mathf.Max((1f-k)*(1f-k), remainingAlpha));
					spr.SetColor(newColor);
				}
			}

			elapsedTime += Time.deltaTime;
			yield return null;
		}

		if (destroyOnEnd)
		{
			Destroy(gameObject);
		}
		else
		{
			gameObject.SetActiveRecursively(false);
		}

	}

	public void Awake()
	{
	}

	public void Animate(Vector3 startScale)
	{
		this.startScale = startScale;
		StopAllCoroutines();
		StartCoroutine(AnimateCoroutine());
	}


	void Start ()
	{
		startScale = transform.localScale;
		if (!sprite) sprites = GetComponentsInChildren<PackedSprite>();
		Animate(startScale);
	}
}
