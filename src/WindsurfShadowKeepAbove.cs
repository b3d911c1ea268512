using UnityEngine;

public class WindsurfShadowKeepAbove : MonoBehaviour {

	public Transform target;
	
	// Use this for initialization
	void Start () {
		// The shadow keeps its world position at reparenting, then follows the target.
		transform.parent = target;
	}
}
