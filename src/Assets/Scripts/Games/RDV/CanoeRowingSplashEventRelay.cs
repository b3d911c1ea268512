/*
 * Passes each row-entering-water animation event it receives on to Canoe.manager under the same
 * message name.
 */
using UnityEngine;

public class CanoeRowingSplashEventRelay : MonoBehaviour {

	private void RightRowEntersWater(AnimationEvent ae) {
		Canoe.manager.SendMessage("RightRowEntersWater", ae);
	}
	
	private void LeftRowEntersWater(AnimationEvent ae) {
		Canoe.manager.SendMessage("LeftRowEntersWater", ae);
	}
}
