/*
 * Drives the player's windsurf: a rigidbody pushed forward while the microphone reports blowing
 * and turned by tilting the device, with jumps over waves, buoy knockback and booster speed. Init
 * resets the board and starts the intro coroutine, which moves step from animStart to run. Only in
 * run does Update compute force, torque and riding clips and FixedUpdate apply them. Update also
 * moves the height toward jumpHeight, falling with growing speed or easing up, and heels the
 * graphics by the roll. Speed limits and steering force are reread from WindsurfVariables on each
 * use and scaled by the booster coefficients.
 */
using System.Collections;
using UnityEngine;

public class Windsurf : MonoBehaviour
{
    private bool boosterCoef1SetupOK;
    private bool boosterCoef2SetupOK;
    /// <summary>
    /// A default of 1 leaves speeds and steering unscaled while no booster is active.
    /// </summary>
    private float boosterCoef1 = 1f;
    private float boosterCoef2 = 1f;

    public static Windsurf manager;

    public enum STEP
    {
        starter,
        run,
        animStart,
        animEnd
    }

    /// <summary>
    /// starter until Init, animStart during the intro, run while racing, animEnd after the arrival.
    /// </summary>
    public STEP step;

    /// <summary>
    /// True while the Jump coroutine runs; it selects the air speed cap and blocks new jumps.
    /// </summary>
    public bool isJumping;

    private Vector3 startPosition;
    private Quaternion startRotation;

    private Quaternion previousRotation;

    public MicHandle microHandle;
    [HideInInspector]
    public float blowingDuration;
    [HideInInspector]
    public int deltaCounterWaveBonus;


    public WindsurfCameraFollowTarget cameraFollow;
    private Camera cameraGUI;
    public Transform rotationPoint;

    public Animation animationSurfer;
    public Animation animationWindsurf;
    public string clipAnimSurfLow;
    public string clipAnimSurfNormal;
    public string clipAnimSurfHigh;
    public string clipAnimSurfJump;
    public string clipAnimSurfStart;
    public string clipAnimSurfVictory;
    public string clipAnimSurfFail;
    public string clipAnimSurferLow;
    public string clipAnimSurferNormal;
    public string clipAnimSurferHigh;
    public string clipAnimSurferJump;
    public string clipAnimSurferStart;
    public string clipAnimSurferVictory;
    public string clipAnimSurferFail;

    /// <summary>
    /// Computed in Update and applied to the rigidbody in FixedUpdate.
    /// </summary>
    private Vector3 moveVect = Vector3.zero;
    private Vector3 rotateVect = Vector3.zero;

    public WindsurfPathManager pathManager;
    private float maxPosZ;
    private Vector3 lookAtTarget;

    public string windsurfTrailGOName;
    [HideInInspector]
    public GameObject windsurfTrailGO;


    public PackedSprite sprWind;
    /// <summary>
    /// jumpHeight is the height target that Update moves the board toward; timeChangedJumpHeight
    /// marks its last change and drives the fall speed.
    /// </summary>
    private float jumpDuration;
    private float jumpHeight;
    private float timeChangedJumpHeight;

    private bool hasBlowedAtLeastOnce;

    /// <summary>
    /// Each run frame adds the clamped tilt magnitude, from 0 to 1; a total below 20 after 4 s
    /// shows the shake tip.
    /// </summary>
    private float cumulatedAcceleration;

    /// <summary>
    /// Boost 2 wins over boost 1 because it is checked last; with neither active, the stored value,
    /// 1 at start, is returned.
    /// </summary>
    private float BoosterCoef1
    {
        get
        {
            if (AthleticEvent.manager.isBoost1Active)
            {
                boosterCoef1 = WindsurfVariables.manager.booster1Coef1;
            }
            if (AthleticEvent.manager.isBoost2Active)
            {
                boosterCoef1 = WindsurfVariables.manager.booster2Coef1;
            }
            boosterCoef1SetupOK = true;
            return boosterCoef1;
        }
    }

    private float BoosterCoef2
    {
        get
        {
            if (AthleticEvent.manager.isBoost1Active)
            {
                boosterCoef2 = WindsurfVariables.manager.booster1Coef2;
            }
            if (AthleticEvent.manager.isBoost2Active)
            {
                boosterCoef2 = WindsurfVariables.manager.booster2Coef2;
            }
            boosterCoef2SetupOK = true;
            return boosterCoef2;
        }
    }

