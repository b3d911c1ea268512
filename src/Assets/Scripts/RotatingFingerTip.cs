/*
 * Keeps a GUI-camera hint over AthleticEvent's rotatingFingerPoint and circles the finger child
 * around it at the given radius, with the angle advancing by TimeManager's deltaTime each Update.
 */
using UnityEngine;

public class RotatingFingerTip : MonoBehaviour
{
	public static RotatingFingerTip manager;
	
	public Camera cameraGUI;
	public Transform finger;
	public float radius;
	public float speed;
	
	float angle;
	
	private void Awake()
	{
		if (!manager) manager = this;
	}
	
	private void Start ()
	{
		angle = 0f;
		
		gameObject.SetActiveRecursively( false );
	}
	
	void OnEnable()
	{
		PositionTip();
	}
	
	void PositionTip()
	{
		Transform target = (AthleticEvent.manager) ? AthleticEvent.manager.rotatingFingerPoint : null;
		if( target )
		{
			// Screen projection from the main camera, then back through the GUI camera at depth
			// 10.
			Vector3 v3T = Camera.main.WorldToScreenPoint(target.position);
			v3T.z = 10f;
			
			transform.position = cameraGUI.ScreenToWorldPoint( v3T );
			
			Vector3 pos = new Vector3( Mathf.Cos( angle ), Mathf.Sin( angle ), 0f ) * radius;
			
			finger.localPosition = pos;
		}
	}
	
	void Update()
	{
		if( TimeManager.manager ) angle += TimeManager.manager.deltaTime * speed;
		PositionTip();
	}
}
