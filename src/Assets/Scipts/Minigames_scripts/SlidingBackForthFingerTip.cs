/*
 * A hint hidden after Start that, while shown, sits over the current event's rotatingFingerPoint
 * and slides its finger up and down by radius·sin(angle). angle only advances when a TimeManager
 * exists, and the anchor can be projected through either cameraGUI or the main camera.
 */
using UnityEngine;

public class SlidingBackForthFingerTip : MonoBehaviour
{
	public static SlidingBackForthFingerTip manager;

	public Camera cameraGUI;
	public bool useCameraGUIForRotatingPoint = false;
	public Transform finger;
	public float radius;
	public float speed;
	private float angle;
	public Vector3 offset = Vector3.zero;
	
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
			Vector3 onScreenPos;
			if (useCameraGUIForRotatingPoint)
			{
				onScreenPos = cameraGUI.WorldToScreenPoint(rotatingPoint.position);
			}
			else
			{
				onScreenPos = Camera.main.WorldToScreenPoint(rotatingPoint.position);
			}
			onScreenPos.z = 10;
			transform.position = cameraGUI.ScreenToWorldPoint(onScreenPos) + offset;
			// The motion is vertical only: at angle π/2 the finger is radius above centre, and at
			// 3π/2 it is radius below.
			Vector3 offsetPosRelCenter = new Vector3(0f, Mathf.Sin(angle), 0f) * radius;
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