    /// <summary>
    /// Half the configured value, truncated; for example, 45 gives 22.
    /// </summary>
    public int minFingerDistance { get { return (int)(WindsurfVariables.manager.minFingerDistance / 2); } }

    /// <summary>
    /// This and the next two truncate the configured value to a whole number, so 2.7 gives 2.0.
    /// </summary>
    public float pumpingIncCoef { get { return (int)WindsurfVariables.manager.pumpingIncCoef; } }

    public float pumpingDecCoef { get { return (int)WindsurfVariables.manager.pumpingDecCoef; } }

    public float pumpingMaxValue { get { return (int)WindsurfVariables.manager.pumpingMaxValue; } }

    public float distanceBetweenTwoLimits { get { return WindsurfVariables.manager.distanceBetweenTwoLimits; } }

    private float windsurfWaterDrag { get { return WindsurfVariables.manager.windsurfWaterDrag; } }

    private float windsurfAirDrag { get { return WindsurfVariables.manager.windsurfAirDrag; } }

    private float windsurfWaterAngularDrag { get { return WindsurfVariables.manager.windsurfWaterAngularDrag; } }

    private float windsurfAirAngularDrag { get { return WindsurfVariables.manager.windsurfAirAngularDrag; } }
    
    private float windsurfMinSpeedIfBooster { get { return WindsurfVariables.manager.windsurfMinSpeedIfBooster; } }

    /// <summary>
    /// Both top speeds scale with BoosterCoef1 and steering force with BoosterCoef2; for example,
    /// max water speed 10 with coefficient 1.5 gives 15.
    /// </summary>
    private float windsurfMaxWaterSpeed { get { return WindsurfVariables.manager.windsurfMaxWaterSpeed * BoosterCoef1; } }

    private float windsurfMaxAirSpeed { get { return WindsurfVariables.manager.windsurfMaxAirSpeed * BoosterCoef1; } }

    private float windsurfSteeringForceCoef { get { return WindsurfVariables.manager.windsurfSteeringForceCoef * BoosterCoef2; } }

    private float windsurfRotatingTorqueCoef { get { return WindsurfVariables.manager.windsurfRotatingTorqueCoef; } }

    private float windsurfDriftCancel { get { return WindsurfVariables.manager.windsurfDriftCancel; } }

    private float windsurfMaxAngularSpeed { get { return WindsurfVariables.manager.windsurfMaxAngularSpeed; } }

    private float windsurfLowSpeedLimit { get { return WindsurfVariables.manager.windsurfLowSpeedLimit; } }

    private float windsurfNormalSpeedLimit { get { return WindsurfVariables.manager.windsurfNormalSpeedLimit; } }

    private float windsurfHeelMaxAngle { get { return WindsurfVariables.manager.windsurfHeelMaxAngle; } }

    private float expulsionForce { get { return WindsurfVariables.manager.expulsionForce; } }

    private float expulsionTorque { get { return WindsurfVariables.manager.expulsionTorque; } }

    private float timeBetweenExpulsions { get { return WindsurfVariables.manager.timeBetweenExpulsions; } }

    private float windsurfMinSpeedToJump { get { return WindsurfVariables.manager.windsurfMinSpeedToJump; } }

    private float windsurfMinSpeedToPlayAnimJump { get { return WindsurfVariables.manager.windsurfMinSpeedToPlayAnimJump; } }

    private float windsurfCoefSpeedToJumpHeight { get { return WindsurfVariables.manager.windsurfCoefSpeedToJumpHeight; } }

    private float windsurfCoefSpeedToJumpMinDuration { get { return WindsurfVariables.manager.windsurfCoefSpeedToJumpMinDuration; } }

    private float windsurfJumpDurationIncIfBlowing { get { return WindsurfVariables.manager.windsurfJumpDurationIncIfBlowing; } }

    private float windsurfLandingSpeedCoef { get { return WindsurfVariables.manager.windsurfLandingSpeedCoef; } }
    
    private float timeMalusWrongWay { get { return WindsurfVariables.manager.timeMalusWrongWay; } }



    /// <summary>
    /// Records the scene placement so that every Init can reset to it.
    /// </summary>
    void Awake ()
    {
        if (!manager)
        {
            manager = this;
        }

        step = STEP.starter;

        startPosition = transform.position;
        startRotation = transform.rotation;

        previousRotation = startRotation;


        Debug.Log(
            "startRotation.eulerAngles.y  = " + startRotation.eulerAngles.y);
    }

