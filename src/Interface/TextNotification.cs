/*
 * Plays a banner notification: the text slides in from past the right edge while the background
 * grows, stays, then both reverse. textToDisplay must be set before Start, which copies it into
 * the SpriteText.
 */
using UnityEngine;
using System.Collections;

public class TextNotification : MonoBehaviour 
{
    private Camera cameraGUI;
    public float durationAnimateIn;
    public float durationAnimateOut;
    public float durationAnimateStay;

    public Transform background;
    public float backgroundTargetHeight;
    public SpriteText text;
	[HideInInspector]
	public string textToDisplay;

    private Vector3 startTextPos;
    private Vector3 endTextPos;

	// Use this for initialization
	void Start () 
    {
        cameraGUI = GameObject.Find("CameraGUI").camera;
        // orthographicSize * aspect is half the GUI camera's visible width, so adding 10 starts
        // the text off-screen to the right.
        startTextPos = new Vector3(cameraGUI.orthographicSize*cameraGUI.aspect + 10, 0, 0);
        endTextPos = new Vector3(0, 0, 0);
		
		text.Text = textToDisplay;
        text.transform.localPosition = startTextPos;

		if(Screen.orientation == ScreenOrientation.LandscapeLeft ||
		   Screen.orientation == ScreenOrientation.LandscapeRight)
		{
			text.transform.localScale *= 1.5f;
		}
        StartCoroutine("Animate");
	}
    private IEnumerator Animate()
    {
        float elapsedTime = 0;
        while(elapsedTime<durationAnimateIn)
        {
            float k = elapsedTime / durationAnimateIn;
            // The background grows on a cubic curve and the text eases in quadratically, both slow
            // at first.
            background.localScale = new Vector3(background.localScale.x, background.localScale.y, Mathf.Lerp(0,backgroundTargetHeight,k*k*k));
            text.transform.localPosition = Vector3.Lerp(startTextPos, endTextPos,  k*k);
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        text.transform.localPosition = endTextPos;
        elapsedTime = 0;
        while(elapsedTime < durationAnimateStay)
        {
            float k = elapsedTime / durationAnimateStay;
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        elapsedTime = 0;
        while (elapsedTime < durationAnimateOut)
        {
            float k = elapsedTime / durationAnimateOut;
            // Lerp clamps t, so 1 - k*2 reaches 0 halfway through durationAnimateOut and text and
            // background rest at their start values for the second half.
            text.transform.localPosition = Vector3.Lerp(startTextPos, endTextPos, 1 - k * 2);
            background.localScale = new Vector3(background.localScale.x, background.localScale.y, Mathf.Lerp(0, backgroundTargetHeight, 1-k*2));
            elapsedTime += Time.deltaTime;
            yield return null;
        }

    }
    private void OnDestroy()
    {
        StopCoroutine("Animate");
    }
}
