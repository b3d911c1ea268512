/*
 * Drives a physics ball whose tuning values are read live from FootballVariables.manager. Init,
 * after InstantiateGFX has created the visual, sets bounciness and starts a reset: the body turns
 * kinematic at a start position and the visual blinks during the wait. The ball is then launched
 * at 60 degrees to a random side and the base gravity is fixed. Each frame Update scales global
 * gravity by vertical speed and counts apexes above the screen, while FixedUpdate caps speed. A
 * ground hit schedules another reset after one second, and BallVanish stops all of this.
 */
using UnityEngine;
using System.Collections;

public class FootballBall : MonoBehaviour {
	
	public float gravity
	{
		get { return FootballVariables.manager.gravity; }
	}
	
	bool boosterCoef1SetupOK = false;
	private float boosterCoef1 = 1;
	private float BoosterCoef1
	{
		// Boost 2 wins when both are active; with neither, the last coefficient set is kept,
		// starting at 1.
		get {
			if (AthleticEvent.manager.isBoost1Active) {
				boosterCoef1 = FootballVariables.manager.booster1Coef1;
			}
			if (AthleticEvent.manager.isBoost2Active) {
				boosterCoef1 = FootballVariables.manager.booster2Coef1;
			}
			boosterCoef1SetupOK = true;
			return boosterCoef1;
		}
	}
	
	private float bounciness
	{
		get { return FootballVariables.manager.ballBounciness; }
	}
	
	private float drag
	{
		get { return FootballVariables.manager.ballDrag; }
	}
	
	private float maxSpeed
	{
		get { return FootballVariables.manager.ballMaxSpeed; }
	}
	
	private float ballStartSpeed
	{
		get { return FootballVariables.manager.ballStartSpeed; }
	}
	
	private float ballStartPosXAmp
	{
		get { return FootballVariables.manager.ballStartPosXAmp; }
	}
	
	private float ballStartPosY
	{
		get { return FootballVariables.manager.ballStartPosY; }
	}
	
	private float ballTimeReset
	{
		get { return FootballVariables.manager.ballTimeReset; }
	}
	
	private float coefDynamicGravity
	{
		get { return FootballVariables.manager.coefDynamicGravity; }
	}
	
	[HideInInspector]
	public int nTimesHitGround = 0;
	
	[HideInInspector]
	public int nTimesOutOfScreen = 0;
	
	Vector3 startPosition;
	
	GameObject ballGfxGO;

	private Vector3 startGravity;
	
	private float lastTimeHitGround;
	
	
	void Awake()
	{
		startPosition = transform.position;
	}
	
	Vector3 InitPosition(float ampX)
	{
		// X is uniform in [−ampX, ampX]: ampX 3 and Random.value 0.25 give −1.5.
		return new Vector3(ampX * (Random.value-0.5f)*2, ballStartPosY, startPosition.z);
	}
	
	private IEnumerator ResetBallCoroutine(float duration)
	{
		// Cleared so apex detection in Update does not compare against the previous flight.
		previousVelocity = Vector3.zero;
		float elapsedTime = 0;
		while (elapsedTime < duration) {
			// The ball is visible on 15 of every 20 frames, which makes it blink while it waits.
			ballGfxGO.renderer.enabled = Time.frameCount % 20 < 15;
			elapsedTime += TimeManager.manager.deltaTime;
			yield return null;
		}
		rigidbody.isKinematic = false;
		rigidbody.drag = drag;
		startGravity = new Vector3(0, -gravity, 0) * BoosterCoef1;
		Debug.Log("Football BoosterCoef1 = " + BoosterCoef1);
		Debug.Log("Football startGravity = " + startGravity);
		hasBeenInitiated = true;
		float angle = 60 * Mathf.PI / 180;
		// At 60° the direction is (±0.5, 0.866); Mathf.Sign never returns 0, so the ball always
		// goes left or right.
		rigidbody.velocity = new Vector3(Mathf.Cos(angle) * Mathf.Sign(Random.value-0.5f), Mathf.Sin(angle)) * ballStartSpeed;

		ballGfxGO.renderer.enabled = true;
	}
	private void ResetBall(float duration, float ampX)
	{
		// Kinematic keeps physics from moving the ball during the wait.
		rigidbody.isKinematic = true;
		transform.position = InitPosition(ampX);
		StartCoroutine(ResetBallCoroutine(duration));
	}
	
	private void ResetBallInvoke()
	{
		ResetBall(ballTimeReset, ballStartPosXAmp);
	}
	
