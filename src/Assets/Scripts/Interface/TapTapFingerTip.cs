/*
 * Shows a GUI finger animation pinned over the event's tap point. The first instance becomes the
 * static manager, Start hides the whole hierarchy until something enables it, and OnEnable
 * restarts animation 0 before tracking the point.
 */
using UnityEngine;

public class TapTapFingerTip : MonoBehaviour {

	public static TapTapFingerTip manager;
	
	public Camera           cameraGUI;
	public PackedSprite     finger;

	// Use this for initialization
	void Awake () 
	{
		if(!manager) manager = this;
	}

	void Start ()
	{
		gameObject.SetActiveRecursively(false);
	}
	
	void OnEnable()
	{
		finger.PlayAnim(0);
		PositionTip();
	}
	
	private void PositionTip()
	{
		// The world point goes through the main camera to screen space, then into the GUI camera
		// at depth 10; with no event or no point the tip keeps its last position.
		Transform tip = AthleticEvent.manager==null?null:AthleticEvent.manager.refTapFingerPoint;
		if(tip)
		{
			Vector3 posToScreen = Camera.main.WorldToScreenPoint(tip.position);
			posToScreen.z = 10;
			transform.position = cameraGUI.ScreenToWorldPoint(posToScreen);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		PositionTip();
	}
}
