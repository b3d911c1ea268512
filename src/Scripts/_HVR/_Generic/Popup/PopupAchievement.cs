/*
 * Slides an achievement popup in from an offset to the top centre of the GUI camera's view, holds
 * it for durationStay, slides it back and destroys it. Popups take turns through
 * AchievementManager's shared canDisplayNextPopup flag: each one waits for it, clears it while
 * showing and sets it again when done.
 */
using System.Collections;
using UnityEngine;

public class PopupAchievement : MonoBehaviour
{
	public float durationInOut;
	public float durationStay;

	Vector3 startPos;
	Vector3 targetPos;
	public Vector3 offsetStartPos;

    [HideInInspector]
	public string text1, text2;
    public SpriteText sprTxtText1;
    public SpriteText sprTxtText2;
	

	IEnumerator Animate()
	{
		yield return new WaitForSeconds(0.5f);

        while(!AchievementManager.manager.canDisplayNextPopup)
        {
            yield return null;
        }

        AchievementManager.manager.canDisplayNextPopup = false;


		float elapsedTime = 0;
		while(elapsedTime < durationInOut)
		{
			float k = elapsedTime/durationInOut;
			transform.position = Vector3.Lerp(startPos, targetPos, k);

			elapsedTime += Time.deltaTime;
			yield return null;
		}

		transform.position = targetPos;

		yield return new WaitForSeconds(durationStay);

		elapsedTime = 0;
		while(elapsedTime < durationInOut)
		{
			float k = elapsedTime/durationInOut;
			transform.position = Vector3.Lerp(targetPos, startPos, k);

			elapsedTime += Time.deltaTime;
			yield return null;
		}

		transform.position = startPos;

		Destroy(gameObject);

        // This still runs after Destroy, because the object is removed only at the end of the
        // frame.
        AchievementManager.manager.canDisplayNextPopup = true;
	}



    void Awake()
    {
        // The popup outlives scene loads, so it can finish and hand the flag back.
        DontDestroyOnLoad(gameObject);
    }
	// Use this for initialization
	void Start ()
	{
		GameObject camGO = GameObject.Find("CameraGUI");
		Camera cam = camGO ? camGO.camera : null;
		if(cam)
		{
			// Viewport (0.5, 0.975) is centred horizontally and 2.5% below the top, 1 unit in
			// front of the camera.
			targetPos       = cam.ViewportToWorldPoint(new Vector3(0.5f, 0.975f, 1));
			startPos        = targetPos + offsetStartPos;

			transform.position = startPos;

			StartCoroutine(Animate());
		}
		else
		{
			Destroy(gameObject);
		}

	}
}