    /// <summary>
    /// The step becomes run only at the end of this coroutine, so no steering or force applies
    /// during the intro.
    /// </summary>
    IEnumerator AnimationStart()
    {
        foreach (AnimationState state in animationSurfer)
        {
            Debug.Log (state.name);
        }
        foreach (AnimationState state in animationWindsurf)
        {
            Debug.Log (state.name);
        }

        animationSurfer.Play(clipAnimSurferStart);
        animationWindsurf.Play(clipAnimSurfStart);
        // Waits for the longer of the start clip and 4 s; for example, a 2.5 s clip still waits 4
        // s.
        yield return new WaitForSeconds(Mathf.Max(animationSurfer[clipAnimSurferStart].length, 4f));
        AthleticEvent.manager.ThrowGO(0);
        step = STEP.run;
        microHandle.ResetLowPassResults();
    }

    public void AnimateFail()
    {
        animationSurfer.CrossFade(clipAnimSurferFail);
        animationWindsurf.CrossFade(clipAnimSurfFail);
    }

    public void AnimateVictory()
    {
        animationSurfer.CrossFade(clipAnimSurferVictory);
        animationWindsurf.CrossFade(clipAnimSurfVictory);
    }

    /// <summary>
    /// Resets drag to water values and the transform to the Awake placement before the intro
    /// starts.
    /// </summary>
    public void Init ()
    {
        cameraGUI = GameObject.Find("CameraGUI").camera;

        

        rigidbody.drag = windsurfWaterDrag;
        rigidbody.angularDrag = windsurfWaterAngularDrag;

        transform.position = startPosition;
        transform.rotation = startRotation;
        maxPosZ = 0;
        lookAtTarget = transform.position + transform.forward;

        // animStart keeps Update and FixedUpdate from steering until AnimationStart switches to
        // run.
        step = STEP.animStart;

        previousRotation = startRotation;

        ResetForceAndTorque();

        StartCoroutine(AnimationStart());

        // A zero height target keeps the board on the water.
        jumpHeight = 0f;
        timeChangedJumpHeight = Time.time;
        if (SoundsManager.manager.isSoundON)
        {
            audio.clip = MediaManager.manager.GetMediaAudio("SURF");
            audio.Play();
        }
    }

    private void ResetForceAndTorque()
    {
        moveVect = Vector3.zero;
        rotateVect = Vector3.zero;
    }


    /// <summary>
    /// Air drag applies for a duration and to a height both proportional to speed; for example,
    /// speed 8 with coefficients 0.25 and 0.5 gives 2 s and 4 units.
    /// </summary>
    IEnumerator Jump()
    {
        isJumping = true;


        rigidbody.drag = windsurfAirDrag;
        rigidbody.angularDrag = windsurfAirAngularDrag;

        if (rigidbody.velocity.magnitude > windsurfMinSpeedToPlayAnimJump)
        {
            animationSurfer.CrossFade(clipAnimSurferJump);
            animationWindsurf.CrossFade(clipAnimSurfJump);
        }

        jumpDuration = windsurfCoefSpeedToJumpMinDuration * rigidbody.velocity.magnitude;
        jumpHeight = windsurfCoefSpeedToJumpHeight * rigidbody.velocity.magnitude;
        timeChangedJumpHeight = Time.time;

        Debug.Log("JUMPING jumpHeight = " + jumpHeight + "  jumpDuration = " + jumpDuration);

        float elapsedTime = 0f;
        // jumpDuration is reread each frame, so blowing in Update extends this loop.
        while (elapsedTime < jumpDuration)
        {
            elapsedTime += Time.deltaTime;
            yield return null;
        }


        rigidbody.drag = windsurfWaterDrag;
        rigidbody.angularDrag = windsurfWaterAngularDrag;

        // On landing the target returns to 0, and the new timestamp restarts the fall acceleration
        // in Update.
        jumpHeight = 0f;
        timeChangedJumpHeight = Time.time;

        isJumping = false;

        // Uses the same thresholds as Update: below the low limit is slow, below the normal limit
        // is normal, anything else is high.
        if (microHandle.blowingTime < windsurfLowSpeedLimit)
        { // SLOW
            animationSurfer.CrossFade(clipAnimSurferLow, 1);
            animationWindsurf.CrossFade(clipAnimSurfLow, 1);
        }
        else
            if (microHandle.blowingTime < windsurfNormalSpeedLimit)
            { // NORMAL
                animationSurfer.CrossFade(clipAnimSurferNormal, 1);
                animationWindsurf.CrossFade(clipAnimSurfNormal, 1);
            }
            else
            { // HIGH
                animationSurfer.CrossFade(clipAnimSurferHigh, 1);
                animationWindsurf.CrossFade(clipAnimSurfHigh, 1);
            }
    }


