/// <summary>
/// Holds the canoe event's tuning values as public fields reached through a static manager. Awake
/// sets that manager to the first instance, then runs the base-class setup calls with setup index
/// 0.
/// </summary>
public class CanoeVariables : EventVariables {
	
	public static CanoeVariables manager;
	
	public float booster1Coef1;
	public float booster1Coef2;
	public float booster2Coef1;
	public float booster2Coef2;
	
	public float coefSpeedAnimRow;
	public float minFingerSpeedTothrow;
	public float minFingerDistToThrow;
	public float maxFingerSpeed;
	
	public float canoeDrag;
	public float canoeAngularDrag;
	
	public float canoeMaxSpeed;
	public float canoeSteeringForceCoef;
	public float canoeRotatingTorqueCoef;
	public float canoeDriftCancel;
	public float canoeMaxAngularSpeed;
	
	/// <summary>
	/// Read by CanoeSlalomEvent as the seconds between repeated penalties and the seconds each
	/// penalty adds.
	/// </summary>
	public float timeBetweenPenalties;
	public float timePenalty;
	
	/// <summary>
	/// Seconds off the path before CanoeSlalomEvent repositions the canoe on it.
	/// </summary>
	public float limitDurationOutOfPath;
	
	public float obstacleMvtDuration;
	public float obstaclePosUpDuration;
	public float obstaclePosDownDuration;
	public float minDistanceToCanoeObstacleCanEmerge;
	
	public float expulsionForce;
	public float expulsionTorque;
	public float timeBetweenExpulsions;
	
	public string VARIABLES = "-----------------------------------------------------------------";
	
	private void Awake () {
		awake();
		if(!manager) {
			manager = this;
		}
		InitSetups();
		AffectVariables(0);
	}
}
