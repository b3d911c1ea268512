/*
 * Drives the thrown javelin. In the thrower's animThrown step it shows the trail and turns the
 * javelin toward its rigidbody velocity. On touching a collider whose name contains GROUND while
 * the clock runs, it makes the body kinematic, plays an impact sound, marks the ground point with
 * a hit effect, stops time and calls ActionIsOver two seconds later. performance measures along x
 * from the field's reference position. InstantiateBooster replaces the visual created by
 * InstantiateGFX, so the two must be called in that order.
 */
using UnityEngine;
using System;

public class Javelin : MonoBehaviour
{
    public TrailRenderer trailRenderer;
    GameObject javelinGfxGO;

    #region Init
    public void Init()
    {
        trailRenderer.enabled = false;
    }
    #endregion

    Vector3 impactPt = Vector3.zero;
    #region LifeManager
    void Update()
    {
        switch (JavelinThrower.manager.step)
        {
            case JavelinThrower.STEP.animThrown:
                trailRenderer.enabled = true;
                // The javelin only turns while physics moves it and its velocity is non-zero;
                // normalizing a zero vector would give no direction.
                if (!rigidbody.isKinematic && rigidbody.velocity != Vector3.zero)
                {
                    transform.forward = Vector3.Lerp(transform.forward, rigidbody.velocity.normalized, TimeManager.manager.deltaTime * 4);
                }
                break;
        }
    }

    void ActionIsOver()
    {
        AthleticEvent.manager.ActionIsOver();
    }

    void OnTriggerEnter(Collider col)
    {
        // The name check is case-insensitive and accepts any name that contains GROUND.
        if (col.name.ToUpper().Contains("GROUND") && TimeManager.manager.isRunning)
        {
            rigidbody.isKinematic = true;
            // Random.Range with ints excludes the upper bound, so this picks IMPACT1 or IMPACT2.
            AthleticEvent.manager.PlaySound("IMPACT" + UnityEngine.Random.Range(1, 3).ToString());

            //Instantiate Impact Particles
            Ray ray = new Ray(trailRenderer.transform.position, (transform.position - trailRenderer.transform.position).normalized);
            // The ray runs from the trail's position through the javelin's pivot, along the shaft,
            // to find where the shaft meets the ground. Only an exact GROUND name counts, and the
            // first match wins.
            RaycastHit[] raycastHits = Physics.RaycastAll(ray, Mathf.Infinity);
            foreach (RaycastHit raycastHit in raycastHits)
            {
                if (raycastHit.transform.name.ToUpper().Equals("GROUND"))
                {
                    impactPt = raycastHit.point;
                    // The hit effect is lifted 0.05 to avoid clipping into the ground, shifted 0.5
                    // along x and scaled to 0.75.
                    GameObject slideGO = GameManager.InstantiateHit(2, raycastHit.point + Vector3.up*0.05f + Vector3.right*0.5f, Vector3.up, Vector3.one * 0.75f);
                    slideGO.transform.eulerAngles = new Vector3(270, 300, 0);
                    break;
                }
            }

            if (TimeManager.manager.isRunning)
            {
                TimeManager.manager.StopTime();
                // Invoke finds the method by its name string, so renaming ActionIsOver silently
                // stops the event from ending.
                Invoke("ActionIsOver", 2);

                if (AthleticEvent.manager.objectiveIsReached)
                {
                    AthleticEvent.manager.InstantiateObjectiveReachedParticles();
                }
            }
        }
    }
    #endregion

    #region Accessors
    public float performance
    {
        get {
            // A zero impactPt means no ground point has been recorded, so the live position is
            // used instead. Negative distances are reported as 0.
            if (impactPt != Vector3.zero)
            {
                return Mathf.Max((impactPt - JavelinThrowerFieldManager.manager.refPosition).x, 0);
            }
            else
            {
                return Mathf.Max((transform.position - JavelinThrowerFieldManager.manager.refPosition).x, 0);
            }
        }
    }
    #endregion

    #region GFX
    public void InstantiateGFX()
    {
        javelinGfxGO = Instantiate(MediaManager.manager.GetMedia("JAVELIN")) as GameObject;
        javelinGfxGO.transform.parent = gameObject.transform;
        javelinGfxGO.transform.localPosition = Vector3.zero;
        javelinGfxGO.transform.localEulerAngles = Vector3.zero;
    }

    public void InstantiateBooster()
    {
        GameObject boosterGO = Instantiate(MediaManager.manager.GetMedia("BOOSTER")) as GameObject;
        // The booster takes the javelin visual's parent, position and x/z angles, with y forced to
        // 90. It then becomes javelinGfxGO and plays a looping beep.
        boosterGO.transform.parent = javelinGfxGO.transform.parent;
        boosterGO.transform.localPosition = javelinGfxGO.transform.localPosition;
        boosterGO.transform.localEulerAngles = new Vector3(javelinGfxGO.transform.localEulerAngles.x, 90, javelinGfxGO.transform.localEulerAngles.z);
        boosterGO.animation.Play();
        Destroy(javelinGfxGO.gameObject);
        javelinGfxGO = boosterGO;

        AudioSource audioSource = boosterGO.AddComponent<AudioSource>();
        audioSource.clip = MediaManager.manager.GetMediaAudio("BOOSTER_BEEP");
        audioSource.loop = true;
        audioSource.Play();
    }
    #endregion

    #region Utils
    public float TimeToImpact()
    {
        Vector3 initialVelocity = rigidbody.velocity;
        Vector3 initialPosition = transform.position;


        float delta = Mathf.Pow(initialVelocity.y, 2) - 2*Physics.gravity.y*initialPosition.y;
        // Solves y0 + vy·t + g·t²/2 = 0, taking the ground as y=0 and g as Physics.gravity.y
        // (negative), and keeps the later root. For example, vy=10, y0=2 and g=-9.81 give delta =
        // 139.24 and roots of about -0.18 and 2.22, so the result is 2.22 s.
        return Mathf.Max((-initialVelocity.y + Mathf.Sqrt(delta))/(1*Physics.gravity.y), (-initialVelocity.y - Mathf.Sqrt(delta))/(1*Physics.gravity.y));

    }
    #endregion
}
