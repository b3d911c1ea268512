using UnityEngine;

public class FootballRacket : MonoBehaviour {
	
	public static FootballRacket manager;
	
	[HideInInspector]
	public int score = 0;
	
	void Awake () {
		if (!manager) {
			manager = this;
		}
	}
	
	public void ResetScore () {
		score = 0;
	}
}
