/*
 * Shows a whole-second countdown on a sprite text, scaled for the screen orientation and pinned
 * near the bottom middle, left or right of the GUI camera's view. Each frame it subtracts the time
 * manager's delta; at zero it tells the athletic event that time is out if throwTimeOut is set,
 * then destroys its own object.
 */
using UnityEngine;

public class CountDown : MonoBehaviour {
	
	public SpriteText sprTxt;
	public float startTime;
	public Vector2 distanceFromBorder;
	public AthleticEventsSetup.COUNTDOWNPOS countdownPos;
	public float coefSizeLandscape = 1;
	public float coefSizePortrait = 1;
	public bool throwTimeOut = true;
	
	void Start() {
		switch(Screen.orientation)
		{
		case ScreenOrientation.Portrait:
			transform.localScale *= coefSizePortrait;
			break;
		case ScreenOrientation.PortraitUpsideDown:
			transform.localScale *= coefSizePortrait;
			break;
		case ScreenOrientation.LandscapeRight:
		case ScreenOrientation.LandscapeLeft:
			transform.localScale *= coefSizeLandscape;
			break;
		}
		
		Camera camGUI = GameObject.Find ("CameraGUI").camera;
	
		switch(countdownPos) {
		case AthleticEventsSetup.COUNTDOWNPOS.middle:
			transform.position = new Vector3(0, -camGUI.orthographicSize + distanceFromBorder.y, transform.position.z);
			break;
		case AthleticEventsSetup.COUNTDOWNPOS.left:
			// Half the view width is orthographicSize times aspect, so with size 5 and aspect 1.5
			// this sets x to -7.5 plus distanceFromBorder.x.
			transform.position = new Vector3(-camGUI.orthographicSize * camGUI.aspect + distanceFromBorder.x, -camGUI.orthographicSize + distanceFromBorder.y, transform.position.z);
			break;
		case AthleticEventsSetup.COUNTDOWNPOS.right:
			transform.position = new Vector3(camGUI.orthographicSize * camGUI.aspect - distanceFromBorder.x, -camGUI.orthographicSize + distanceFromBorder.y, transform.position.z);
			break;
		}
		
		startTime ++; // +1 car premier Update modifie sprTxt avant l'affichage
	}

	

// Update is called once per frame
	void Update () 
	{
		// Clamping at 0 lets the exact equality test below fire once the time runs out.
		startTime = Mathf.Max(startTime - TimeManager.manager.deltaTime, 0);
		// The cast truncates, so 3.7 seconds shows 3.
		sprTxt.Text = string.Format("{0:D1}", (int)startTime);
		
		if(startTime == 0) {
			if(throwTimeOut) {
				AthleticEvent.manager.TimeIsOut();
			}
			Destroy(gameObject);
		}
	}
}
