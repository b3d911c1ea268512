/*
 * Forwards each arm-entry animation event, with its AnimationEvent, to Swimmer.manager by
 * SendMessage under the same method name.
 */
using UnityEngine;

public class SwimmingSplashEventRelay : MonoBehaviour {

	private void RightArmEntersWater(AnimationEvent ae) 
	{
		Swimmer.manager.SendMessage("RightArmEntersWater", ae);
	}
	
	private void LeftArmEntersWater(AnimationEvent ae) 
	{
		Swimmer.manager.SendMessage("LeftArmEntersWater", ae);
	}
}
