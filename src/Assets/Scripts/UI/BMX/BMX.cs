/*
 * Drives a bike rigidbody over a landscape mesh. A touch drag builds relMoveForce between 0 and 1
 * while grounded. In the air, device tilt rotates the bike. FixedUpdate pushes the bike along the
 * slope sampled by two raycasts. Collisions set the ground flag, and hitting an object named _Rock
 * tints the spline red and reloads scene 0 after two seconds.
 */
using UnityEngine;

public class BMX : MonoBehaviour
{
	public float maxMoveForce = 40.0f;
	public float jumpForce = 10.0f;
	public float gravity = 200.0f;
	public float airControlTorque = 15.0f;
	
	public float coefIncRelMoveForce;
	public float coefDecRelMoveForce;
	
	private float relMoveForce;
	
	private bool onGround = false;
	private float lastOnGround = 0.0f;
	private float lastJump;
	
	public GameObject landscape;

	private bool isGameOver;
	
	private Vector3 previousMousePos;
	
	void Start ()
	{
		relMoveForce = 0f;
	}

	void Update ()
	{
		// Maps Euler z from 0–360 to -180–180, so 350 becomes -10 and the clamp below works on
		// signed angles.
		float newZRot = transform.rotation.eulerAngles.z;
		if(newZRot > 180)
			newZRot -= 360;
		float newTargetZRot = newZRot;

		string debugStr = "bef: "+newZRot;
		
		float delta = 0f;
		
		// A zero previousMousePos means no drag is being tracked. The stored point stays at the
		// touch start, so growth follows distance from it.
		if(Input.touchCount == 1 && Input.touches[0].phase == TouchPhase.Began)
		{
			previousMousePos = Input.touches[0].position;
		}
		else if(Input.touchCount == 1 && (Input.touches[0].phase == TouchPhase.Moved || Input.touches[0].phase == TouchPhase.Stationary) && previousMousePos != Vector3.zero)
		{
			if(onGround)
				relMoveForce = Mathf.Clamp01(relMoveForce + (Input.touches[0].position-(Vector2)previousMousePos).magnitude*coefIncRelMoveForce*Time.deltaTime);
		}
		else
		{
			previousMousePos = Vector3.zero;
		}
		
		if(!onGround)
		{
			//on corrige l'angle pour le verticaliser
			delta = Mathf.Clamp(Input.acceleration.x,-1f,1f)*Time.deltaTime*80;
			debugStr+="  delta: "+delta;
			newTargetZRot += delta;
			newTargetZRot = Mathf.Sign(newTargetZRot)*Mathf.Min(Mathf.Abs(newTargetZRot),80f);
		}
		
		// Decays every frame, so the drag must continue to hold the value up.
		relMoveForce = Mathf.Clamp01(relMoveForce - coefDecRelMoveForce*Time.deltaTime);
		// Eases toward the target rather than snapping to it; at 60 fps the factor is 0.5.
		newZRot = Mathf.Lerp(newZRot,newTargetZRot,Time.deltaTime*30f);
		transform.rotation = Quaternion.Euler(new Vector3(0,0,newZRot));
	}

	void FixedUpdate()
	{
		if(!isGameOver)
		{
			if(onGround)
			{
				// Casts two 2-unit rays downward from position plus (1,1,1), the second 0.1
				// further along x. The line between their hits gives the local slope.
				MeshCollider landscapeCollider = landscape.GetComponent<MeshCollider>();
				RaycastHit downHit;
				landscapeCollider.Raycast(
					new Ray(transform.position+Vector3.one,-Vector3.up),
					out downHit,
					2f);
				
				RaycastHit topHit;
				landscapeCollider.Raycast(
					new Ray(transform.position+Vector3.right*0.1f+Vector3.one,-Vector3.up),
					out topHit,
					2f);


				Vector3 concaveDir = topHit.point-downHit.point;
				// The push is strongest when the slope runs along the bike's right and fades to
				// zero at speed 15; at speed 5 it is 10 times maxMoveForce.
				rigidbody.AddForce(concaveDir.normalized*Mathf.Clamp01(Vector3.Dot(concaveDir.normalized,transform.right))*1.0f*maxMoveForce*(15.0f-Mathf.Clamp(rigidbody.velocity.magnitude,0f,15f)),ForceMode.Force);
				rigidbody.AddForce(gravity * Vector3.down * Time.fixedDeltaTime, ForceMode.Force);
			}
			else
			{
				rigidbody.AddForce(gravity * Vector3.down * Time.fixedDeltaTime, ForceMode.Force);
				// Dividing every physics step damps airborne spin quickly, leaving rotation to the
				// tilt control in Update.
				rigidbody.angularVelocity/=10f;
			}
		}
	}

	void OnCollisionEnter(Collision collision)
	{
		foreach (ContactPoint contact in collision.contacts)
		{
			if(contact.otherCollider.name.Contains("Landscape"))
			{
				onGround = true;
			}
			if(contact.otherCollider.name=="_Rock" && !isGameOver)
			{
				isGameOver = true;
				
				IRageSpline spline = this.GetComponent(typeof(RageSpline)) as IRageSpline;
				spline.SetFillColor1(new Color(1f,0.2f,0.2f));
				spline.RefreshMesh();
				
				Invoke("GameOverFinal",2f);
			}
		}
		// Any collision counts as ground, whatever the other object's name.
		onGround = true;
	}
	
	public void GameOverFinal()
	{
		Application.LoadLevel(0);
	}
	
	/// <summary>
	/// Leaving any collider clears the ground flag.
	/// </summary>
	void OnCollisionExit(Collision collision)
	{
		lastOnGround = Time.time;
		onGround = false;
	}
}