	public void BallVanish()
	{
		StopAllCoroutines();
		// Also drops a reset already scheduled by a ground hit.
		CancelInvoke("ResetBallInvoke");
		rigidbody.isKinematic = true;
		collider.enabled = false;
		ballGfxGO.renderer.enabled = false;
		shadow.gameObject.SetActiveRecursively(false);
	}
	
	public void Init()
	{
		collider.material.bounciness = bounciness;
			// The first launch waits 2.5 seconds and starts from the centre (x = 0).
			ResetBall(2.5f, 0);
	}
	
	Vector3 previousVelocity = Vector3.zero;
	
	bool hasBeenInitiated = false;
	void Update()
	{
			if (hasBeenInitiated) {
				// Gravity grows with vertical speed: coefDynamicGravity 0.5 and |vy| at a quarter
				// of maxSpeed give a sqrt of 0.5, so gravity is 0.75 × startGravity. Near the top
				// of a bounce it falls to coefDynamicGravity × startGravity.
				float coefSpeed = Mathf.Clamp01(Mathf.Abs(rigidbody.velocity.y) / maxSpeed);
				
				Physics.gravity = Vector3.Lerp(coefDynamicGravity * startGravity, startGravity,
				Mathf.Sqrt(coefSpeed));
			}
			
			// Vertical velocity turning from up to down marks the top of a flight, which counts
			// only if that top is above the screen.
			if (previousVelocity.y > 0 && rigidbody.velocity.y < 0) {
				
			if (Camera.main.WorldToViewportPoint(transform.position).y > 1) {
					nTimesOutOfScreen++;
				}
			}
			
			previousVelocity = rigidbody.velocity;
		
	}
	
	void FixedUpdate()
	{
		if (!rigidbody.isKinematic) {
			// Rescales the velocity to at most maxSpeed while keeping its direction.
			if (rigidbody.velocity.magnitude > 0)
				rigidbody.velocity = rigidbody.velocity.normalized * Mathf.Min(maxSpeed, rigidbody.velocity.magnitude);
		}
	}
	
	public Projector shadow;
	
	
	public void InstantiateGFX()
	{
		ballGfxGO = Instantiate(MediaManager.manager.GetMedia("BALL")) as GameObject;
		ballGfxGO.transform.parent = transform;
		ballGfxGO.transform.localPosition = Vector3.zero;
		MeshRenderer[] renderers = ballGfxGO.GetComponentsInChildren<MeshRenderer>();
		foreach(MeshRenderer meshRend in renderers)
		{
			meshRend.gameObject.layer = LayerMask.NameToLayer("ball");
		}
	}
	
	public float coefSizeBooster;
	
	public void InstantiateBooster()
	{
		GameObject boosterGO = Instantiate(MediaManager.manager.GetMedia("BOOSTER")) as GameObject;
		boosterGO.transform.parent = ballGfxGO.transform.parent;
		boosterGO.transform.localPosition = ballGfxGO.transform.localPosition;
		boosterGO.transform.localEulerAngles = ballGfxGO.transform.localEulerAngles;
		// The collider radius and shadow size are scaled by the same factor as the new visual.
		boosterGO.transform.localScale *= coefSizeBooster;
		Destroy(ballGfxGO.gameObject);
		ballGfxGO = boosterGO;
		
		MeshRenderer[] renderers = ballGfxGO.GetComponentsInChildren<MeshRenderer>();
		foreach(MeshRenderer meshRend in renderers)
		{
			meshRend.gameObject.layer = LayerMask.NameToLayer("ball");
		}
		
		GetComponent<SphereCollider>().radius *= coefSizeBooster;
		shadow.orthographicSize *= coefSizeBooster;
	}
	
	void OnCollisionEnter(Collision col)
	{
		if (TimeManager.manager && TimeManager.manager.isRunning) {
			if (col.gameObject.name.Equals("Ground"))
			{
				// Hits within 2 seconds of the last counted one are ignored; since
				// lastTimeHitGround starts at 0, so is any hit in the first 2 seconds of elapsed
				// time.
				if (TimeManager.manager.elapsedTime - lastTimeHitGround > 2.0f) {
					Invoke("ResetBallInvoke", 1.0f);
					
					AthleticEvent.manager.PlaySound("FAIL2", 0f, false);
					
					lastTimeHitGround = TimeManager.manager.elapsedTime;
					nTimesHitGround++;	
					
					FootballRacket.manager.ResetScore();
				}
			}
		}
	}
}