    /// <summary>
    /// The counter ends up as waves hit minus bonuses collected.
    /// </summary>
    private void HitATimeBonus(float bonus)
    {
        AthleticEvent.manager.SendMessage("IncreaseBonus", bonus);
        deltaCounterWaveBonus--;
    }

    /// <summary>
    /// Jumps only while running, above the minimum speed and not already airborne; the counter
    /// increases even when no jump starts.
    /// </summary>
    private void HitAWave()
    {
        if (step == STEP.run)
        {
            if (rigidbody.velocity.magnitude > windsurfMinSpeedToJump && !isJumping)
            {
                // Started by name so that SurfHasCrossedArrival can stop it with
                // StopCoroutine("Jump").
                StartCoroutine("Jump");
            }
        }
        deltaCounterWaveBonus++;
    }

    private void EnteredWrongWay()
    {
        // The negative bonus adds the wrong-way time penalty.
        AthleticEvent.manager.SendMessage("IncreaseBonus", -timeMalusWrongWay);
        AthleticEvent.manager.PlaySound("FAULT");
        Instantiate(MediaManager.manager.GetMedia("WRONG_DOOR"));
    }

    private void EnteredRightWay()
    {
        AthleticEvent.manager.PlaySound("RIGHT_DOOR");
        Instantiate(MediaManager.manager.GetMedia("RIGHT_DOOR"));
    }

