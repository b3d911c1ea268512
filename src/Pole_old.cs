/*
 * Runs a touch-driven pole vault in which dragging from the jumper bends a two-part pole and
 * releasing launches the jumper. Init resets the camera, pole angle and jumper pose and sets the
 * step to animStart, while Update acts only in the rotate and jump steps. In rotate, a touch that
 * begins on the jumper's collider locks it, dragging shortens currPoleLength, which angleBend
 * turns into the angle applied to both pole parts, and lifting the finger starts Jump. Jump
 * lengthens the pole back over unbendDuration, then frees the jumper as a rigidbody whose speed
 * scales with the bend at release.
 */
using UnityEngine;
using System.Collections;

public class Pole_old : MonoBehaviour {

	public enum STEP 
	{
		starter,
		animStart,
		animEnd,
		rotate,
		jump
	};

	STEP step;

	public PolevaultCameraFollowsTarget cameraFollow;

	float startAngleRotPole		{	get{ return PoleVaultVariables.manager.startAngleRotPole; }	}
	float endAngleRotPole		{	get{ return PoleVaultVariables.manager.endAngleRotPole; }	}
	float angularSpeedRotPole	{	get{ return PoleVaultVariables.manager.angularSpeedRotPole; }	}

	/// <summary>
	/// Straight pole length; a smaller currPoleLength means a bent pole.
	/// </summary>
	float maxLengthPole = 5;
	float currPoleLength;
	float currPoleRotAngle;
	float currPoleRotSpeed;

	float maxTorsionAngle		{	get{ return PoleVaultVariables.manager.maxTorsionAngle; }	}
    float maxFingerDistForBending{  get { return PoleVaultVariables.manager.maxFingerDistForBending; } }
    float unbendDuration        {   get { return PoleVaultVariables.manager.unbendDuration; } }

    float coefTorsionAngleToVelocity {  get { return PoleVaultVariables.manager.coefTorsionAngleToVelocity; } }

    public float angleBend
    {
        get
        {
            // acos(length / max) in degrees, clamped to [0, maxTorsionAngle], e.g. length 2.5
            // gives 60 degrees, cut to 45 if maxTorsionAngle is 45; length 5 gives 0.
            return Mathf.Clamp(Mathf.Acos(Mathf.Clamp01(currPoleLength/ maxLengthPole)) * (180 / Mathf.PI), 0, maxTorsionAngle); 
        }
    }

	public Transform pole;

	public Transform lowPart;
	public Transform highPart;

	public Transform midPoint;
	public Transform jumper;
    public Transform jumperParentOnPole;

    /// <summary>
    /// Captured in Awake so that Init can restore the jumper after it has flown off as a free
    /// rigidbody.
    /// </summary>
    Vector3 jumperInitPos;
    Quaternion jumperInitLocalRot;

    void Awake()
    {
        step = STEP.starter;
        jumperInitPos = jumper.localPosition;
        jumperInitLocalRot = jumper.localRotation;
    }

    public void Init()
	{
        cameraFollow.Init();
		currPoleRotSpeed        = angularSpeedRotPole;
		currPoleRotAngle        = startAngleRotPole;
		currPoleLength          = maxLengthPole;
		pole.localRotation      = Quaternion.Euler(new Vector3(0, 0, currPoleRotAngle));
		step                    = STEP.animStart;
        jumperLocked            = false;
        // The jumper is reparented before its local pose is set, so the pose is relative to the
        // pole.
        jumper.parent = jumperParentOnPole;
        jumper.localPosition    = jumperInitPos;
        jumper.localRotation    = jumperInitLocalRot;
        jumper.rigidbody.isKinematic = true;
    }

	bool jumperLocked;
	Vector3 localFingerGrabPos;
	Vector3 worldFingerPos;

    /// <summary>
    /// Projects a screen point onto the world plane z = 0 through the main camera.
    /// </summary>
    Vector3 ComputeWorldFingerPos(Vector3 fingerScreenPos)
    {
        Ray ray = Camera.main.ScreenPointToRay(fingerScreenPos);
        Plane plane = new Plane(Vector3.forward, Vector3.zero);

        float distance;
        plane.Raycast(ray, out distance);

        return ray.GetPoint(distance);
    }
    

    /// <summary>
    /// jumpAngle is in radians, as built with Acos in Update.
    /// </summary>
    IEnumerator Jump(float jumpAngle, Quaternion jumperRotation)
    {
        cameraFollow.Follow();

        float elapsedTime = 0;

        float startPoleLength = currPoleLength;
        // The bend is read before unbending so that the launch speed uses the bend at release.
        float startAngleBend = angleBend;

        while(elapsedTime < unbendDuration)
        {
            currPoleLength = Mathf.Lerp(startPoleLength, maxLengthPole, elapsedTime / unbendDuration);
            // The swing speed grows 6% per frame, e.g. about 1.79 times after 10 frames, so the
            // speedup depends on frame rate.
            currPoleRotSpeed *= 1.06f;

            elapsedTime += Time.deltaTime;

            // Holds the jumper's world rotation fixed while the pole moves beneath it.
            jumper.rotation = jumperRotation;

            yield return null;
        }


        currPoleLength = maxLengthPole;

        jumper.parent = null;
        jumper.rigidbody.isKinematic = false;

        // Velocity along (cos, sin) of the angle with magnitude coef times bend, e.g. a 30 degree
        // bend and coef 0.2 give speed 6.
        jumper.rigidbody.velocity = new Vector3(Mathf.Cos(jumpAngle), Mathf.Sin(jumpAngle), 0) * coefTorsionAngleToVelocity * startAngleBend;
        // Random spin between -3 and -8 radians per second about z.
        jumper.rigidbody.angularVelocity = new Vector3(0, 0, -(3 + Random.value * 5));
    }

