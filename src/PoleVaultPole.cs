/*
 * Drives the pole through the vault: Init restores the pose captured in Awake and holds the pole
 * as a kinematic trigger, and AnimationStart tilts it to the start angle while raising the bend.
 * Update, during the manager's rotate step, turns the pole toward the end angle and eases the bend
 * toward a target set by the jumper's bending coefficient. AnimationJump unbends the pole, plays
 * the oscillation and later hands the pole to physics. The bend is shown by scrubbing a frozen
 * clip's normalizedTime, so InstantiateGFX or InstantiateBooster must run before any animation
 * step, and each phase reports its end to PoleVaultManager.
 */
using UnityEngine;
using System.Collections;

public class PoleVaultPole : MonoBehaviour
{

    public Animation animationPole;
    public string clipAnimBend;
    public string clipAnimOscillate;

    Vector3 initPos;
    Quaternion initRot;

    public string handleOnPoleName;
    public Transform handleOnPole;

	float startAngleRotPole		{	get{ return PoleVaultVariables.manager.startAngleRotPole; }	}
	float endAngleRotPole		{	get{ return PoleVaultVariables.manager.endAngleRotPole; }	}

	float angularSpeedRotPole	{	get{ return PoleVaultVariables.manager.angularSpeedRotPole; }	}

	float startBendRatePole		{	get{ return PoleVaultVariables.manager.startBendRatePole; }	}
	float maxBendRatePole       {	get{ return PoleVaultVariables.manager.maxBendRatePole; }	    }
	
    float unbendDuration        {   get { return PoleVaultVariables.manager.unbendDuration; } }



    /// <summary>
    /// Seconds left to reach the end angle at the current speed, e.g. end 10, current z 40, speed
    /// 15 gives |(10 - 40) / 15| = 2.
    /// </summary>
    public float timeLeftAngleToRotate
    {
        get
        {
            return Mathf.Abs((endAngleRotPole - transform.eulerAngles.z) / angularSpeedRotPole);
        }
    }

    float currPoleRotAngle;
    float currBendRate;

    private void Awake()
    {
        initPos = transform.position;
        initRot = transform.rotation;

    }

    public void Init()
    {
        transform.position = initPos;
        transform.rotation = initRot;
        currPoleRotAngle = 0;
        currBendRate = 0;
        // Cancels a MakePolePhysics still pending from an earlier jump, which would otherwise turn
        // physics on for the reset pole.
        CancelInvoke("MakePolePhysics");
        // Kinematic and trigger so that only this script moves the pole until MakePolePhysics
        // runs.
        rigidbody.isKinematic = true;
        collider.isTrigger = true;
    }

    IEnumerator AnimationStartCoroutine()
    {
        float duration          = 0.75f;
		float elapsedTime       = 0;
        float startAngleZ       = transform.eulerAngles.z;
        float endAngleZ         = startAngleRotPole;

		while(elapsedTime < duration)
		{
			// k runs from 0 to 1 over 0.75 s; the angle eases with k*k (slow start) and the bend
			// with k^0.3 (fast start), e.g. k = 0.5 puts the angle 25% of the way and the bend
			// near 0.81 of startBendRatePole.
			float k = Mathf.Clamp01(elapsedTime/duration);
			transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, Mathf.Lerp(startAngleZ,endAngleZ,k*k));
            animationPole[clipAnimBend].normalizedTime = Mathf.Pow(k,0.3f) * startBendRatePole;
			elapsedTime += Time.deltaTime;
			yield return null;
		}

