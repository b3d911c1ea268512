/*
 * Hammer in the hammer throw. Init reattaches it, kinematic, to a named parent for the swing. Fly
 * detaches it with a launch velocity and adds an orientation component, and FixedUpdate predicts
 * the landing to place a mole prop shortly before impact. OnCollisionEnter handles landing on
 * ground or limit colliders: it plays effects, checks the field sector for a foul and schedules
 * the end of the action.
 */
using UnityEngine;

public class HammerThrowerHammer : MonoBehaviour {
	public Animation animationHammer;
	public string clipAnimOscillate;
	public string clipAnimHit;
	public string hammerParentName;

	private Vector3 startPosition;
	private Quaternion startRotation;

	public string BouletName;

	private HammerThrowHammerOrientation hammerOrientation;
	
	public Vector3 refPosForPerformance;
	public TrailRenderer trail;
	
	private float performance;
	public float Performance{
		get{
			if(HammerThrower.manager.step == HammerThrower.STEP.throwing && hammerOrientation != null){
				// Performance only grows while throwing and in flight: it keeps the maximum
				// distance of the boulet from refPosForPerformance, negative when the boulet is
				// behind that point in x.
				performance = Mathf.Max(performance, (Boulet.position - refPosForPerformance).magnitude * Mathf.Sign((Boulet.position - refPosForPerformance).x));
			}
			return performance;
		}
	}
	
	private Transform boulet;
	
	public Transform Boulet{
		get{
			if(!boulet){
				// Looked up by child name on first use and cached once found.
				boulet = transform.FindChild(BouletName);
			}
			return boulet;
		}
	}
	
	public bool throwWasStraight;
	
	void Awake(){
		startPosition = transform.position;
		startRotation = transform.rotation;
	}
		
	public void Init(){
		
		this.performance = 0;
		
		transform.parent = GameObject.Find(hammerParentName).transform;
		
		transform.localPosition = Vector3.zero;
		transform.localEulerAngles = new Vector3(0, 90, 0);
		
		// Kinematic, so physics does not move the hammer while it is parented for the swing.
		rigidbody.isKinematic = true;
				
		trail.transform.parent = Boulet;
		trail.transform.localPosition = Vector3.zero;
		
		// Removes any orientation component left from a previous throw.
		Destroy(hammerOrientation);
	}
	
	public float TimeToImpact(){
		Vector3 velocity = rigidbody.velocity;
		Vector3 position = transform.position;
    	// Solves y + vy*t + g*t*t/2 = 0 and keeps the later root. With y=2, vy=0 and g=-9.81,
    	// delta is 39.24 and the result is about 0.64 s.
    	float delta = velocity.y * velocity.y - 2 * Physics.gravity.y * position.y;
		return Mathf.Max( (-velocity.y + Mathf.Sqrt(delta)) / (1 * Physics.gravity.y), (-velocity.y - Mathf.Sqrt(delta)) / (1 * Physics.gravity.y));
	}
	
	public void Fly(Vector3 velocity){
		transform.parent = null;
		rigidbody.isKinematic = false;
		rigidbody.velocity = velocity;
			
		// The Vector3 (x, z, 0) converts to a Vector2 holding the horizontal x and z.
		Vector2 projectedVelocity = new Vector3(velocity.x, velocity.z);
		// Straight means heading toward +x and within 2 degrees of the x axis.
		throwWasStraight = Mathf.Sign(projectedVelocity.x) > 0 && 
			Mathf.Acos(projectedVelocity.normalized.x) * 180/Mathf.PI <= 2.0f;
		
		hammerOrientation = gameObject.AddComponent<HammerThrowHammerOrientation>();
		// The orientation component is given the starting height as its floor.
		hammerOrientation.minPosY = startPosition.y;
		
		animationHammer.Play(clipAnimOscillate);
	}
	
	private GameObject moleAndHoleGO;
	private bool moleHasBeenPositioned;
	
	void FixedUpdate(){
		// Runs only in flight, only when a mole exists and only until it has been placed once.
		if(moleAndHoleGO && !rigidbody.isKinematic && !moleHasBeenPositioned){
			float T = TimeToImpact();
			
			Vector3 impactPoint = transform.position + rigidbody.velocity * T;
			impactPoint.y = 0;
			
			// The mole is placed when impact is under 2 s away and more than 10 units from the
			// origin: one unit short of the impact along its radius, and one unit toward +z.
			if(T < 2  && impactPoint.magnitude > 10 && moleAndHoleGO){
				moleHasBeenPositioned = true;
				moleAndHoleGO.transform.position = impactPoint - impactPoint.normalized * 1 + Vector3.forward * 1;
				moleAndHoleGO.SetActiveRecursively(true);
			}
		}
		
	}
	
