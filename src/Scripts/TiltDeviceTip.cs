/*
 * Shows a tilt-the-device hint over the event's rotating finger point: the first instance becomes
 * manager, Start hides the hierarchy, and once enabled it follows that point every frame while
 * rocking.
 */
using UnityEngine;

public class TiltDeviceTip : MonoBehaviour
{
	public static TiltDeviceTip  manager;
	
	
	public Camera                cameraGUI;
	public Transform             toBeTilt;
	private Vector3              localStartPosition;
	
	public float                 ampRotTilt;
	public float                 speedRotTilt;
	public Vector3               offsetPos;
	
	// Use this for initialization
	void Awake () 
	{
		if(!manager) manager = this;
	}

	void Start () 
	{
		localStartPosition = toBeTilt.localPosition;
		gameObject.SetActiveRecursively(false);
	}
	
	private void PositionTip()
	{
		Transform tip = AthleticEvent.manager==null?null:AthleticEvent.manager.rotatingFingerPoint;
		if(tip)
		{
			Vector3 posToScreen = Camera.main.WorldToScreenPoint(tip.position);
			posToScreen.z = 10;
			// offsetPos shifts the hint away from the projected point, in GUI world units.
			transform.position = cameraGUI.ScreenToWorldPoint(posToScreen)+offsetPos;
		}
	}
	
	void OnEnable()
	{
		PositionTip();
	}
	
	void Update () 
	{
		// Rocks around z between 90 - ampRotTilt and 90 + ampRotTilt degrees.
		toBeTilt.localEulerAngles = new Vector3(0, 0, 90+ampRotTilt*Mathf.Sin(Time.time*speedRotTilt));
		PositionTip();
	}
}
