using UnityEngine;

public class FootballPlayer : MonoBehaviour {
	
	public static FootballPlayer manager;
	
	public enum STEP {
		starter,
		run,
		animStart,
		animEnd
	}
	
	public STEP step;
	
	void Awake () {
		if (!manager) {
			manager = this;
		}
		
		step = STEP.starter;
	}
}
