/*
 * Places buoys along the main water path and scrolls the chevron texture of both buoy materials
 * each frame. Init asks the path manager for points spaced by the distances in WindsurfVariables,
 * so the path manager's Init must run first to set its path nodes. Each placed buoy is parented to
 * this object and kept in listBuoys, and Awake registers the first instance as the static manager.
 */
using UnityEngine;
using System.Collections.Generic;

	
public class WindsurfBuoyManager : MonoBehaviour {

	public static WindsurfBuoyManager manager;
	
	public WindsurfPathManager pathManager;
	
	public GameObject buoyRightPrefab;
	public GameObject buoyLeftPrefab;
	
	public Material matLeftBuoyChevron;
	public Material matRightBuoyChevron;
	
	public float speedChevronMatOffset;
	
	[HideInInspector]
	public List<WindsurfBuoy> listBuoys = new List<WindsurfBuoy>();
	
	[HideInInspector]
	public List<WindsurfTimeBonus> listTimeBonus = new List<WindsurfTimeBonus>();
	
	
	float distanceFirstBuoy {
		get {
			return WindsurfVariables.manager.distanceFirstBuoy;
		}
	}
	float distanceBetweenTwoBuoys {
		get {
			return WindsurfVariables.manager.distanceBetweenTwoBuoys;
		}
	}
	int timeBonusN {
		get {
			return (int) WindsurfVariables.manager.timeBonusN;
		}
	}
	float timeBonusHeightInAir {
		get {
			return WindsurfVariables.manager.windsurfMaxWaterSpeed * WindsurfVariables.manager.windsurfCoefSpeedToJumpHeight;
		}
	}
	float timeBonusMaxDistanceFromPath {
		get {
			return WindsurfVariables.manager.timeBonusMaxDistanceFromPath;
		}
	}
	float timeBonusBonus {
		get {
			return WindsurfVariables.manager.timeBonusBonus;
		}
	}
	
	public void BuoyOK () {

	}
	
	public void BuoyNOK () {

	}
	
	public void Init () {
		
		int index = 0;
		
		List<Vector3> buoysPositions = pathManager.GetMainPathEquiDistance(distanceFirstBuoy, distanceBetweenTwoBuoys);
		
		foreach (Vector3 buoyPos in buoysPositions) {
			// Points within 10 units of the world origin get no buoy, and index only advances for
			// placed buoys so left and right keep alternating.
			if (buoyPos.magnitude > 10) {
				GameObject buoy = Instantiate( (index % 2 == 0)?buoyLeftPrefab:buoyRightPrefab ) as GameObject;
				// The name uses the truncated z, so z = 152.7 gives "BUOY_152".
				buoy.name = "BUOY_" + (int) (buoyPos.z);	
				buoy.transform.position = buoyPos;
				listBuoys.Add(buoy.GetComponent<WindsurfBuoy>());
				buoy.transform.parent = transform;
				++index;
			}
		}
	}
	
	void Awake () {
		if ( ! manager ) {
			manager = this;			
		}
	}

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The offset grows by speed times frame time on the material itself, so every renderer
		// sharing that material scrolls together.
		matLeftBuoyChevron.mainTextureOffset += new Vector2 (speedChevronMatOffset * Time.deltaTime, 0);
		matRightBuoyChevron.mainTextureOffset += new Vector2 (speedChevronMatOffset * Time.deltaTime, 0);
	}
}