        // The loop stops before k reaches 1, so the final angle and bend are set exactly here.
        transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, endAngleZ);
        animationPole[clipAnimBend].normalizedTime = startBendRatePole;


        PoleVaultManager.manager.PoleAnimationStartEnded();

    }

    public void AnimationStart()
    {
        StartCoroutine(AnimationStartCoroutine());
    }

    IEnumerator AnimationJumpCoroutine()
    {
        float duration = unbendDuration;
        float elapsedTime = 0;
        // Unbending starts from whatever bend Update left during the rotate step.
        float startAnimNormalizedTime = animationPole[clipAnimBend].normalizedTime;

        while (elapsedTime < duration)
        {
            float k = Mathf.Clamp01(elapsedTime / duration);

            // Adds k degrees each frame, so the pole keeps turning faster as the unbend goes on,
            // up to 1 degree per frame.
            transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, transform.eulerAngles.z + k);

            // The 1 - k^4 curve holds the bend high and then drops it quickly, e.g. k = 0.5 still
            // keeps 0.9375 of the starting bend.
            animationPole[clipAnimBend].normalizedTime = Mathf.Lerp(0, startAnimNormalizedTime, 1.0f - Mathf.Pow(k,4));

			elapsedTime += TimeManager.manager.deltaTime;
			yield return null;
        }

        animationPole[clipAnimBend].normalizedTime = 0;

        animationPole.Play(clipAnimOscillate);

        // Physics takes over after 1.5 times the oscillation clip length; Init cancels this call
        // if the run is reset first.
        Invoke("MakePolePhysics", animationPole[clipAnimOscillate].length * 1.5f);

        PoleVaultManager.manager.PoleAnimationJumpEnded();
    }

    void MakePolePhysics()
    {
        collider.isTrigger = false;
        rigidbody.isKinematic = false;
        // The torque sign follows transform.right.x, so the spin direction depends on which way
        // the pole faces.
        rigidbody.AddTorque(new Vector3(0, 0, 2 * Mathf.Sign(transform.right.x)));
    }

    public void AnimationJump()
    {
        StartCoroutine(AnimationJumpCoroutine());
    }

    GameObject poleGfxGO;
    public void InstantiateGFX()
    {

        // The graphic is a child at the local origin, and animationPole is repointed to its
        // Animation.
        poleGfxGO = Instantiate(MediaManager.manager.GetMedia("POLE")) as GameObject;
        poleGfxGO.transform.parent = transform;
        poleGfxGO.transform.localPosition = Vector3.zero;
        poleGfxGO.transform.localEulerAngles = new Vector3(0, 0, 0);

        animationPole = poleGfxGO.animation;

        // Playing and then setting speed 0 freezes the clip, so normalizedTime works as a bend
        // control.
        animationPole.Play(clipAnimBend);
        animationPole[clipAnimBend].speed = 0;


    }

    public float boosterMaterialCyclingSpeed;
    private Material boosterMaterial;
    public Vector3 boosterAtomLocalPos;
    public string boosterAtomParent;
    public GameObject boosterAtomGOPrefab;
    public void InstantiateBooster()
    {

        animationPole.Stop();

        GameObject poleBoosterGo = Instantiate(MediaManager.manager.GetMedia("BOOSTER")) as GameObject;

        // The booster takes the old graphic's parent and local pose before the old graphic is
        // destroyed.
        poleBoosterGo.transform.parent = poleGfxGO.transform.parent;
        poleBoosterGo.transform.localPosition = poleGfxGO.transform.localPosition;
        poleBoosterGo.transform.localEulerAngles = poleGfxGO.transform.localEulerAngles;
        // Its first material is kept so that Update can scroll its texture.
        boosterMaterial = poleBoosterGo.GetComponentInChildren<SkinnedMeshRenderer>().materials[0];


        GameObject boosterAtomClone = Instantiate(boosterAtomGOPrefab) as GameObject;

        boosterAtomClone.transform.parent = GameManager.FindChildRecursive(poleBoosterGo.transform, boosterAtomParent);
        boosterAtomClone.transform.localPosition = boosterAtomLocalPos;


        animationPole = poleBoosterGo.animation;

        Destroy(poleGfxGO);
        // The booster becomes poleGfxGO, so a later call replaces it in turn.
        poleGfxGO = poleBoosterGo;

        animationPole.Play(clipAnimBend);
        animationPole[clipAnimBend].speed = 0;
    }

    float bendingCoef { get { return Mathf.Clamp01(PoleVaultManager.manager.jumper.bendingCoef); } }


    public float bendingCoefJump;
    public void SetBendingCoefJump()
    {
        // Maps the current bend back to 0..1 between start and max, e.g. start 0.2, max 0.6 and
        // normalizedTime 0.5 give 0.75.
        bendingCoefJump = Mathf.InverseLerp(startBendRatePole, maxBendRatePole, animationPole[clipAnimBend].normalizedTime);
    }

    void Update()
	{
		switch(PoleVaultManager.manager.step)
		{
            case PoleVaultManager.STEP.rotate:

			    // The angle falls by |speed| times deltaTime and stays clamped between the end and
			    // start angles.
			    float newAngle = Mathf.Clamp(transform.eulerAngles.z - Mathf.Abs(angularSpeedRotPole) * TimeManager.manager.deltaTime, endAngleRotPole, startAngleRotPole);
			    transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, newAngle);

                // Exact equality holds because Clamp returns the bound itself; the call repeats
                // each frame while the step stays rotate.
                if (newAngle == endAngleRotPole)
                    PoleVaultManager.manager.PoleRotationEnded();

                
                if (bendingCoef > 0)
                {
                    // Moves the bend a fraction deltaTime*6 of the way toward the target each
                    // frame; a zero coefficient leaves the bend as it is.
                    animationPole[clipAnimBend].normalizedTime = Mathf.Lerp(animationPole[clipAnimBend].normalizedTime, Mathf.Lerp(startBendRatePole, maxBendRatePole, bendingCoef), TimeManager.manager.deltaTime * 6);
                }

                break;
		}

        // Null until InstantiateBooster runs; afterwards the booster texture scrolls vertically.
        if (boosterMaterial)
            boosterMaterial.mainTextureOffset = boosterMaterial.mainTextureOffset + new Vector2(0, 1) * boosterMaterialCyclingSpeed * Time.deltaTime;

        
    }
}
