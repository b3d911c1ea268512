/*
 * A hint that, on each enable, places itself over the event's rotatingFingerPoint and hides again
 * after duration seconds. Meanwhile the finger sweeps one way along amplitude, rests, then jumps
 * back; angle keeps its value between showings.
 */
using UnityEngine;

public class SlidingForthFingerTip : MonoBehaviour
{
	public static SlidingForthFingerTip manager;

	public Camera cameraGUI;
	public Transform finger;
	public Vector2 amplitude;
	public float speed;
	public float duration;
	private float angle;
	public Vector3 offsetPos;
	public Vector3 fingerOffsetLocalPos = Vector3.zero;
	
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

	void Disactivate()
	{
		gameObject.SetActiveRecursively(false);
	}

	private void OnEnable()
	{
		PositionTip();
		Invoke("Disactivate", duration);
	}
	
	private void PositionTip()
	{
		Transform rotatingPoint = (AthleticEvent.manager && AthleticEvent.manager.rotatingFingerPoint) ? AthleticEvent.manager.rotatingFingerPoint : null;
		
		if (rotatingPoint)
		{
			Vector3 onScreenPos = Camera.main.WorldToScreenPoint(rotatingPoint.position);
			onScreenPos.z = 10;
			transform.position = cameraGUI.ScreenToWorldPoint(onScreenPos) + offsetPos;
			// angle is wrapped to [0,2π), shifted by π/2 and clamped: during the first π it rises
			// from -π/2 to π/2, then it holds at π/2.
			float dAngle = Mathf.Clamp(Mathf.Repeat(angle, 2*Mathf.PI) - Mathf.PI/2, -Mathf.PI/2, Mathf.PI/2);
			Vector3 offsetPosRelCenter = new Vector3(Mathf.Sin(dAngle)*amplitude.x, Mathf.Sin(dAngle)*amplitude.y, 0f);
			finger.localPosition = fingerOffsetLocalPos + offsetPosRelCenter;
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
