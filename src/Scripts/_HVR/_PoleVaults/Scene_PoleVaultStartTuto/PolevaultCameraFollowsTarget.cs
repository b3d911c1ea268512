/*
 * Lets the camera follow the jumper upward. Awake records the start position and the target's
 * height above the camera, Follow starts a coroutine that picks an aim point each frame, and
 * FixedUpdate eases toward it and clamps between the start position and maxPos. Init stops
 * following and snaps back.
 */
using System.Collections;
using UnityEngine;

public class PolevaultCameraFollowsTarget : MonoBehaviour 
{
    public Transform target;
    Vector3 cameraPos;
    Vector3 cameraInitPos;
    float minYDistWithJumper;
    float maxYDistWithJumper    {   get { return PoleVaultVariables.manager.cameraMaxYDistWithJumper; } }
    
    public Vector2 maxPos;
    [HideInInspector] private Vector2 minPos;
    
	void Awake () 
    {
        cameraInitPos           = transform.position;
        cameraPos               = transform.position;
        minYDistWithJumper      = target.position.y - cameraInitPos.y;
        minPos.x                = cameraInitPos.x;
        minPos.y                = cameraInitPos.y;
	}


    IEnumerator FollowCoroutine()
    {

        while(true)
        {
            // Keeps the vertical gap between min and max, e.g. min 2, max 4 and a jumper 10 above
            // aim 4 below the jumper; the camera never aims below its start height.
            float diffPosY = Mathf.Clamp(target.position.y - transform.position.y, minYDistWithJumper, maxYDistWithJumper);
            float posY = Mathf.Max(target.position.y - diffPosY, cameraInitPos.y);

            cameraPos = new Vector3(target.position.x, posY, transform.position.z);
            yield return null;
        }
    }
    
    public void Follow()
    {
        StartCoroutine(FollowCoroutine());
    }

    public void Init()
    {
        StopAllCoroutines();
        transform.position = cameraInitPos;
        cameraPos = transform.position;
    }

    void FixedUpdate()
    {
        // Moves 6*deltaTime of the way each fixed step, then clamps to the allowed box.
        transform.position  = Vector3.Lerp(transform.position, cameraPos, Time.deltaTime * 6);
        transform.position  = new Vector3(Mathf.Clamp(transform.position.x, minPos.x, maxPos.x), Mathf.Clamp(transform.position.y, minPos.y, maxPos.y), transform.position.z);
    }
}
