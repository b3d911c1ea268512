/*
 * Makes the rider fall when this trigger touches a LANDSCAPE-named object mid-run.
 */
using UnityEngine;

public class BMXBikerColliderRelay : MonoBehaviour
{
	void OnTriggerEnter(Collider col)
	{
		if(col.gameObject.name.ToUpper().Contains("LANDSCAPE") && BMXRider.manager.step==BMXRider.STEP.run)
		{
			BMXRider.manager.Fall();
		}
	}
}
