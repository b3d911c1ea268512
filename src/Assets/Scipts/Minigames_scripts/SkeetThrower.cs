/*
 * Spawns skeets on a timer just beyond the left or right edge of cameraGUI's view and launches
 * them inward. ShooterHasShot removes every live skeet within distanceShot of a shot, adding one
 * point to the shooter's score per hit. Update removes skeets that have fallen below the view.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkeetThrower : MonoBehaviour
{
	public Camera cameraGUI;
	public static SkeetThrower manager;
	public GameObject skeetGOPrefab;

	public float minSkeetSpeed;
	public float maxSkeetSpeed;
	public float minSkeetSpeedAngle;
	public float maxSkeetSpeedAngle;
	public float skeetStartPosRelAmpY;

	public float timeBetweenTwoSkeets;
	public float distanceShot;


	private List<GameObject> listSkeets = new List<GameObject>();

	void Awake()
	{
		if (!manager) manager = this;
	}

	public void Init()
	{
	}

	void ThrowSkeet()
	{
		GameObject skeetGO = Instantiate(skeetGOPrefab) as GameObject;

		// Random.value below 0.5 gives -1, so the skeet spawns on the left; otherwise it spawns on
		// the right.
		float rndSign = Mathf.Sign(Random.value - 0.5f);
		float rndf = (Random.value-0.5f)*2;

		float posY = rndf * skeetStartPosRelAmpY * cameraGUI.orthographicSize;
		// Half the view width plus 3 units places the spawn just off screen.
		skeetGO.transform.position = new Vector3(rndSign*(cameraGUI.orthographicSize*cameraGUI.aspect+3), posY, 0f);

		// rndf=-1, the lowest start, gives a lerp factor of 1 (maxSkeetSpeedAngle), while rndf=1
		// gives 0 (minSkeetSpeedAngle).
		float angle = Mathf.Deg2Rad * Mathf.Lerp (minSkeetSpeedAngle, maxSkeetSpeedAngle, 1f - (rndf + 1) / 2);
		float speedCoef = Mathf.Lerp (minSkeetSpeed, maxSkeetSpeed, Random.value);
		// The horizontal speed points away from the spawn side.
		skeetGO.rigidbody.velocity = new Vector3 (-rndSign * Mathf.Cos (angle), Mathf.Sin (angle), 0f) * speedCoef;

		skeetGO.rigidbody.angularVelocity = new Vector3(0f, 0f, (Random.value-0.5f)*2*10);

		listSkeets.Add(skeetGO);
	}

	private string strDebug = "tagadac";

	void ShooterHasShot(Vector3 shotPos)
	{
		// Hits are gathered first and removed afterwards, since removing from listSkeets while
		// looping over it would throw.
		List<GameObject> listSkeetsToBeDestructed = new List<GameObject>();

		foreach (GameObject skeet in listSkeets)
		{
			Debug.Log("f: "+shotPos+"   s: "+skeet.transform.position);
			strDebug = "f: "+shotPos.ToString()+"   s: "+skeet.transform.position.ToString();
			if ((skeet.transform.position - shotPos).magnitude < distanceShot) listSkeetsToBeDestructed.Add(skeet);
		}

		foreach (GameObject skeet in listSkeetsToBeDestructed)
		{
			Destroy(skeet);
			listSkeets.Remove(skeet);
			((SkeetEvent)AthleticEvent.manager).shooter.score++;
		}

	}

	void Start()
	{
		Time.timeScale = 1f;
		if (!cameraGUI) cameraGUI = GameObject.Find("CameraGUI").camera;
		// Throws start after one interval and then repeat at that interval.
		InvokeRepeating("ThrowSkeet", timeBetweenTwoSkeets, timeBetweenTwoSkeets);
	}
	
	// Update is called once per frame
	void Update () 
	{
		List<GameObject> listSkeetsToBeDestructed = new List<GameObject>();

		foreach (GameObject skeet in listSkeets)
		{
			// A skeet is dropped once it is 3 units below the bottom of the view.
			if (skeet.transform.position.y < -(cameraGUI.orthographicSize+3)) listSkeetsToBeDestructed.Add(skeet);
		}

		foreach (GameObject skeet in listSkeetsToBeDestructed)
		{
			Destroy(skeet);
			listSkeets.Remove(skeet);
		}
	}
}
