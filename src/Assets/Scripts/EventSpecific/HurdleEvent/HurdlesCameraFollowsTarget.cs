/*
 * Side camera that eases toward a point ahead of the target, looking farther ahead as the runner's
 * relative speed rises. Its x is clamped between its start position and the track end, and
 * laneSide flips the side the look-ahead points to.
 */
using UnityEngine;

public class HurdlesCameraFollowsTarget : MonoBehaviour {
	
	public Transform target;
	Vector3 cameraPos;
	
	public float distanceAhead;
	float minPosY;
	
	Vector3 cameraInitPos;
	
	public float laneSide = 1;
	
	/// <summary>
	/// Start offset, plus the gaps between nHurdles hurdles, plus the run-out to the finish; for
	/// example, 10 hurdles give 9 gaps.
	/// </summary>
	public float trackLength {
		get {return HurdlesVariables.manager.offsetXPosHurdles 
					+ ((int) (HurdlesVariables.manager.nHurdles -1)) * HurdlesVariables.manager.spaceBetweenHurdles 
					+ HurdlesVariables.manager.spaceBetweenLastHurdleAndArrival;}
	}
	
	void Awake(){
		cameraInitPos = transform.position;
		cameraPos = transform.position;
	}
	
	public void Init(){
		transform.position = cameraInitPos;
		cameraPos = transform.position;
	}
	
	void SwitchLane(){
		laneSide *= -1;
	}

	// Use this for initialization
	void Start () {
		cameraPos = transform.position;	
		minPosY = transform.position.y;
	}
	
	// Update is called once per frame
	void LateUpdate () {
		// Y never drops below its Start height and z stays fixed, while x eases toward the target
		// by smoothDeltaTime*5 each frame.
		cameraPos = Vector3.Lerp(cameraPos, new Vector3(target.position.x + laneSide * distanceAhead * (1 + 0.5f * Runner110Hurdles.manager.relSpeed), Mathf.Max(cameraPos.y, minPosY), cameraPos.z), Time.smoothDeltaTime*5);
		
		cameraPos.x = Mathf.Clamp(cameraPos.x, 
							cameraInitPos.x, 
							trackLength + cameraInitPos.x);
		
		transform.position = cameraPos;
		
	}
}
