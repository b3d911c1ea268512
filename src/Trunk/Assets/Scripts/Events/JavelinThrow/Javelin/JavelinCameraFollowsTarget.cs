/*
 * Positions the camera for the javelin event. SetPositionRelativeToThrower places it ahead of a
 * given point on the current lane side. During animThrown, FixedUpdate follows the target only
 * while its name is JAVELIN, easing the camera's z over 1.5 seconds and looking at the javelin.
 * Awake stores the initial position, and Init restores it and clears the flag so the first follow
 * frame works out a new z offset.
 */
using UnityEngine;
using System;

public class JavelinCameraFollowsTarget : MonoBehaviour
{
    Vector3 cameraPos;
    public float distanceAhead = 0;
    public float distanceAwayFromJavelin;
    public float laneSide = 1;
    float minPosY;
    public float maxPosY;
    Vector3 cameraInitPos;
    bool atLeastOnceFixedUpdate = false;
    float timeStartFollowJavelin;
    float effectiveDistanceAwayFromJavelin;

    #region Init
    void Awake()
    {
        cameraInitPos = this.transform.position;
        cameraPos = this.transform.position;
    }

    public void Init()
    {
        this.transform.position = cameraInitPos;
        cameraPos = transform.position;
        atLeastOnceFixedUpdate = false;
    }

    void SwitchLane()
    {
        laneSide *= -1;
    }

    void Start()
    {
        cameraPos = transform.position;
        // The height at Start becomes the floor for every y clamp.
        minPosY = transform.position.y;
    }
    #endregion

    #region Manager
    public void SetPositionRelativeToThrower(Vector3 targetPos)
    {
        // laneSide is 1 or -1 and chooses the direction of the distanceAhead offset; y stays
        // between the start height and maxPosY.
        cameraPos = new Vector3(targetPos.x + laneSide * distanceAhead, Mathf.Clamp(targetPos.y, minPosY, maxPosY), cameraPos.z);
        transform.position = cameraPos;
    }

    Transform target
    {
        get {
            return JavelinThrower.manager.targetForCamera;
        }
    }

    void FixedUpdate()
    {
        switch (JavelinThrower.manager.step)
        {
            case JavelinThrower.STEP.animThrown:

                Transform released = target;
                if (released.name.ToUpper().Equals("JAVELIN"))
                {
                    if (atLeastOnceFixedUpdate == false )
                    {
                        atLeastOnceFixedUpdate = true;
                        timeStartFollowJavelin = TimeManager.manager.elapsedTime;

                        Debug.Log("JavelinThrower.manager.javelin.rigidbody.velocity = " + JavelinThrower.manager.javelin.rigidbody.velocity);

                        
                        // angleThrow is converted from radians to a 0–1 fraction of 90°. A 90°
                        // throw puts z at -distanceAwayFromJavelin, a 0° throw keeps the initial
                        // z, and 45° lands halfway between them.
                        effectiveDistanceAwayFromJavelin = Mathf.Lerp(-distanceAwayFromJavelin, cameraInitPos.z, 1f-Mathf.Clamp01((JavelinThrower.manager.angleThrow/Mathf.PI)*180/90));
                        Debug.Log("effectiveDistanceAwayFromJavelin = " + effectiveDistanceAwayFromJavelin);
                        
                    }
                    // Lerp clamps its factor, so z moves from the throw-dependent offset to 85% of
                    // the initial z over 1.5 s and then stays there. The x offset is multiplied by
                    // 0, so there is none.
                    cameraPos = new Vector3(released.position.x + laneSide * 0, Mathf.Clamp(released.position.y, minPosY, maxPosY), Mathf.Lerp(effectiveDistanceAwayFromJavelin, cameraInitPos.z*0.85f, (TimeManager.manager.elapsedTime -timeStartFollowJavelin)/1.5f));
                    transform.position = cameraPos;


                    transform.LookAt(released);
                }
                break;
        }
    }
    #endregion

}