    void Update ()
    {
        float roll = 0;

        switch (step)
        {
            case (STEP.run):
                // Forward force applies only while blowing and is scaled by booster coefficient 2.
                moveVect = transform.forward * (microHandle.isBlowing ? windsurfSteeringForceCoef : 0);
                float sign = 1;

                // Upside-down portrait flips the tilt axis, so the steering direction stays the
                // same for the player.
                if (Screen.orientation == ScreenOrientation.PortraitUpsideDown)
                {
                    sign = -1;
                }
                // Tilt y is scaled by 4 and clamped, so 0.25 g already counts as full; for
                // example, y = 0.1 adds 0.4.
                cumulatedAcceleration += Mathf.Abs(Mathf.Clamp(Input.acceleration.y * 4, -1, 1));

                // Torque and roll share the clamped tilt; for example, y = 0.1 in normal
                // orientation gives -0.4, so the torque is -0.4 times the coefficient and the roll
                // is 0.4 times the max heel angle.
                rotateVect = Vector3.up * windsurfRotatingTorqueCoef * Mathf.Clamp(sign * -Input.acceleration.y * 4f, -1, 1);
                roll = -windsurfHeelMaxAngle * Mathf.Clamp(sign * -Input.acceleration.y * 4f, -1, 1);

                // The trail is visible only while the board is below height 0.1.
                windsurfTrailGO.SetActiveRecursively((transform.position.y < 0.1f));
                
                if (microHandle.isBlowing)
                {
                     Debug.Log("IS BLOWING " + Time.time);
                    blowingDuration += Time.deltaTime;

                    // Starts the wind sprite only when it is idle; the completion delegates then
                    // chain Start, Loop and End.
                    if (
                        !sprWind.IsAnimating())
                    {
                        AthleticEvent.manager.PlaySound("JUMP");
                        sprWind.PlayAnim("Start");
                        sprWind.SetAnimCompleteDelegate(StartWindAnimCompleted);
                    }
                    // Each blowing frame in the air adds a fixed increment to the jump length.
                    if (isJumping)
                    {
                        jumpDuration += windsurfJumpDurationIncIfBlowing;
                    }
                    
                }
                if (!isJumping)
                {
                    if (microHandle.blowingTime < windsurfLowSpeedLimit)
                    { // SLOW
                        animationSurfer.CrossFade(clipAnimSurferLow, 1);
                        animationWindsurf.CrossFade(clipAnimSurfLow, 1);
                    }
                    else
                        if (microHandle.blowingTime < windsurfNormalSpeedLimit)
                        { // NORMAL
                            animationSurfer.CrossFade(clipAnimSurferNormal, 1);
                            animationWindsurf.CrossFade(clipAnimSurfNormal, 1);
                        }
                        else
                        { // HIGH
                            animationSurfer.CrossFade(clipAnimSurferHigh, 1);
                            animationWindsurf.CrossFade(clipAnimSurfHigh, 1);
                        }
                }
                break;

            // Outside run no forward force is set, and FixedUpdate applies nothing.
            default:
                moveVect = Vector3.zero;
                break;
        }


        // Above the target, the board falls at a rate that grows with time since the target
        // changed, and never below the target; for example, g 9.81, 0.5 s elapsed, dt 0.02 and
        // coefficient 1 drop it 0.098 this frame.
        if (jumpHeight < transform.position.y)
        {
            float elapsedTime = Time.time - timeChangedJumpHeight;
            float height = transform.position.y;
            height -= Physics.gravity.magnitude * elapsedTime * Time.deltaTime * windsurfLandingSpeedCoef;
            height = Mathf.Max(height, jumpHeight);
            transform.position = new Vector3(
                transform.position.x,
                height,
                transform.position.z);
        }
        else
        {
            // At or below the target, the height closes 4·dt of the gap each frame, which lifts
            // the board into a jump.
            transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, jumpHeight, transform.position.z), Time.deltaTime * 4f);
        }


        // The graphics exist only after InstantiateGFX; the board heels around local z and the
        // surfer, turned 270° on y, around x.
        if (windsurfGfxGO && surferGfxGO)
        {
            Vector3 euler = windsurfGfxGO.transform.localEulerAngles;
            windsurfGfxGO.transform.localRotation =
                Quaternion.Lerp(
                    windsurfGfxGO.transform.localRotation,
                    Quaternion.Euler(euler.x, euler.y, roll),
                    Time.deltaTime * 4f);

            euler = surferGfxGO.transform.localEulerAngles;
            surferGfxGO.transform.localRotation =
                Quaternion.Lerp(
                    surferGfxGO.transform.localRotation,
                    Quaternion.Euler(roll, euler.y, euler.z),
                    Time.deltaTime * 4f);
        }


        // Both tips wait until the race is over 4 s old; the shake tip shows while the tilt total
        // stays under 20, the finger tip while blowing totals under 1 s.
        if (step == STEP.run && TimeManager.manager.elapsedTime > 4f && cumulatedAcceleration < 20f)
        {
            ShakeDeviceTip.manager.gameObject.SetActiveRecursively (true);
        }
        else
        {
            ShakeDeviceTip.manager.gameObject.SetActiveRecursively (false);
        }

        if (step == STEP.run && TimeManager.manager.elapsedTime > 4f && blowingDuration < 1f)
        {
            SlidingBackForthFingerTip.manager.gameObject.SetActiveRecursively (true);
        }
        else
        {
            SlidingBackForthFingerTip.manager.gameObject.SetActiveRecursively (false);
        }

        // cos(135°) ≈ -0.707, so the U-turn indicator shows when the heading is more than 135°
        // from world forward.
        if (Vector3.Dot (transform.forward, Vector3.forward) < Mathf.Cos (3 * Mathf.PI / 4))
        {
            UTurnManager.manager.gameObject.SetActiveRecursively (true);
        }
        else
        {
            UTurnManager.manager.gameObject.SetActiveRecursively (false);
        }
    }

    private bool addBoosterSpeed;

    /// <summary>
    /// Removes booster speed and, if a boost is active, restores it 2 s later through Invoke.
    /// </summary>
    public void CancelBoosterSpeed()
    {
        addBoosterSpeed = false;
        if (AthleticEvent.manager.isBoostActive)
        {
            Invoke("AllowBoosterSpeed", 2f);
        }
    }

    void AllowBoosterSpeed()
    {
        addBoosterSpeed = true;
    }


    void FixedUpdate ()
    {
        switch (step)
        {
            case (STEP.run):
                {
                    Vector3 moveVectLocale = Vector3.zero;
                    Vector3 rotateVectLocale = Vector3.zero;

                    moveVectLocale = moveVect;
                    rotateVectLocale = rotateVect;

                    // A flagged buoy hit becomes one backward push plus a spin in the current
                    // turning direction, at most once per timeBetweenExpulsions; the flag is
                    // cleared either way.
                    if (addOppositeForceNextFrame)
                    {
                        if (Time.time - timeLatestCollisionForceAndTorque > timeBetweenExpulsions)
                        {
                            moveVectLocale += -transform.forward * expulsionForce;
                            rotateVectLocale += Mathf.Sign(rigidbody.angularVelocity.y) * Vector3.up * expulsionTorque;
                            timeLatestCollisionForceAndTorque = Time.time;
                        }
                        addOppositeForceNextFrame = false;
                    }

                    rigidbody.AddForce(moveVectLocale);
                    rigidbody.AddTorque(rotateVectLocale);

                    // Splits velocity into forward and sideways parts and scales the sideways part
                    // by windsurfDriftCancel; for example, 0.2 keeps a fifth of the drift.
                    Vector3 velocityAlongForwardVector = Vector3.Dot(rigidbody.velocity, transform.forward) * transform.forward;
                    Vector3 velocityAlongOtherVector = rigidbody.velocity - velocityAlongForwardVector;
                    velocityAlongOtherVector *= windsurfDriftCancel;

                    Vector3 velocity = velocityAlongOtherVector + velocityAlongForwardVector;

                    if (addBoosterSpeed)
                    {
                        // With booster speed and inside 90% of the half width, velocity blends
                        // toward pure forward at no less than the booster minimum; for example, a
                        // limit distance of 40 means |x| < 18.
                        if (Mathf.Abs(transform.position.x) < 0.9f * distanceBetweenTwoLimits / 2f)
                        {
                            rigidbody.velocity = Vector3.Lerp(
                            rigidbody.velocity,
                            transform.forward * Mathf.Clamp(rigidbody.velocity.magnitude, windsurfMinSpeedIfBooster, isJumping ? windsurfMaxAirSpeed : windsurfMaxWaterSpeed),
                            Time.deltaTime * 4f);
                        }
                        else
                        {
                            // Near the side limits, velocity keeps the drift-reduced direction
                            // with its magnitude capped at the air or water maximum; each step
                            // covers 4·dt of the blend, about 8% at 0.02 s.
                            rigidbody.velocity = Vector3.Lerp(
                           rigidbody.velocity,
                           velocity.normalized * Mathf.Clamp(rigidbody.velocity.magnitude, 0, isJumping ? windsurfMaxAirSpeed : windsurfMaxWaterSpeed),
                           Time.deltaTime * 4f);
                        }
                    }
                    else
                    {
                            // Without booster speed the same capped, drift-reduced blend applies
                            // everywhere.
                            rigidbody.velocity = Vector3.Lerp(
                            rigidbody.velocity,
                            velocity.normalized * Mathf.Clamp(rigidbody.velocity.magnitude, 0, isJumping ? windsurfMaxAirSpeed : windsurfMaxWaterSpeed),
                            Time.deltaTime * 4f);
                    }

                    // Moving backward relative to the heading loses 5% of speed each physics step.
                    if (Vector3.Dot(rigidbody.velocity, transform.forward) < 0)
                    {
                        rigidbody.velocity *= 0.95f;
                    }

                    // cos(π/2) is 0, so facing more than 90° from the nearest path direction costs
                    // 10% of speed per step.
                    Vector3 bestPathDirection = pathManager.GetClosestPathDirection(transform.position);
                    if (Vector3.Dot(transform.forward, bestPathDirection) < Mathf.Cos(Mathf.PI / 2))
                    {
                        rigidbody.velocity *= 0.9f;
                    }
                }
                break;

            default:
                break;
        }

        // The camera is placed after physics in every step, including outside run.
        cameraFollow.PositionCamera();
    }


    /// <summary>
    /// Set by collisions and consumed by the next run physics step; the timestamp is the cooldown
    /// for both.
    /// </summary>
    private bool addOppositeForceNextFrame;
    private float timeLatestCollisionForceAndTorque;
    /// <summary>
    /// Only objects whose names contain BUOY, in any case, count, and only a contact ahead of the
    /// board; the first such contact decides, and within the cooldown the hit is ignored without
    /// sound.
    /// </summary>
    void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.name.ToUpper().Contains("BUOY"))
        {
            foreach (ContactPoint contact in col.contacts)
            {
                if (Vector3.Dot(contact.point - transform.position, transform.forward) > 0)
                {
                    if (Time.time - timeLatestCollisionForceAndTorque > timeBetweenExpulsions)
                    {
                        AthleticEvent.manager.PlaySound("HIT");
                        addOppositeForceNextFrame = true;
                    }

                    break;
                }
            }
        }
    }


    private GameObject windsurfGfxGO;
    private GameObject surferGfxGO;

    /// <summary>
    /// Set when the board crosses the arrival above height 0; nothing here clears it.
    /// </summary>
    public bool arrivedInTheAir;

    /// <summary>
    /// Ends the race: animEnd stops steering, time stops, any jump is cancelled and the height
    /// target returns to the water before the objective picks the victory or fail clip.
    /// </summary>
    public void SurfHasCrossedArrival()
    {
        if (transform.position.y > 0)
        {
            arrivedInTheAir = true;
        }
        Debug.Log("ActionIsOver");
        step = STEP.animEnd;
        TimeManager.manager.StopTime();
        AthleticEvent.manager.PlayerHasFinishedEvent(true);
        StopCoroutine("Jump");
        isJumping = false;
        jumpHeight = 0f;
        if (!AthleticEvent.manager.objectiveIsReached)
        {
            AnimateFail();
        }
        else
        {
            AnimateVictory();
        }
    }

    /// <summary>
    /// Both models sit 0.1 above the pivot; the trail is found by name inside the board model, and
    /// the animations are taken from the new instances, replacing the inspector ones.
    /// </summary>
    public void InstantiateGFX()
    {
        windsurfGfxGO = Instantiate(MediaManager.manager.GetMedia("WINDSURF")) as GameObject;
        windsurfGfxGO.transform.parent = transform;
        windsurfGfxGO.transform.localPosition = new Vector3(0, 0.1f, 0);
        windsurfGfxGO.transform.localEulerAngles = Vector3.zero;
        windsurfTrailGO = GameManager.FindChildRecursive(windsurfGfxGO.transform, windsurfTrailGOName).gameObject;

        surferGfxGO = Instantiate(MediaManager.manager.GetMedia("SURFER")) as GameObject;
        surferGfxGO.transform.parent = transform;
        surferGfxGO.transform.localPosition = new Vector3(0, 0.1f, 0);
        surferGfxGO.transform.localEulerAngles = new Vector3(0, 270, 0);

        animationWindsurf = windsurfGfxGO.GetComponentInChildren<Animation>();
        animationSurfer = surferGfxGO.GetComponentInChildren<Animation>();
    }

    /// <summary>
    /// Positioned in the root's local space first, then reparented under the board model so it
    /// follows the heel; it also enables booster speed.
    /// </summary>
    public void InstantiateBooster()
    {
        GameObject go = Instantiate(MediaManager.manager.GetMedia("BOOSTER")) as GameObject;
        go.transform.parent = windsurfGfxGO.transform.parent;
        go.transform.localPosition = new Vector3(-0.0445f, -0.096f, -1.006f);
        go.transform.localEulerAngles = new Vector3(0, 180, 0);
        go.transform.parent = windsurfGfxGO.transform;

        addBoosterSpeed = true;
    }

    /// <summary>
    /// Wind sprite cycle: Start leads to Loop while blowing, or to End otherwise; Loop repeats
    /// while blowing; End restarts or returns to static.
    /// </summary>
    void StartWindAnimCompleted(SpriteBase sprite)
    {
        if (microHandle.isBlowing)
        {
            sprWind.PlayAnim("Loop");
            sprWind.SetAnimCompleteDelegate(LoopWindAnimCompleted);
        }
        else
        {
            sprWind.PlayAnim("End");
            sprWind.SetAnimCompleteDelegate(EndWindAnimCompleted);
        }
    }

    void EndWindAnimCompleted(SpriteBase sprite)
    {
        if (microHandle.isBlowing)
        {
            sprWind.PlayAnim("Start");
            sprWind.SetAnimCompleteDelegate(StartWindAnimCompleted);
        }
        else
        {
            sprWind.RevertToStatic();
        }
    }

    void LoopWindAnimCompleted(SpriteBase sprite)
    {
        if (microHandle.isBlowing)
        {
            sprWind.PlayAnim("Loop");
            sprWind.SetAnimCompleteDelegate(LoopWindAnimCompleted);
        }
        else
        {
            sprWind.PlayAnim("End");
            sprWind.SetAnimCompleteDelegate(EndWindAnimCompleted);
        }
    }
}
