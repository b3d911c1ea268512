/*
 * Pulses the object's local scale, and optionally a SpriteText color, in swings run by a coroutine
 * that restarts itself. OnEnable records the current scale as the rest scale before starting,
 * while Animate restarts from that stored scale without reading it again. Each swing lasts
 * durationAnimLoop, restores scale and color, and waits durationPause. It then starts again until
 * nSwings swings are done or disableAfterAnimation is set, when the component disables itself.
 */
using UnityEngine;
using System.Collections;

public class SpriteRescaleLoop : MonoBehaviour {

	public float durationAnimLoop;
	public float durationPause;
	public float targetScaleCoef;
	private Vector3 initScale;

	public bool disableAfterAnimation;
	
	public bool swingColor;
	public Color targetColor = Color.red;
	private SpriteText spriteText;

	public int nSwings = int.MaxValue;
	private int swings;

	// Animate coroutine
	IEnumerator AnimateCoroutine() {
		float elapsedTime = 0.0f;
		Color initColor = Color.white;
		if (spriteText && swingColor) {
			initColor = spriteText.Color;
		}
		while (elapsedTime < durationAnimLoop) {
			float k = Mathf.Repeat(elapsedTime / durationAnimLoop, 1.0f);
			// |sin(2πk)| rises and falls twice per loop, so the scale peaks at k=0.25 and k=0.75
			// and passes back through initScale at k=0.5.
			transform.localScale = Vector3.Lerp(initScale, targetScaleCoef * initScale, Mathf.Abs(Mathf.Sin(k * 2.0f * Mathf.PI)));
			if (spriteText && swingColor) {
				spriteText.SetColor(Color.Lerp(initColor, targetColor, k));
			}
			elapsedTime += Time.deltaTime;
			yield return null;
		}

		// Set to initial scale !
		transform.localScale = initScale;
		if (spriteText && swingColor) {
			spriteText.SetColor(initColor);
		}
		yield return new WaitForSeconds(durationPause);

		// Next swing !
		swings++;
		if (!disableAfterAnimation && swings < nSwings) {
			// Re-call this function for a pulsing effect !
			StartCoroutine(AnimateCoroutine());
		} else {
			this.enabled = false;
		}
	}

	public void Animate () {
		// Start coroutine
		swings = 0;
		if (!spriteText) {
			spriteText = GetComponent<SpriteText>();
		}
		transform.localScale = initScale;
		StopAllCoroutines();
		StartCoroutine(AnimateCoroutine());
	}

	void OnEnable () {
		// Start coroutine
		swings = 0;
		if (!spriteText) {
			spriteText = GetComponent<SpriteText>();
		}
		initScale = transform.localScale;
		StopAllCoroutines();
		StartCoroutine(AnimateCoroutine());
	}
	
	void OnDestroy () {
		if (transform) {
			// Reset init scale
			transform.localScale = initScale;
		}
	}

	void OnDisable () {
		// Reset init scale
		transform.localScale = initScale;
	}
}
