/*
 * Drives the vaulter through the run-up, grab-and-stretch, flight and landing, picking its
 * behaviour each frame from PoleVaultManager.manager.step. AnimationStart runs a coroutine that
 * slides the body along +x for the length of the run clip and then hands control back to the
 * manager. During the rotate step, Update follows one locked finger to set bendingCoef and
 * jumpDir, and LateUpdate bends the arm and leg bones toward that finger after animation has posed
 * them. Jump detaches the body and gives it to physics. Collisions report ground contact to the
 * manager, and Update records Performance as the centre point's height.
 */
using UnityEngine;
using System;
using System.Collections;

public class PoleVaultJumper : MonoBehaviour {

    bool boosterCoef1SetupOK = false;
    bool boosterCoef2SetupOK = false;
    float boosterCoef1 = 1.0f;
    float boosterCoef2 = 1.0f;
    /// <summary>
    /// Resolved on first read and then cached. Boost 2 is checked after boost 1, so it wins if both
    /// are active. With no boost the value stays 1.
    /// </summary>
    float BoosterCoef1 {
        get {
            if (!boosterCoef1SetupOK) {
                if (AthleticEvent.manager.isBoost1Active) {
                    boosterCoef1 = PoleVaultVariables.manager.booster1Coef1;
                }
                if (AthleticEvent.manager.isBoost2Active) {
                    boosterCoef1 = PoleVaultVariables.manager.booster2Coef1;
                }
                boosterCoef1SetupOK = true;
            }
            return boosterCoef1;
        }
    }
    /// <summary>
    /// Resolved and cached the same way as BoosterCoef1, with boost 2 taking priority over boost 1.
    /// </summary>
    float BoosterCoef2 {
        get {
            if (!boosterCoef2SetupOK) {
                if (AthleticEvent.manager.isBoost1Active) {
                    boosterCoef2 = PoleVaultVariables.manager.booster1Coef2;
                }
                if (AthleticEvent.manager.isBoost2Active) {
                    boosterCoef2 = PoleVaultVariables.manager.booster2Coef2;
                }
                boosterCoef2SetupOK = true;
            }
            return boosterCoef2;
        }
    }

    /// <summary>
    /// Captured in Awake. Init restores these values, and the run-up measures its travel from
    /// initPos.
    /// </summary>
    Vector3 initPos;
    Quaternion initRot;

    public Camera cameraGUI;

    public Transform centerPoint;

    public Animation animationJumper;
    float clipAnimRunInitSpeed;
    public string clipAnimRun;
    public float refVelocityAnimRun;
    public string clipAnimBend;
    public string clipAnimFly;
    public string clipAnimReception;
    public Transform shadow;
    public TrailRenderer trail;
    [HideInInspector]
    public bool hasBeenGrabbed;

    public Transform rotationPoint;
    public GameObject fingerWave;
    int fingerID = -1;

    float performance = 0.0f;
    public float Performance {
        get {
            return performance;
        }
        set {
            performance = value;
        }
    }

    #region RUNNER VARIABLES

    /// <summary>
    /// The run speed is refVelocityAnimRun itself, so the ratio in InstantiateGFX is 1 for any
    /// nonzero refVelocityAnimRun, and the run clip keeps its authored speed.
    /// </summary>
    float runnerMaxSpeed {
        get {
            return refVelocityAnimRun;
        }
    }

    #endregion

    #region JUMPER CLASSICAL BEHAVIOUR

    GameObject jumperGfxGO;

    Vector3 previousPos = Vector3.zero;
    /// <summary>
    /// True while a finger holds the jumper during rotate; fingerID tells which touch that is.
    /// </summary>
    bool jumperLocked = false;
    /// <summary>
    /// Stored in the pole's local space, so the grab point follows the pole as it rotates.
    /// </summary>
    Vector3 localFingerGrabPos;
    Vector3 worldFingerPos;
    Vector3 jumpDir;
    Vector3 jumpVelocity;
    public float bendingCoef = 0;
    public string boneLegLeftName, boneLegRightName;
    public string boneTibiaLeftName, boneTibiaRightName;
    public string boneArmsName;
    Transform boneLegLeft, boneLegRight;
    Transform boneTibiaLeft, boneTibiaRight;
    Transform boneArms;

