/*
 * Forwards a collider named WINDSURF, in any letter case, entering this trigger to its buoy as a
 * right-way or wrong-way passage according to way.
 */
using UnityEngine;


public class WindsurfBuoyWayTrigger : MonoBehaviour {

	public enum WAY { wrong, right };
	
	public WindsurfBuoy buoy;
	
	public WAY way;
	
	public void OnTriggerEnter (Collider col) {
		if (col.name.ToUpper().Equals("WINDSURF")) {
			switch (way) {
			case WAY.right:
				buoy.EnteredRightWayTrigger();
				break;
			case WAY.wrong:
				buoy.EnteredWrongWayTrigger();
				break;
			}
		}
	}

}
