using UnityEngine;

public class WindsurfTimeBonus : MonoBehaviour {
	
	[HideInInspector]
	public float bonus;
	
	void OnTriggerEnter (Collider col) {
		if (col.name.ToUpper().Equals("WINDSURF")) {
			Windsurf.manager.SendMessage("HitATimeBonus", bonus);
			gameObject.SetActiveRecursively(false);
		}
	}
}