    float maxFingerDistForBending {
        get {
            return PoleVaultVariables.manager.maxFingerDistForBending;
        }
    }

    /// <summary>
    /// The booster multiplier scales launch speed directly. For example, a coefficient of 1.2 gives
    /// a 20% faster launch.
    /// </summary>
    float coefTorsionAngleToVelocity {
        get {
            return PoleVaultVariables.manager.coefTorsionAngleToVelocity * BoosterCoef1;
        }
    }

    float unbendDuration {
        get {
            return PoleVaultVariables.manager.unbendDuration;
        }
    }

    #endregion

    void Awake() {
        initPos = transform.position;
        initRot = transform.rotation;
    }

    void Start() {
        if (!cameraGUI) {
            cameraGUI = GameObject.Find("CameraGUI").camera;
        }
    }

    public void Init() {
        trail.enabled = false;
        transform.position = initPos;
        transform.rotation = initRot;
    }

    /// <summary>
    /// Movement is linear in elapsed time. For example, a 2 s clip at runnerMaxSpeed 5 ends 10
    /// units right of initPos. extensionDuration is 0, so the course lasts exactly the clip length
    /// and the later wait is zero.
    /// </summary>
    IEnumerator AnimationStartCoroutine() {
        float extensionDuration = 0.0f;

        animationJumper.Stop();
        animationJumper.Play(clipAnimRun);
        animationJumper[clipAnimRun].speed = clipAnimRunInitSpeed;
        float courseDuration = animationJumper[clipAnimRun].length - extensionDuration;

        float elapsedTime = 0;
        Debug.Log("courseDuration: " + courseDuration);
        while (elapsedTime < courseDuration) {
            transform.position = initPos + Vector3.right * elapsedTime * runnerMaxSpeed;
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        // Snaps to the exact end point, because the last frame's step can stop short of
        // courseDuration.
        transform.position = initPos + Vector3.right * courseDuration * runnerMaxSpeed;

        yield return new WaitForSeconds(extensionDuration);
        animationJumper[clipAnimRun].normalizedTime = 1.0f;
        animationJumper.Play(clipAnimBend);

        // The manager reparents the jumper onto the pole here, so this call must come after the
        // run-up has finished moving the transform.
        PoleVaultManager.manager.JumperAnimationStartEnded();
        shadow.gameObject.SetActiveRecursively(false);
    }
    public void AnimationStart() {
        StartCoroutine(AnimationStartCoroutine());
    }

    /// <summary>
    /// Runs after LetsJump has called pole.SetBendingCoefJump, so bendingCoefJump already holds the
    /// release value.
    /// </summary>
    public void Jump() {
        AthleticEvent.manager.PlaySound("THROWING", 0, false);
        GameManager.manager.InstantiateActionFX1(transform.parent.position, -Vector3.forward, Vector3.one * 1.5f);

        // Unparenting comes before turning off kinematic mode, so physics moves a free world-space
        // body.
        transform.parent = null;
        rigidbody.isKinematic = false;

        // jumpDir runs from the finger to the pivot, and its length is that distance, so a longer
        // pull launches faster as well as steering the launch.
        rigidbody.velocity = jumpDir * PoleVaultManager.manager.pole.bendingCoefJump * coefTorsionAngleToVelocity;
        // Adds a random spin of between -3 and -8 rad/s about z.
        rigidbody.angularVelocity = new Vector3(0, 0, -(3 + UnityEngine.Random.value * 5));

        jumperGfxGO.transform.localEulerAngles = new Vector3(270, 180, 0);
        animationJumper.CrossFade(clipAnimFly);
        trail.enabled = true;
    }

    /// <summary>
    /// The manager passes vanish = true for landings on "PlaneCollider". The body is hidden there
    /// instead of playing the reception pose.
    /// </summary>
    public void Reception(bool vanish) {
        if (vanish) {
            jumperGfxGO.SetActiveRecursively(false);
            trail.enabled = false;
        } else {
            jumperGfxGO.transform.localEulerAngles = new Vector3(0, 90, 90);
            animationJumper.CrossFade(clipAnimReception);
        }
    }

    /// <summary>
    /// Must run before any step that touches bones or clips, because it creates the model and finds
    /// the animation and every bone by name.
    /// </summary>
    public void InstantiateGFX() {
        jumperGfxGO = Instantiate(MediaManager.manager.GetMedia("JUMPER")) as GameObject;
        jumperGfxGO.transform.parent = transform;
        jumperGfxGO.transform.localPosition = Vector3.zero;

        animationJumper = jumperGfxGO.GetComponent<Animation>();
        Debug.Log("runnerMaxSpeed / refVelocityAnimRun = " + (runnerMaxSpeed / refVelocityAnimRun).ToString());
        clipAnimRunInitSpeed = animationJumper[clipAnimRun].speed * runnerMaxSpeed / refVelocityAnimRun;
        // The bend and fly clips are played at double their authored speed.
        animationJumper[clipAnimBend].speed *= 2;
        animationJumper[clipAnimFly].speed *= 2;

        boneLegLeft = GameManager.FindChildRecursive(jumperGfxGO.transform, boneLegLeftName);
        Debug.Log("boneLegLeft = " + boneLegLeft);
        boneLegRight = GameManager.FindChildRecursive(jumperGfxGO.transform, boneLegRightName);
        Debug.Log("boneLegRight = " + boneLegRight);

        boneTibiaLeft = GameManager.FindChildRecursive(jumperGfxGO.transform, boneTibiaLeftName);
        Debug.Log("boneTibiaLeft = " + boneTibiaLeft);
        boneTibiaRight = GameManager.FindChildRecursive(jumperGfxGO.transform, boneTibiaRightName);
        Debug.Log("boneTibiaRight = " + boneTibiaRight);

        boneArms = GameManager.FindChildRecursive(jumperGfxGO.transform, boneArmsName);
        Debug.Log("boneArms = " + boneArms);
    }

    /// <summary>
    /// Projects a screen point onto the world plane z = 0 by intersecting the camera ray with it.
    /// </summary>
    Vector3 ComputeWorldFingerPos(Vector3 fingerScreenPos) {
        Ray ray = Camera.main.ScreenPointToRay(fingerScreenPos);
        Plane plane = new Plane(Vector3.forward, Vector3.zero);
        float d;
        plane.Raycast(ray, out d);
        return ray.GetPoint(d);
    }

    float distanceLegTibiaRight = 0;
    float distanceLegTibiaLeft = 0;
    Vector3 offsetLegTibiaLeft = Vector3.zero;
    Vector3 offsetLegTibiaRight = Vector3.zero;
    public bool touchedTheBar = false;
    /// <summary>
    /// Stays at -1 until the first stretched frame records the rest distance from the pivot to the
    /// hands.
    /// </summary>
    float minDistBassinHands = -1;

    Transform pole { get { return PoleVaultManager.manager.pole.transform; } }

    void Update() {
        switch (PoleVaultManager.manager.step) {
            case PoleVaultManager.STEP.rotate:

                if (Input.touches.Length >= 1) {

                    if (jumperLocked) {

                        foreach (Touch t in Input.touches) {
                            if (t.fingerId == fingerID) {
                                switch (t.phase) {
                                    case TouchPhase.Moved:
                                    case TouchPhase.Stationary:

                                        worldFingerPos = ComputeWorldFingerPos(t.position);
                                        // Caps the finger at 0.1 below the pivot, so the pull
                                        // always points downward from it.
                                        worldFingerPos = new Vector3(worldFingerPos.x, Mathf.Min(worldFingerPos.y, transform.parent.position.y - 0.1f), worldFingerPos.z);
                                        Vector3 offsetFromRotationPoint = transform.parent.position - worldFingerPos;

                                        offsetFromRotationPoint.z = 0;
                                        // Measures how far the finger lies beyond the grab point's
                                        // radius from the pivot. For example, a finger 3 from the
                                        // pivot, a grab point 1.5 away and a max of 3 give 1.5 / 3
                                        // = 0.5. Dragging inside the grab radius clamps to 0.
                                        float distanceFromOutOfPoleFingerPoint = offsetFromRotationPoint.magnitude - (pole.TransformPoint(localFingerGrabPos) - transform.parent.position).magnitude;
                                        bendingCoef = Mathf.Clamp01(distanceFromOutOfPoleFingerPoint / maxFingerDistForBending);

                                        jumpDir = transform.parent.position - worldFingerPos;
                                        // Turns the pivot to face perpendicular to jumpDir in the
                                        // xy plane.
                                        transform.parent.LookAt(transform.parent.position + Vector3.Cross(jumpDir, Vector3.forward), Vector3.up);
                                        break;
                                    // Lifting or losing the tracked finger releases the pole and
                                    // starts the jump.
                                    case TouchPhase.Ended:
                                    case TouchPhase.Canceled:
                                        PoleVaultManager.manager.LetsJump();
                                        AthleticEvent.manager.StopSound("STRETCHING");

                                        jumperLocked = false;
                                        break;
                                }
                                break;
                            }
                        }

                    } else {
                        foreach (Touch t in Input.touches) {
                                // Only the first touch in the Began phase is tested. The loop
                                // stops after it whether or not the ray hit the collider.
                                if (t.phase == TouchPhase.Began) {
                                Ray ray = Camera.main.ScreenPointToRay(t.position);
                                RaycastHit hitInfo;
                                if (this.collider.Raycast(ray, out hitInfo, Mathf.Infinity)) {
                                    
                                    worldFingerPos = this.ComputeWorldFingerPos(t.position);
                                    worldFingerPos = new Vector3(worldFingerPos.x, Mathf.Min(worldFingerPos.y, transform.parent.position.y - 0.1f), worldFingerPos.z);
                                    jumperLocked = true;
                                    hasBeenGrabbed = true;
                                    fingerID = t.fingerId;
                                    // Seeds the hand target from the current animated pose, so the
                                    // smoothing in LateUpdate starts without a jump.
                                    stretchPoint = boneArms.position;
                                    localFingerGrabPos = pole.InverseTransformPoint(worldFingerPos);
                                    AthleticEvent.manager.PlaySound("STRETCHING", 0, true);
                                }
                                break;
                            }
                        }
                    }

                }

                break;

            case PoleVaultManager.STEP.animJump:

                // Keeps the pivot facing along the last jumpDir while the pole plays its jump
                // animation.
                transform.parent.LookAt(transform.parent.position + Vector3.Cross(jumpDir, Vector3.forward), Vector3.up);
                jumpVelocity = (transform.parent.position - previousPos) / TimeManager.manager.elapsedTime;
                previousPos = transform.parent.position;
                fingerWave.active = false;
                break;

            case PoleVaultManager.STEP.jump:

                // Height stops updating once the success collider is entered, so falling
                // afterwards does not lower the score. Below-ground values count as 0.
                if (!PoleVaultSuccessCollider.manager.jumperEnteredCollider) {
                    Performance = Mathf.Max(0, centerPoint.position.y);
                }
                fingerWave.active = false;

                break;
        }
    }

    public void OnCollisionEnter(Collision collision) {
        if (PoleVaultManager.manager.step == PoleVaultManager.STEP.jump) {
            // Names are matched case-insensitively, and "COLLIDER" is tested first. A name
            // containing both words therefore counts as ground, not bar.
            if (collision.collider.name.ToUpper().Contains("COLLIDER")) {
                Debug.Log("PoleVaultDetectJumperCollision");
                PoleVaultManager.manager.JumperTouchedSomeGroundCollider(collision.collider);
            } else if (collision.collider.name.ToUpper().Contains("BAR")) {
                touchedTheBar = true;
            }

        }
    }

    Vector3 stretchPoint;
    bool stretched = false;
 
    /// <summary>
    /// Runs after animation has been applied, so these bone positions override the animated pose
    /// for this frame.
    /// </summary>
    void LateUpdate() {
        switch (PoleVaultManager.manager.step) {
            case PoleVaultManager.STEP.rotate:

                if (jumperLocked) {

                    stretched = true;

                    // A zero offset means "not yet recorded". The first stretched frame stores the
                    // animated leg-to-tibia offsets and the pivot-to-hands distance as rest
                    // values.
                    if (offsetLegTibiaLeft.Equals(Vector3.zero)) {
                        offsetLegTibiaLeft = boneLegLeft.position - boneTibiaLeft.position;
                        offsetLegTibiaRight = boneLegRight.position - boneTibiaRight.position;
                        distanceLegTibiaRight = offsetLegTibiaRight.magnitude;
                        distanceLegTibiaLeft = offsetLegTibiaLeft.magnitude;

                        minDistBassinHands = (boneArms.position - transform.parent.position).magnitude;

                    }

                    Vector3 handsTargetPos = Vector3.zero;
                    Vector3 fingerScreenPos = Vector3.zero;

                    // If the tracked finger is absent this frame, the hand target and screen
                    // position stay at the origin.
                    foreach (Touch t in Input.touches) {
                        if (t.fingerId == fingerID) {
                            fingerScreenPos = t.position;
                            handsTargetPos = ComputeWorldFingerPos(fingerScreenPos);
                            break;
                        }
                    }
                    handsTargetPos = new Vector3(handsTargetPos.x, Mathf.Min(handsTargetPos.y, transform.parent.position.y - 0.1f), handsTargetPos.z);

                    float minStretchFingerHeight = 0.7f;
                    // A target below y = 0.7 is slid along its line toward the pivot until it
                    // reaches y = 0.7. For example, with the pivot at y 3 and the target at y 0.2,
                    // it stops where that line crosses 0.7.
                    if (handsTargetPos.y < minStretchFingerHeight) {
                        Plane plane = new Plane(Vector3.up, new Vector3(0, minStretchFingerHeight, 0));
                        Ray ray = new Ray(handsTargetPos, transform.parent.position - handsTargetPos);
                        float d;
                        plane.Raycast(ray, out d);
                        handsTargetPos = ray.GetPoint(d);
                    }

                    // Clamps the hands' reach from the pivot to between the recorded rest distance
                    // and 2.5 units.
                    if ((handsTargetPos - transform.parent.position).magnitude < minDistBassinHands) {
                        handsTargetPos = transform.parent.position + (handsTargetPos - transform.parent.position).normalized * minDistBassinHands;
                    } else if ((handsTargetPos - transform.parent.position).magnitude > 2.5f) {
                        handsTargetPos = transform.parent.position + (handsTargetPos - transform.parent.position).normalized * 2.5f;
                    }

                    // The smoothing factor is deltaTime × 4. At 60 fps, each frame closes about 7%
                    // of the remaining gap.
                    stretchPoint = Vector3.Lerp(stretchPoint, handsTargetPos, Time.deltaTime * 4);
                    Vector3 vBoneArmsPosToPerso = transform.parent.position - stretchPoint;
                    boneArms.position = stretchPoint;
                    // Puts each thigh bone 0.5 units from its tibia, offset toward the hands, so
                    // the legs lean with the pull.
                    boneLegLeft.position = boneTibiaLeft.position - vBoneArmsPosToPerso.normalized * .5f;
                    boneLegRight.position = boneTibiaRight.position - vBoneArmsPosToPerso.normalized * .5f;

                    fingerWave.active = true;
                    fingerWave.transform.position = (cameraGUI.ScreenToWorldPoint(new Vector3(fingerScreenPos.x, fingerScreenPos.y, -cameraGUI.transform.position.z)));

                } else {

                    // With no finger holding it, the pivot gradually swings back toward facing +x.
                    transform.parent.LookAt(transform.parent.position + Vector3.Lerp(transform.parent.forward, Vector3.right, Time.deltaTime * 2).normalized);
                    fingerWave.active = false;
                }

                break;

            case PoleVaultManager.STEP.animJump:
                // After release, the hands ease back to the animated pose at rate 14, and the legs
                // return to their recorded rest offsets.
                if (stretched) {
                    stretchPoint = Vector3.Lerp(stretchPoint, boneArms.position, Time.deltaTime * 14);
                    boneArms.position = stretchPoint;
                    boneLegLeft.position = boneTibiaLeft.position + offsetLegTibiaLeft;
                    boneLegRight.position = boneTibiaRight.position + offsetLegTibiaRight;
                }
                break;
        }
    }

}