	public void InstantiateGFX(){
		hammerGfxGO = Instantiate(MediaManager.manager.GetMedia("HAMMER")) as GameObject;
		hammerGfxGO.transform.parent = transform;
		hammerGfxGO.transform.localPosition = Vector3.zero;
		hammerGfxGO.transform.localEulerAngles = new Vector3(0, 270, 0);
		this.animationHammer = hammerGfxGO.animation;
		
		// The mole is only created when no boost is active.
		if(!AthleticEvent.manager.isBoostActive){
			this.moleAndHoleGO = Instantiate(MediaManager.manager.GetMedia("MOLE_AND_HOLE")) as GameObject;
			this.moleAndHoleGO.transform.localScale = Vector3.one;
			this.moleAndHoleGO.SetActiveRecursively(false);
		}
	}
	
	private GameObject hammerGfxGO;
	
	/// <summary>
	/// Swaps the hammer visual for the booster model at the same local pose, and rebinds
	/// animationHammer so clips play on the new model.
	/// </summary>
	public void InstantiateBooster(){
		GameObject new_hammerGfxGO = (Instantiate(MediaManager.manager.GetMedia("BOOSTER")) as GameObject);
		new_hammerGfxGO.transform.parent = hammerGfxGO.transform.parent;
		new_hammerGfxGO.transform.localPosition = hammerGfxGO.transform.localPosition;
		new_hammerGfxGO.transform.localEulerAngles = hammerGfxGO.transform.localEulerAngles;
		this.animationHammer = new_hammerGfxGO.animation;
		Destroy(hammerGfxGO);
		hammerGfxGO = new_hammerGfxGO;
	}
		
	void ActionIsOver(){
		AthleticEvent.manager.ActionIsOver();
	}
	
	void InstantiateDeflatedFrog(){
		GameObject frogGO = Instantiate(MediaManager.manager.GetMedia("DEFLATED_FROG")) as GameObject;
		// Uses the boulet field that the Boulet property has already filled.
		frogGO.transform.position = boulet.transform.position;
		frogGO.transform.eulerAngles = new Vector3(hammerGfxGO.transform.eulerAngles.x, hammerGfxGO.transform.eulerAngles.y, 0);
		hammerGfxGO.SetActiveRecursively(false);
	}
	
	void OnCollisionEnter(Collision col){
		// hammerOrientation is destroyed below, so only the first ground or limit contact of a
		// flight is handled.
		if(!rigidbody.isKinematic && hammerOrientation){
			if(col.collider.name.ToUpper().Contains("GROUND") || col.collider. name.ToUpper().Contains("LIMIT")){
			
				rigidbody.velocity = Vector3.zero;
				animationHammer.CrossFade(clipAnimHit);
				Destroy(hammerOrientation);
				
				if(AthleticEvent.manager.isBoostActive){
					AthleticEvent.manager.PlaySound("FROG_IMPACT");
					// A zero-delay Invoke defers the frog swap out of the collision callback.
					Invoke("InstantiateDeflatedFrog", 0);
				}else{
					AthleticEvent.manager.PlaySound("WEIGHT_IMPACT");
				}
				
				SpriteRoot hitSprite = GameManager.InstantiateHit(1, new Vector3(Boulet.position.x, 0.05f, Boulet.position.z), Vector3.up, Vector3.one*3, 1, 0).GetComponent<PackedSprite>();
				hitSprite.SetColor(Color.white);
				
				GameObject holeGo = Instantiate(MediaManager.manager.GetMedia("MOLE_HOLE")) as GameObject;
				holeGo.transform.position = new Vector3(Boulet.position.x, 0, Boulet.position.z);
				
				if(this.moleAndHoleGO && this.moleAndHoleGO.active){
					moleAndHoleGO.GetComponentInChildren<Animation>().Play();
				}
				
				GameObject dustParticlesGO = Instantiate(MediaManager.manager.GetMedia("DUST")) as GameObject;
				dustParticlesGO.transform.position = new Vector3(Boulet.position.x, 0, Boulet.position.z);
				dustParticlesGO.particleEmitter.Emit();
				
				// Only while time remains and the step is throwing: the action ends after 2
				// seconds. A landing outside the sector is a foul and sets the step to failed;
				// otherwise, reaching the objective spawns particles.
				if(!AthleticEvent.manager.timeOut){
					if(HammerThrower.manager.step == HammerThrower.STEP.throwing ){
						Invoke("ActionIsOver", 2);
					
						if(!HammerThrowerFieldManager.manager.ContainsPoint(Boulet.position)){
							GameManager.manager.DisplayBigRescalingMessage(LANG.manager.TEXT("FOUL"), 1, 2);
							
							HammerThrower.manager.step = HammerThrower.STEP.failed;
						}
						else if(AthleticEvent.manager.objectiveIsReached){
							AthleticEvent.manager.InstantiateObjectiveReachedParticles();
						}
					}
				}
			}
		}
	}
}
