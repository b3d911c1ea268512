/*
 * Eases the camera each physics step toward the target's X, keeping its height and a Z of the
 * start Z times laneSide; SwitchLane flips that sign, mirroring the camera to the other side.
 */
using UnityEngine;

public class CameraFollowsTarget : MonoBehaviour
{
	public Transform target;
	public bool lookAtTarget;
	private Vector3 cameraPos;
	private Vector3 targetPos;
	private float cameraStartPosZ;
	public float laneSide = 1f;

	void SwitchLane()
	{
		laneSide*=-1;
	}

	// Use this for initialization
	void Start ()
	{
		cameraPos = transform.position;
		cameraStartPosZ = transform.position.z;
		targetPos = target.position;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void FixedUpdate()
	{
		// Lerp by deltaTime times 6 closes a fixed fraction of the gap each step, giving smoothed
		// following.
		cameraPos = Vector3.Lerp(cameraPos, new Vector3(target.position.x,cameraPos.y,cameraStartPosZ*laneSide), Time.deltaTime*6f);
		targetPos = Vector3.Lerp(targetPos, target.position,Time.deltaTime*6f);
		
		transform.position = cameraPos;
		
		if (lookAtTarget) transform.LookAt(targetPos);
	}
}
