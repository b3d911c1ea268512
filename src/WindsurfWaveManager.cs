using UnityEngine;
using System.Collections.Generic;

public class WindsurfWaveManager : MonoBehaviour {
	
	public static WindsurfWaveManager manager;
	
	public WindsurfPathManager pathManager;
	
	public GameObject wavePrefab;
	public GameObject timeBonusPrefab;
	
	List<Transform> listWaves = new List<Transform>();
	List<bool> listBoardIsPast = new List<bool>();
	
	int nWaves {
		get { return (int) WindsurfVariables.manager.timeBonusN; }
	}
	float waveHalfWidth {
		get { return WindsurfVariables.manager.distanceBetweenTwoLimits / 2; }
	}
	float fullSpeed {
		get { return WindsurfVariables.manager.windsurfMaxWaterSpeed; }
	}
	float timeBonusHeightInAir {
		get { return WindsurfVariables.manager.windsurfMaxWaterSpeed * WindsurfVariables.manager.windsurfCoefSpeedToJumpHeight; }
	}
	float fullSpeedJumpDuration {
		get { return WindsurfVariables.manager.windsurfCoefSpeedToJumpMinDuration * WindsurfVariables.manager.windsurfMaxWaterSpeed; }
	}
	float timeBonusMaxDistanceFromPath {
		get { return WindsurfVariables.manager.timeBonusMaxDistanceFromPath; }
	}
	float timeBonusBonus {
		get { return WindsurfVariables.manager.timeBonusBonus; }
	}
	
	void Awake () {
		if (!manager) {
			manager = this;
		}
	}
	
	public void Init () {
		
		float deltaDistance = pathManager.lengthPathToArrival / (nWaves + 1);
		
		for (int i = 0; i < nWaves; i++) {
			float distance = (i + 1) * deltaDistance;
			
			Vector3 dir;
			Vector3 wavePos = pathManager.GetPointAtLength (distance, out dir);
			
			GameObject wave = Instantiate (wavePrefab) as GameObject;
			wave.name = "WAVE_" + i;
			wave.transform.position = wavePos;
			wave.transform.LookAt (wavePos + dir);
			wave.transform.parent = transform;
			listWaves.Add (wave.transform);
			listBoardIsPast.Add (BoardIsPast (wave.transform));
			
			// one bonus per wave: at the height of a full speed jump, half way through that jump
			Vector3 bonusDir;
			Vector3 bonusPos = pathManager.GetPointAtLength (distance + 0.5f * fullSpeed * fullSpeedJumpDuration, out bonusDir);
			bonusPos += Vector3.Cross (Vector3.up, bonusDir).normalized * Random.Range (-timeBonusMaxDistanceFromPath, timeBonusMaxDistanceFromPath);
			bonusPos.y = timeBonusHeightInAir;
			
			GameObject bonusGO = Instantiate (timeBonusPrefab) as GameObject;
			bonusGO.name = "TIME_BONUS_" + i;
			bonusGO.transform.position = bonusPos;
			bonusGO.transform.parent = transform;
			WindsurfTimeBonus timeBonus = bonusGO.GetComponent<WindsurfTimeBonus>();
			timeBonus.bonus = timeBonusBonus;
			WindsurfBuoyManager.manager.listTimeBonus.Add (timeBonus);
		}
	}
	
	bool BoardIsPast (Transform wave) {
		return Vector3.Dot (Windsurf.manager.transform.position - wave.position, wave.forward) >= 0;
	}
	
	void Update () {
		for (int i = 0; i < listWaves.Count; i++) {
			Transform wave = listWaves [i];
			bool isPast = BoardIsPast (wave);
			
			if (isPast != listBoardIsPast [i]) {
				listBoardIsPast [i] = isPast;
				
				Vector3 offset = Windsurf.manager.transform.position - wave.position;
				offset.y = 0;
				
				if (Mathf.Abs (Vector3.Dot (offset, wave.right)) <= waveHalfWidth) {
					Windsurf.manager.SendMessage ("HitAWave");
				}
			}
		}
	}
}
