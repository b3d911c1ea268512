/*
 * Each GUI pass, lists the name and length of every state of the attached Animation component, one
 * label per line across the screen.
 */
using UnityEngine;

public class ListAnimsInfos : MonoBehaviour {

	void OnGUI() {
		
		GUILayout.BeginArea(new Rect(0, 0, Screen.width,Screen.height));
		foreach (AnimationState animstate in animation) {
			string s = animstate.name +" "+animstate.length;
			GUILayout.Label(s);
		}
		GUILayout.EndArea();
	}
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
