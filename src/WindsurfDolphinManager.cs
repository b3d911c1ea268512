/*
 * Shows a dolphin at intervals ahead of the windsurf. Start schedules Animate, which picks a
 * random animation, moves the dolphin in front of the surf at its own height, turns it along the
 * surf's horizontal velocity, starts a coroutine that plays the clip while translating at the
 * clip's speed, and reschedules itself with Invoke.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WindsurfDolphinManager : MonoBehaviour
{

	[System.Serializable]
	public class DolphinAnim
	{
		public string animName;
		public float translationSpeed;
	}
	
	
	public float timeBetweenTwoAnims;
	
	Vector3 direction;
	
	public List<DolphinAnim> listDolphinAnims = new List<DolphinAnim> ();

    float nextTimeAnimate {
		// The interval varies by up to 20 percent either way, e.g. 10 gives 8 to 12 seconds.
		get { return timeBetweenTwoAnims * (1 + 0.2f * (Random.value - .5f) * 2); }
    }
	
	IEnumerator AnimateCoroutine (DolphinAnim anim) {
		float elapsedTime = 0;
		float duration = animation[anim.animName].length;
		
		animation.Play(anim.animName);
		
		while (elapsedTime < duration) {
			transform.position += direction * anim.translationSpeed * Time.deltaTime;
			
			elapsedTime += Time.deltaTime;
			yield return null;
		}
		
	}

	void Animate()
	{
		int index = Random.Range (0, listDolphinAnims.Count);
		DolphinAnim anim = listDolphinAnims [index];
			
		
		// The lead distance is max(speed, 10) × clip length × 1.5, e.g. speed 8 and a 2 s clip
		// give 30 units ahead.
		Vector3 pos = Windsurf.manager.transform.position + Windsurf.manager.transform.forward * Mathf.Max (Windsurf.manager.rigidbody.velocity.magnitude, 10) * animation [anim.animName].length * 1.5f;
		pos.y = transform.position.y;
		
		direction = new Vector3(Windsurf.manager.rigidbody.velocity.x, 0, Windsurf.manager.rigidbody.velocity.z).normalized;
		// With zero horizontal velocity the previous facing is kept and the coroutine translates
		// by zero.
		if (direction.magnitude != 0) {
			transform.forward = direction;
		}
		transform.position = pos;
		
		StartCoroutine( AnimateCoroutine (anim));
		
		Invoke("Animate", nextTimeAnimate);
		
	}
	
	// Use this for initialization
	void Start ()
	{
		Invoke("Animate", nextTimeAnimate);
	}
}