	void Update()
	{
		switch(step)
		{
            case STEP.starter:
                {
                    break;
                }
            case STEP.rotate:
				//Swing the pole

                if (Input.touches.Length == 1)
                {
                    switch(Input.touches[0].phase)
                    {
                        case TouchPhase.Began:
                            Ray ray = Camera.main.ScreenPointToRay(Input.touches[0].position);


                            RaycastHit hit;
                            // A grab counts only if the touch starts on the jumper's collider, and
                            // the grab point is stored in the pole's local space.
                            if (jumper.collider.Raycast(ray, out hit, Mathf.Infinity))
                            {
                                jumperLocked = true;
                                localFingerGrabPos = pole.InverseTransformPoint(ComputeWorldFingerPos(Input.touches[0].position));
                            }
                            break;
						case TouchPhase.Moved:
						case TouchPhase.Stationary:
							 // The jumper is getting strained (following the finger)
                            if (jumperLocked)
                            {
                                worldFingerPos = ComputeWorldFingerPos(Input.touches[0].position);
                                // Bending happens only when the finger has moved toward the pole's
                                // negative local x from the grab point.
                                float distanceToPole = -(pole.InverseTransformPoint(worldFingerPos) - localFingerGrabPos).x;


                                if (distanceToPole > 0)
                                {

                                    // Length shrinks with finger distance from the jumper:
                                    // distance 0 keeps 5, and maxFingerDistForBending or more
                                    // gives 0, which angleBend caps at maxTorsionAngle.
                                    currPoleLength = Mathf.Lerp(0, maxLengthPole, 1 - Mathf.Clamp01((worldFingerPos - jumper.position).magnitude / maxFingerDistForBending));
                                    Debug.Log("poleLength: " + currPoleLength + "       distanceToPole: " + distanceToPole);

                                }

                                // The jumper faces the point mirrored from the finger, so it looks
                                // away from the drag.
                                jumper.LookAt(2 * jumper.position - worldFingerPos, Vector3.forward);
                            }

                            break;
						case TouchPhase.Ended:
						case TouchPhase.Canceled:
                            if (jumperLocked)
                            {
                                // Projects the jumper onto highPart's local x = 0 line, keeping
                                // its height along the part.
                                Vector3 midJumperProj = highPart.InverseTransformPoint(jumper.position);
                                midJumperProj.x = 0;
                                midJumperProj = highPart.TransformPoint(midJumperProj);

                                // The release point is taken from Input.mousePosition, not from
                                // the touch.
                                worldFingerPos = ComputeWorldFingerPos(Input.mousePosition);
                                
                                Vector3 dir = (midJumperProj - worldFingerPos).normalized;

                                // Acos gives 0..pi and the sign of dir.y extends this to a signed
                                // angle in -pi..pi.
                                float jumpingAngle = Mathf.Acos(dir.x) * Mathf.Sign(dir.y);

                                StartCoroutine(Jump(jumpingAngle, jumper.rotation));
                                // Switching to jump ends touch handling, so Jump runs only once.
                                step = STEP.jump;
                            }
							break;
					}
                }
                else if (jumperLocked)
                {
                    jumperLocked = false;
                }


				lowPart.localRotation = Quaternion.Euler(new Vector3(0,0,-angleBend));
				highPart.localRotation = Quaternion.Euler(new Vector3(0,0, 2 * angleBend));

				// The pole angle falls at |currPoleRotSpeed| per second, clamped between the end
				// and start angles.
				currPoleRotAngle = Mathf.Clamp(currPoleRotAngle + Time.deltaTime * -Mathf.Abs(currPoleRotSpeed), endAngleRotPole, startAngleRotPole);
				pole.localRotation = Quaternion.Euler(new Vector3(0,0,currPoleRotAngle));

                break;
            case STEP.jump:
                {
                    lowPart.localRotation = Quaternion.Euler(new Vector3(0, 0, -angleBend));
                    highPart.localRotation = Quaternion.Euler(new Vector3(0, 0, 2 * angleBend));

                    currPoleRotAngle = Mathf.Clamp(currPoleRotAngle + Time.deltaTime * -Mathf.Abs(currPoleRotSpeed), endAngleRotPole, startAngleRotPole);
                    pole.localRotation = Quaternion.Euler(new Vector3(0, 0, currPoleRotAngle));
                    break;
                }
        }
    }
}
