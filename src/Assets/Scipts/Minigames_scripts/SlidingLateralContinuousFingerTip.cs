/*
 * A hint hidden after Start that, while shown, follows the current event's rotatingFingerPoint on
 * screen and swings its finger left and right by radius·sin(angle).
 */
using UnityEngine;

public class SlidingLateralContinuousFingerTip : MonoBehaviour
{
	public static SlidingLateralContinuousFingerTip manager;

	public Camera cameraGUI;
	public Transform finger;
	public float radius;
	public float speed;
	private float angle;
	
	void Awake()
	{
		if (!manager) manager = this;
	}

	// Use this for initialization
	void Start () 
	{
		angle = 0f;
		gameObject.SetActiveRecursively(false);
	}

	private void OnEnable()
	{
		PositionTip();
	}
	
	private void PositionTip()
	{
		Transform rotatingPoint = (AthleticEvent.manager && AthleticEvent.manager.rotatingFingerPoint) ? AthleticEvent.manager.rotatingFingerPoint : null;
		
		if (rotatingPoint)
		{
			Vector3 onScreenPos = Camera.main.WorldToScreenPoint(rotatingPoint.position);
			onScreenPos.z = 10;
			// Placed exactly over the projected point, with no offset added.
			transform.position = cameraGUI.ScreenToWorldPoint(onScreenPos);
			// At angle π/2 the finger is radius to the right; angle keeps growing while a
			// TimeManager exists.
			Vector3 offsetPosRelCenter = new Vector3(Mathf.Sin(angle), 0f, 0f) * radius;
			finger.localPosition = offsetPosRelCenter;
		}
	}

	// Update is called once per frame
	void Update () 
	{
		if (TimeManager.manager)
		{
			angle +=  TimeManager.manager.deltaTime * speed;
		}
		PositionTip();
	}
}
