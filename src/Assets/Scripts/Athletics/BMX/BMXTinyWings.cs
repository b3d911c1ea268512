/*
 * Moves a rigidbody bike across a mesh landscape in the XY plane and keeps it turned to match the
 * terrain. Update raycasts down to the landscape collider to track ground contact and reads a held
 * single touch: on the ground it changes the target speed, in the air it bends the path downward.
 * While falling in the air, Update predicts where the flight path meets the terrain and eases the
 * z rotation toward the slope there. FixedUpdate applies a drive force along the slope, an extra
 * downward force and the pedal animation rate. onGround is shared state written by Update,
 * OnCollisionEnter and OnCollisionExit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BMXTinyWings : MonoBehaviour {

	public float maxMoveForce = 15;
	public float jumpForce = 10;
	
	public float coefIncRelMoveForce;
	
	public float coefDecRelMoveForce;
	
	private float relMoveForce = 0;
	
	private bool onGround;
	
	private float lastOnGround;
	
	private float lastJump;

	public float gravity = 200;

	public float airControlTorque = 15;

	public GameObject landscape;
	
	private bool isGameOver = false;
	
	public PackedSprite spritePedal;
	
	public PackedSprite spriteJump;
	
	public float minSpeedPedalAnim;
	
	public float maxSpeedPedalAnim;
	
	private float speedRelPedalAnim=0;
	
	public float speedPedalAnimDecRate;

	private Vector3 previousMousePos;

	private MeshCollider landscapeCollider;
	
	private float timeLastJumpAnim=0;

	//List of debug spheres object
	private List<GameObject> listSpheresDebug = new List<GameObject>();
	
	public float speedMin;
	public float speedMax;
	[HideInInspector]
	public float currSpeed;
	private float indexFrame = 0;
	private bool changedAnimSpeed;
	private float targetForce; 
	


	private Vector3 terrainTrajectoryIntersection;
	
	public float coefGravity;
	void Start () 
	{
		landscapeCollider = landscape.GetComponent<MeshCollider>();
		relMoveForce = 0;
		speedRelPedalAnim =0;
		onGround = false;
		currSpeed = speedMin;
	}
	
	
	void Update () 
	{
		
		// eulerAngles.z comes back in 0..360, so it is remapped to -180..180 so that the Lerp
		// toward targetAngle takes the short way; for example 350 becomes -10.
		float rotAngle = transform.rotation.eulerAngles.z;
		if(rotAngle>180)
			rotAngle-=360;
		
		float targetAngle = rotAngle;
		
		
		RaycastHit hit;
		// The ray starts 2 units above the bike, so it still finds the terrain when the bike sits
		// slightly below the surface.
		bool hasHit = landscapeCollider.Raycast(new Ray(transform.position+Vector3.up*2, -Vector3.up), out hit, Mathf.Infinity);
		// Only one finger held still counts as pressing; a moving finger or a second touch does
		// nothing here.
		if(Input.touchCount==1 && Input.touches[0].phase == TouchPhase.Stationary)
		{
			if(onGround)
			{
				// Going downhill (velocity.y < 0) pulls currSpeed toward speedMax at rate 4; level
				// or uphill pulls it toward speedMin at rate 2.
				if(rigidbody.velocity.y<0)
					currSpeed = Mathf.Lerp(currSpeed, speedMax, Time.smoothDeltaTime*4);
				else
					currSpeed = Mathf.Lerp(currSpeed, speedMin, Time.smoothDeltaTime*2);
			}
			else
			{
				//We push the button but we are not on the ground, so we push the bmx down a bit
				Debug.Log("PUSSHING BUTTON" + Time.time);
				// Tilts the velocity down but keeps its length; for example (10,0,0) becomes
				// (10,-2,0) rescaled to length 10, about (9.81,-1.96,0).
				rigidbody.velocity = (rigidbody.velocity + Vector3.down*2).normalized*rigidbody.velocity.magnitude;
				
				
			}
		}
		
		// Runs every frame whatever the input, so currSpeed drifts slowly back to speedMin.
		currSpeed = Mathf.Lerp(currSpeed, speedMin, Time.smoothDeltaTime*0.25f);
		
		
		
		//We are no more on the ground if the bmx has been lifted more than 1 unit or has no landscape under it
		if(!hasHit || (transform.position-hit.point).magnitude>1)
			onGround = false;
		
		//Here we trigger the jump animation during a jump
		if(!onGround && hasHit && (transform.position-hit.point).magnitude>10 && !spriteJump.gameObject.active && Time.time-timeLastJumpAnim>3)
		{
			// Together with the 3 second check above, this starts the jump animation at most once
			// every 3 seconds, and only when the bike is more than 10 units above the terrain.
			timeLastJumpAnim = Time.time;
			StartJumpAnim();
		}
		//We control the air control of the bmx, aiming to always have the bmx in the air tangent to the terrain at landing
		if(!onGround && rigidbody.velocity.y<0)
		{
			
			// Sets terrainTrajectoryIntersection, which is Vector3.zero when no landing point was
			// found.
			ComputeTerrainTrajectoryIntersection();
			Vector3 targetTangent;
			
			// The predicted landing point is used only if one exists and the bike is at least 3
			// units up; closer in, the slope directly below is used.
			if(terrainTrajectoryIntersection!=Vector3.zero && (!hasHit || (transform.position-hit.point).magnitude>=3))
			{
				targetTangent = ComputeTangentVectToTerrain(terrainTrajectoryIntersection).normalized;
			}
			else
			{
				targetTangent = ComputeTangentVectToTerrain(transform.position).normalized;
			}
			
			// Only right-pointing tangents set an angle: for the tangent (0.8,0.6), acos(0.8) is
			// about 36.9 degrees and sign(0.6) keeps it positive. Otherwise targetAngle stays at
			// the current angle and the bike does not turn.
			if(targetTangent.x>0)
				targetAngle = ((Mathf.Acos(targetTangent.x)*Mathf.Sign(targetTangent.y)*180/Mathf.PI));
			
		}
		else
			rigidbody.angularVelocity/=1.5f;
		
		float rotationSpeed = 2;
		if(hasHit)
		{
			// When falling, the rotation eases faster closer to the ground: rate 4 at the surface,
			// 2 at 10 or more units, and 3 at 5 units.
			if(rigidbody.velocity.y<0)
				rotationSpeed = Mathf.Lerp(2,4,1-Mathf.Clamp01((transform.position-hit.point).magnitude/10));
		}
		rotAngle = Mathf.Lerp(rotAngle, targetAngle, Time.smoothDeltaTime*rotationSpeed);
		
		// Only z is kept, so any x or y rotation from physics is thrown away each frame.
		transform.rotation = Quaternion.Euler(0,0,rotAngle);
		
	}
	
	/// <summary>
	/// Casts two downward rays from 2 units above pos and 0.2 units to its right and returns the
	/// difference of the two hit points. The result is an unnormalized slope vector, and callers
	/// normalize it.
	/// </summary>
	private Vector3 ComputeTangentVectToTerrain(Vector3 pos)
	{
		RaycastHit hitUp;
		
		landscapeCollider.Raycast(new Ray(pos+Vector3.up*2, -Vector3.up), out hitUp, Mathf.Infinity);
		Vector3 vectUp = hitUp.point;
		RaycastHit hitRight;
		
		landscapeCollider.Raycast(new Ray(pos+Vector3.right*0.2f+Vector3.up*2, -Vector3.up), out hitRight, Mathf.Infinity);
		
		
		Vector3 vectRight = hitRight.point;
		
		return (vectRight-vectUp);
	}
	
	
	void FixedUpdate() 
	{
		if(onGround)
		{
			Vector3 vectorTangent = ComputeTangentVectToTerrain(transform.position);
			// The target is how well the bike's right axis lines up with the slope, clamped to
			// 0..1, so a bike facing back down the slope gets no drive.
			targetForce = Mathf.Clamp01(Vector3.Dot(vectorTangent.normalized, transform.right))*1.0f;
			relMoveForce = Mathf.Lerp(relMoveForce, targetForce, Time.fixedDeltaTime*2);
			
			// Scales the force by the speed still missing below currSpeed; with currSpeed 20 and
			// speed 15 the factor is 5, and it is 0 at or above currSpeed.
			rigidbody.AddForce( vectorTangent.normalized*relMoveForce*maxMoveForce*(currSpeed -  Mathf.Clamp(rigidbody.velocity.magnitude, 0, currSpeed)), ForceMode.Force);

		}
		
		// Extra gravity on top of the rigidbody's own, scaled by fixedDeltaTime.
		rigidbody.AddForce( gravity*Vector3.down*Time.fixedDeltaTime, ForceMode.Force);

		if(onGround)
		{
			speedRelPedalAnim = Mathf.Lerp(speedRelPedalAnim, 1, Time.fixedDeltaTime*4);


		}
		else
		{
			// In the air the pedal factor drops by speedPedalAnimDecRate per second and stays
			// within 0..1; on the ground it rises toward 1.
			speedRelPedalAnim=Mathf.Clamp01(speedRelPedalAnim - speedPedalAnimDecRate*Time.fixedDeltaTime);
		}
		
		UVAnimation uvAnim = spritePedal.GetAnim("Pedale");

		// The frame rate is the pedal factor times a rate picked between min and max by
		// speed/speedMax.
		uvAnim.framerate = speedRelPedalAnim*Mathf.Lerp(minSpeedPedalAnim, maxSpeedPedalAnim, Mathf.Clamp01(rigidbody.velocity.magnitude/speedMax));
		
		
		// indexFrame is kept as a float so partial frames carry over between steps; the frame
		// played is truncated and wrapped by the frame count.
		indexFrame = indexFrame + uvAnim.framerate*Time.fixedDeltaTime;
		
		if(spritePedal.gameObject.active)
			spritePedal.PlayAnim(uvAnim, (int)indexFrame % uvAnim.GetFrameCount());
	}
	/// <summary>
	/// Any contact sets onGround and resets relMoveForce to 0, so the drive force builds up again
	/// from zero after each touch. isGameOver makes the rock branch run once.
	/// </summary>
	void OnCollisionEnter(Collision collision) 
	{
		
		foreach(ContactPoint contact in collision.contacts) 
		{
			if(contact.otherCollider.name.Contains("Landscape"))
			{
				onGround=true;
			}
			if(contact.otherCollider.name=="_Rock" && !isGameOver)
			{
				isGameOver = true;
				IRageSpline rage = this.GetComponent(typeof(RageSpline)) as IRageSpline;
				rage.SetFillColor1(new Color(1,0.2f,0.2f));
				rage.RefreshMesh();
				// GameOverFinal, called by name after 2 seconds, loads scene 0.
				Invoke("GameOverFinal", 2);
			}
		}
		onGround=true;
		relMoveForce = 0;
	}
	
	public void GameOverFinal()
	{
		Application.LoadLevel(0);
	}
	
	private void StartJumpAnim()
	{
		spriteJump.gameObject.active = true;
		
		spritePedal.gameObject.active = false;
		spriteJump.PlayAnim("Saut");
		// StartPedaleAnim is called after the jump clip's length and switches the sprites back.
		Invoke("StartPedaleAnim", spriteJump.GetAnim("Saut").GetLength());
	}
	
	private void StartPedaleAnim()
	{
		spriteJump.gameObject.active = false;
		spritePedal.gameObject.active = true;
	}
	
	/// <summary>
	/// Over 2*tSummit seconds, gravity follows startGravity*(1-0.75*sin(pi*t/duration)), so it dips
	/// to 25% at tSummit and then rises again. It is set back exactly to startGravity at the end.
	/// </summary>
	private IEnumerator ModifyGravity(float tSummit)
	{
		float elapsedTime = 0;
		float duration = tSummit*2;
		float startGravity = gravity;
		while (elapsedTime < duration)
		{
			gravity = startGravity*(1 - 0.75f*Mathf.Sin((elapsedTime*Mathf.PI)/duration));
			
			elapsedTime += Time.deltaTime;
			yield return null;
		}
		
		gravity=startGravity;
	}
	
	/// <summary>
	/// Steps a ballistic path in steps of 4*fixedDeltaTime for up to 10 seconds and casts a ray
	/// along each step; the first hit becomes the landing point. With fixedDeltaTime 0.02 that is
	/// 0.08 s steps, at most 125 of them. Velocity z is zeroed to stay in the plane, and gravity
	/// adds coefGravity*gravity/mass per second.
	/// </summary>
	private void ComputeTerrainTrajectoryIntersection()
	{
		Vector3 position = transform.position;
		Vector3 velocity;
		
		float t;
		float DELTA_T = 0.5f;
		
		float distanceToIntersection = -1;
		
		float currentGravity = gravity;
		
		velocity = rigidbody.velocity;
		velocity.z = 0;
		
		
		for(t = 0; t < 10;)
		{
			float deltaTime = Time.fixedDeltaTime * 4;
			
			Vector3 newPos = position + velocity*deltaTime;
			
			Vector3 direction = newPos - position;
			
			RaycastHit hit;
			
			if((direction != Vector3.zero) && (landscapeCollider.Raycast(new Ray(position, direction.normalized), out hit, direction.magnitude)))
			{
				terrainTrajectoryIntersection = hit.point;
				
				return;
			}
			
			currentGravity = gravity;
			
			velocity+= coefGravity*currentGravity*Vector3.down*deltaTime/rigidbody.mass;
			
			position = newPos;
			
			t+=deltaTime;
		}
		// No hit within the horizon is stored as zero, and Update treats zero as "no landing
		// point".
		terrainTrajectoryIntersection = Vector3.zero;
		
	}
	
	/// <summary>
	/// Leaving any contact clears onGround, even if another contact remains.
	/// </summary>
	void OnCollisionExit(Collision collision)
	{
		onGround=false;
		
	}
}
