/*
 * Runs a chicken side act as one coroutine, which Init restarts from the stored start pose. The
 * chicken runs right for distToRunStart, is parked far away, then waits until the javelin is
 * thrown. It predicts the javelin's landing x with the same ballistic formula as
 * Javelin.TimeToImpact. For landings past x=10 it places the chicken so that running at
 * chickenSpeedEnd reaches the spot when the javelin lands, then jumps, emits plumes and keeps
 * running. InstantiateGFX sets the Animation and the renderers used here.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class JavelinChicken : MonoBehaviour
{
    public Animation animationChicken;

    public string clipAnimRun;
    public float refVelocityAnimRun;
    public string clipAnimJump;
    public string clipAnimEnd;
    public float refVelocityAnimEnd;

    Vector3 startPosition;
    Quaternion startRotation;

    public float distToRunStart;

    float chickenSpeedRun
    {
        get {return JavelinVariables.manager.chickenSpeedRun;}
    }
    float chickenSpeedEnd
    {
        get { return JavelinVariables.manager.chickenSpeedEnd; }
    }

    public ParticleEmitter plumes;

    #region Inits
    void Awake()
    {
        startPosition = transform.position;
        startRotation = transform.rotation;
    }

    IEnumerator ChickenAnimateCoroutine()
    {
        Debug.Log("START ChickenAnimateCoroutine");

        AthleticEvent.manager.PlaySound("CHICKEN_RUN_AWAY");
        while ((transform.position - startPosition).x < distToRunStart)
        {
            transform.position += Vector3.right * Time.deltaTime*chickenSpeedRun;
            yield return null;
        }
        // x=1000 takes the chicken out of view until the throw.
        transform.position = Vector3.right*1000;
        plumes.emit = false;

        while (!JavelinThrower.manager.javelinHasBeenThrown)
        {
            yield return null;
        }


        Vector3 v0 = JavelinThrower.manager.javelin.rigidbody.velocity;
        Vector3 p0 = JavelinThrower.manager.javelin.transform.position;
        float delta = Mathf.Pow(v0.y , 2) - 2 * Physics.gravity.y * p0.y;
        float tChute = Mathf.Max((-v0.y + Mathf.Sqrt(delta)) / (1 * Physics.gravity.y), (-v0.y - Mathf.Sqrt(delta)) / (1 * Physics.gravity.y));

        // The landing x assumes a constant horizontal velocity after release.
        float xChute = p0.x + v0.x * tChute;

        Debug.Log(p0 + " " + v0 + " " + tChute + " " + xChute);

        // If the landing is at or before x=10, the coroutine just ends and the chicken stays
        // parked at x=1000.
        if (xChute > 10)
        {
            // The start x is chosen so that running at chickenSpeedEnd reaches xChute+0.5 after
            // tChute seconds. For example, xChute 40, speed 5 and tChute 2 start it at 30.5, and
            // it reaches 40.5 two seconds later.
            transform.position = new Vector3(xChute - chickenSpeedEnd * tChute + 0.5f, 0, transform.position.z);
            animationChicken.Play(clipAnimEnd);
            while (transform.position.x < xChute + 0.5f)
            {
                transform.position += Vector3.right * Time.deltaTime * chickenSpeedEnd;
                yield return null;
            }
            animationChicken.Play(clipAnimJump);
            AthleticEvent.manager.PlaySound("CHICKEN_JUMP");
            plumes.Emit();
            // The chicken keeps moving while the jump clip plays, so it carries its momentum
            // through the jump.
            while (animationChicken.IsPlaying(clipAnimJump))
            {
                transform.position += Vector3.right * Time.deltaTime * chickenSpeedEnd;
                yield return null;
            }
            animationChicken.Play(clipAnimRun);
            // This loop never exits; only StopAllCoroutines in Init or disabling the object ends
            // it.
            while (true)
            {
                transform.position += Vector3.right * Time.deltaTime * chickenSpeedRun/2;
                yield return null;
            }
        }
        
    }

    public void Init()
    {
        transform.position = startPosition;
        transform.rotation = startRotation;

        // Stopping first prevents a second coroutine from moving the chicken at the same time.
        StopAllCoroutines();
        StartCoroutine(ChickenAnimateCoroutine());
    }
    #endregion
    
    MeshRenderer[] meshRenderers;
    SkinnedMeshRenderer[] skinnedMeshRenderers;
    void DisplayChicken(bool display)
    {
        foreach (MeshRenderer mr in meshRenderers)
            mr.enabled = display;
        foreach (SkinnedMeshRenderer smr in skinnedMeshRenderers)
            smr.enabled = display;
    }

    #region GFX
    public void InstantiateGFX()
    {
        GameObject chickenGO = Instantiate(MediaManager.manager.GetMedia("CHICKEN")) as GameObject;

        meshRenderers = chickenGO.GetComponentsInChildren<MeshRenderer>();
        skinnedMeshRenderers = chickenGO.GetComponentsInChildren<SkinnedMeshRenderer>();

        chickenGO.transform.parent = transform;
        chickenGO.transform.localPosition = Vector3.zero;
        chickenGO.transform.eulerAngles = new Vector3(0, 90, 0);
        animationChicken = chickenGO.GetComponent<Animation>();

        // Clip speed is scaled by game speed over reference speed so the steps match the movement.
        // For example, a speed of 6 with a reference of 3 doubles the clip speed.
        animationChicken[clipAnimRun].speed *= chickenSpeedRun/refVelocityAnimRun;
        animationChicken[clipAnimEnd].speed *= chickenSpeedEnd/refVelocityAnimEnd;
        animationChicken.Play(clipAnimRun);
    }
    #endregion
}
