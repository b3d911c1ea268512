/*
 * Keeps the camera ahead of the swimmer along the pool's x axis, clamped inside margins from both
 * ends, and eases toward that point each LateUpdate. The side it leads on flips when Swimmer sends
 * SwitchLane at a turn. Init restores the starting position and lane.
 */
using UnityEngine;

public class SwimmingCameraFollowsTarget : MonoBehaviour {
	
	public Swimmer swimmer;
	
	public Transform target;
	
	private Vector3 cameraPos;
	
	public float distanceAhead;
	public float distanceFromLimitRight;
	public float distanceFromLimitLeft;
	
	
	private float minPosY;
	
	public float poolLength {
		get { return SwimmingVariables.manager.poolLength; }
	}
	
	private Vector3 initPos;
	
	void Awake() {
		
		initPos = transform.position;
		minPosY = transform.position.y;
		
	}
	
	public void Init() {
		transform.position = initPos;
		cameraPos = transform.position;
		laneSide = 1;
	}

	public float laneSide = 1;
	
	void SwitchLane() {
		
		laneSide *= -1;
		
	}
	
	void LateUpdate() {
		
		switch (swimmer.step) {
			
			case Swimmer.STEP.animStart:
		
				// During the start jump the camera also tracks height, 0.5 above the target but
				// never below its start height. It eases faster here than in the other steps (6
				// versus 5).
				cameraPos = Vector3.Lerp(cameraPos, new Vector3(Mathf.Clamp(target.position.x + laneSide*distanceAhead, distanceFromLimitLeft, poolLength - distanceFromLimitRight), Mathf.Max(target.position.y+0.5f, minPosY) , cameraPos.z), Time.smoothDeltaTime*6);
		
			break;
			
			default:
			
				cameraPos = Vector3.Lerp(cameraPos, new Vector3(Mathf.Clamp(target.position.x + laneSide*distanceAhead, distanceFromLimitLeft, poolLength - distanceFromLimitRight), minPosY , cameraPos.z), Time.smoothDeltaTime*5);
	
			break;
			
		}
		
		transform.position = cameraPos;
		
	}
	
}
