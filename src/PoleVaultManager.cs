/*
 * Singleton that sequences the vault through the STEP values. The jumper and pole read step every
 * frame, so each change here switches their behaviour. Init attaches the pole to the jumper and
 * starts the run. The end of the run moves the jumper onto the pole. The end of the pole's start
 * animation enables rotate. LetsJump moves to animJump. The end of the pole's jump animation sets
 * jump and launches the jumper. Ground contact sets animEnd and, while the timer runs, scores the
 * attempt. Update shows a finger hint and a countdown only during rotate.
 */
using UnityEngine;

public class PoleVaultManager : MonoBehaviour
{
    public static PoleVaultManager manager;

    public enum STEP { starter, animStart, animEnd, animJump, rotate, jump }
    public STEP step;
    
    public PoleVaultPole pole;
    public PoleVaultJumper jumper;
    public PolevaultCameraFollowsTarget cameraFollow;
    public string pivotPoleOnJumperName;
    public Vector3 poleLocalRot;
    public string pivotJumperOnPoleName;

    public AudioSource music;

    public Vector3 jumperStartLocalPosOnPole;

    Camera cameraGUI;

    void Awake() {
        // The first instance becomes the shared manager, and later ones do not replace it.
        if (!manager){ manager = this; }
        step = STEP.starter;
    }

    #region INIT

    GameObject limitedTimeCountDownGO;
    public float durationLeftToShowTimer;

    public void Init() {
        cameraGUI = GameObject.Find("CameraGUI").camera;

        pole.Init();
        jumper.Init();

        // Both objects are detached first. The pole is then attached to the named pivot on the
        // jumper with zero local offset and the configured rotation.
        pole.transform.parent = null;
        jumper.transform.parent = null;
        pole.transform.parent = GameObject.Find(pivotPoleOnJumperName).transform;
        pole.transform.localPosition = Vector3.zero;
        pole.transform.localRotation = Quaternion.Euler(poleLocalRot);

        step = STEP.animStart;
        jumper.AnimationStart();

        if (SoundsManager.manager.isMusicON) {
            music.PlayOneShot(MediaManager.manager.GetMediaAudio("MUSIC_START"));
        }
    }

    #endregion

    #region STEP 1 : ANIM START

    public void JumperAnimationStartEnded() {
        pole.transform.parent = null;
        // The carrying is reversed here, so the jumper now rides the pole's pivot at a fixed local
        // position.
        jumper.transform.parent = GameObject.Find(pivotJumperOnPoleName).transform;
        jumper.transform.localPosition = jumperStartLocalPosOnPole;
        pole.AnimationStart();

        if (SoundsManager.manager.isMusicON) {
            music.PlayOneShot(MediaManager.manager.GetMediaAudio("MUSIC_LOOP"));
        }
        AthleticEvent.manager.PlaySound("RISING", 0, false);
    }

    #endregion

    #region STEP 2 : POLE ROTATION

    public void PoleAnimationStartEnded() {
        AthleticEvent.manager.ThrowGO(0, true);
        step = STEP.rotate;
    }

    public void PoleAnimationJumpEnded() {
        step = STEP.jump;
        jumper.Jump();         
    }

    public void PoleRotationEnded() {
        // LetsJump already stops the music, so the extra Stop has no further effect on it.
        LetsJump();
        music.Stop();
    }

    public void LetsJump() {
        music.Stop();

        // Setting the step first makes the jumper leave its rotate handling. The bend is then
        // captured before the pole animation starts.
        step = STEP.animJump;
        pole.SetBendingCoefJump();
        pole.AnimationJump();
        cameraFollow.Follow();
    }

    #endregion

    #region STEP 3 : JUMPER JUMP

    void ActionIsOver() {
        Debug.Log("ActionIsOver");
        AthleticEvent.manager.ActionIsOver();
    }

