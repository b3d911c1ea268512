/*
 * Plays a timed intro for a level. A medal slides in from the left, a label slides in from the
 * right, and a background panel grows, then everything holds and retracts. Start sets both texts
 * and works out off-screen start positions from the GUI camera's visible width. It shows only the
 * medal that matches the level, then launches the Animate coroutine. Animate runs its in, stay and
 * out phases one after another, each timed with Time.deltaTime.
 */
using UnityEngine;
using System.Collections;


public class LevelNotification : MonoBehaviour 
{
	private Camera cameraGUI;
	
	public float durationAnimateIn;
	public float durationAnimateOut;
	public float durationAnimateStay;
	
	public float speedRotMedal;
	
	public int level;
	
	public Transform background;
	public float backgroundTargetHeight;
	
	public GameObject [] medalsGO;
	public SpriteText sprTxtLevel;
	
	public SpriteText text;
	
	private Vector3 startMedalsPos;
	private Vector3 endMedalsPos;
	
	private Vector3 startTextPos;
	private Vector3 endTextPos;
	
	private void RotateMedals()
	{
		// Only the first three medals spin; the fourth, which is shown for levels 3 and up, is
		// never rotated here.
		for(int i = 0; i < 3; i++)
			if(medalsGO[i].active)
    			medalsGO[i].transform.RotateAroundLocal(Vector3.up, speedRotMedal * Time.deltaTime);
	}
	
	private void PositionMedals(Vector3 pos)
	{
		for(int i = 0; i < medalsGO.Length; i++)
			if(medalsGO[i].active)
    			medalsGO[i].transform.localPosition = pos;
	}
	
	IEnumerator Animate()
	{
		float elapsedTime = 0;
    		
    	while(elapsedTime < durationAnimateIn)
    	{
    		float k = elapsedTime / durationAnimateIn;
        	
        	// Cubic easing on the Z scale: at k = 0.5 the panel is at 0.125 of
        	// backgroundTargetHeight, so it grows slowly and then fast.
        	background.localScale = new Vector3(background.localScale.x, background.localScale.y, Mathf.Lerp(0, backgroundTargetHeight, k*k*k));
        	RotateMedals();
        	PositionMedals(Vector3.Lerp(startMedalsPos, endMedalsPos, k*k));
        	
    		text.transform.localPosition = Vector3.Lerp(startTextPos, endTextPos, k*k);
    		
        	elapsedTime += Time.deltaTime;
        	
        	yield return null;
    	}
    	
    	// The loop exits before k reaches 1, so the final positions are snapped here.
    	PositionMedals(endMedalsPos);
    	text.transform.localPosition = endTextPos;
    	
    	elapsedTime = 0;
    	
    	while(elapsedTime < durationAnimateStay)
    	{
    		float k = elapsedTime / durationAnimateStay;
        	RotateMedals();
    		
    		elapsedTime += Time.deltaTime;
        	
        	yield return null;
    	}
    	
    	elapsedTime = 0;
    	
    	while(elapsedTime < durationAnimateOut)
    	{
    		float k = elapsedTime / durationAnimateOut;
    		
        	RotateMedals();
        	// 1 - 2k falls from 1 to 0 over the first half of durationAnimateOut (k = 0.25 gives
        	// 0.5). Lerp clamps below 0, so items stay at their start positions for the second
        	// half.
        	PositionMedals(Vector3.Lerp(startMedalsPos, endMedalsPos, 1 - 2*k));
    		
    		text.transform.localPosition = Vector3.Lerp(startTextPos, endTextPos, 1 - 2*k);
    		
    		background.localScale = new Vector3(background.localScale.x, background.localScale.y, Mathf.Lerp(0, backgroundTargetHeight, 1 - 2*k));
    		
        	elapsedTime += Time.deltaTime;
        	
        	yield return null;
    	}
	}
	
	// Use this for initialization
	void Start () 
	{
		// level is zero-based, so level 0 is shown as 1.
		sprTxtLevel.Text = LANG.manager.TEXT("LEVEL_SHORT") + "\n" + (level + 1);
		string levelStr = string.Empty;
			
		switch(level)
		{
		case EventResult.MEDAL_BRONZE:
			levelStr = "BRONZE";
			break;
		case EventResult.MEDAL_SILVER:
			levelStr = "SILVER";
			break;
		case EventResult.MEDAL_GOLD:
			levelStr = "GOLD";
			break;
		}
		
		// Levels 0 to 2 use a medal-specific text key such as GOLD_LEVEL; higher levels show the
		// generic LEVEL text with the number.
		if(level < 3)
		{
			text.Text = LANG.manager.TEXT(levelStr + "_LEVEL");	
		}
		else
		{
			text.Text = LANG.manager.TEXT("LEVEL") + "\n" + (level + 1);
		}
		
		cameraGUI = GameObject.Find("CameraGUI").camera;
		
		// orthographicSize times aspect is half the visible width, so the medal starts 4 units
		// past the left edge and the text 2 units past the right edge.
		startMedalsPos = new Vector3(-cameraGUI.orthographicSize * cameraGUI.aspect - 4, 0, 0);
		endMedalsPos = new Vector3(0, 0, 0);
		
		startTextPos = new Vector3(cameraGUI.orthographicSize * cameraGUI.aspect + 2, 0, 0);
		endTextPos = new Vector3(-1.5f, 0, 0);
		
		for(int i = 0; i < 3; i++)
		{
			// Exactly one of the first three medals is active, the one whose index equals level.
			medalsGO[i].active = level == i;
			
			medalsGO[i].transform.localPosition = startMedalsPos;
		}
		
		// The fourth medal and its children are turned on only for levels 3 and above.
		medalsGO[3].SetActiveRecursively(level >= 3);
		medalsGO[3].transform.localPosition = startMedalsPos;
		
		text.transform.localPosition = startTextPos;
		
		StartCoroutine("Animate");
	}
	
	void OnDestroy()
	{
		// Stopping by name works because Start launched the coroutine by its string name.
		StopCoroutine("Animate");
	}
}