    /// <summary>
    /// Dust spawns at the jumper's x with a fixed y and z. Landing on "PlaneCollider" hides the
    /// jumper, freezes its body and leaves an impact hole facing a random side. Any other ground
    /// collider plays the reception pose.
    /// </summary>
    public void JumperTouchedSomeGroundCollider(Collider col) {
        AthleticEvent.manager.PlaySound("IMPACT" + (UnityEngine.Random.value > 0.5f ? "1" : "2"), 0, false);
        GameObject dustGO = Instantiate(MediaManager.manager.GetMedia("DUST_PARTICLES")) as GameObject;
        dustGO.transform.position = new Vector3(jumper.transform.position.x, 0.795f, -1.44f);
        dustGO.particleEmitter.Emit();
        foreach (Transform t in dustGO.transform) {
            t.particleEmitter.Emit();
        }
        if (col.name.Equals("PlaneCollider")) {
            jumper.Reception(true);
            jumper.rigidbody.isKinematic = true;
            GameObject holeGO = Instantiate(MediaManager.manager.GetMedia("IMPACT_HOLE")) as GameObject;
            holeGO.transform.position = new Vector3(jumper.transform.position.x, 0.05f, 0);
            holeGO.transform.LookAt(holeGO.transform.position + Vector3.right * Mathf.Sign(UnityEngine.Random.value - 0.5f));
        } else {
            jumper.Reception(false);
        }
        step = STEP.animEnd;

        // Scoring runs only while the timer is running. It stops the timer and calls ActionIsOver
        // by name through Invoke 2 s later.
        if (TimeManager.manager.isRunning) {
            TimeManager.manager.StopTime();
            Invoke("ActionIsOver", 2.0f);

            Debug.Log("JumperTouchedSomeGroundCollider ... " + PoleVaultSuccessCollider.manager.jumperEnteredCollider + "  " + PoleVaultBarManager.manager.barStillInPlace);
            // The attempt is a foul if either condition fails: Performance is zeroed before the
            // event reads it, and "FOUL" is shown.
            if (!PoleVaultSuccessCollider.manager.jumperEnteredCollider || !PoleVaultBarManager.manager.barStillInPlace) {
                jumper.Performance = 0.0f;
                GameManager.manager.DisplayBigRescalingMessage(LANG.manager.TEXT("FOUL"), 1.0f, 2.0f);
            } else if(AthleticEvent.manager.objectiveIsReached) {
                AthleticEvent.manager.InstantiateObjectiveReachedParticles();
            }
        }
    }

    #endregion

    public void InstantiateGFX() {
        jumper.InstantiateGFX();
        pole.InstantiateGFX();
    }

    public void InstantiateBooster() {
        pole.InstantiateBooster();
    }

    void Update() {

        #region FINGER TIP SLIDING MANAGEMENT

        // The sliding hint appears only in rotate, only if the jumper has not yet been grabbed,
        // and only once elapsedTime exceeds 2.
        if (step == STEP.rotate && !jumper.hasBeenGrabbed && TimeManager.manager.elapsedTime > 2.0f) {
            SlidingForthFingerTip.manager.gameObject.SetActiveRecursively(true);
        } else {
            SlidingForthFingerTip.manager.gameObject.SetActiveRecursively(false);
        }

        #endregion

        #region LIMITED TIME COUNTDOWN SETUP

        // The countdown is created once, when the pole's remaining time drops below
        // durationLeftToShowTimer. It starts from that remaining time.
        if (limitedTimeCountDownGO == null && step == STEP.rotate && pole.timeLeftAngleToRotate < durationLeftToShowTimer) {
            limitedTimeCountDownGO = Instantiate(GlobalMediaManager.manager.GetMedia("LIMITED_TIME_COUNTDOWN")) as GameObject;
            limitedTimeCountDownGO.transform.parent = cameraGUI.transform;

            CountDown cd = limitedTimeCountDownGO.GetComponentInChildren<CountDown>();
            cd.startTime = pole.timeLeftAngleToRotate;
            cd.countdownPos = AthleticEventsSetup.COUNTDOWNPOS.left;
            cd.throwTimeOut = false;
        }

        // Removed as soon as the step leaves rotate.
        if (limitedTimeCountDownGO != null && step != STEP.rotate) {
            Destroy(limitedTimeCountDownGO);
        }

        #endregion
    }
}
