/*
 * When the windsurf hits this limit while the timer runs, booster speed is cancelled and, at most
 * once per cooldown, a sideways force and a yaw torque push it away from the limit's side. The
 * cooldown time is static, so all limits share it.
 */
using UnityEngine;
using System;

public class WindsurfLimit : MonoBehaviour {

	static float lastTimeExpulsionOccured = 0;

	float limitExpulsionForce {
		get {return WindsurfVariables.manager.limitExpulsionForce;}
	}
	float limitExpulsionTorque {
		get {return WindsurfVariables.manager.limitExpulsionTorque;}
	}
	float limitMinTimeBetweenTwoExpulsions {
		get {return WindsurfVariables.manager.limitMinTimeBetweenTwoExpulsions;}
	}
	
	
	void OnCollisionEnter (Collision col) {
		if (TimeManager.manager && TimeManager.manager.isRunning && col.gameObject.name.ToUpper().Equals("WINDSURF")) {
			Windsurf.manager.CancelBoosterSpeed();
			
			Debug.Log ("ADDING EXPULSION FORCE");
			
			if (Time.time - lastTimeExpulsionOccured > limitMinTimeBetweenTwoExpulsions) {
				// Sign(-x) sets the push direction, e.g. a limit at x = -21 pushes toward +x.
				col.gameObject.rigidbody.AddForce( Vector3.right * limitExpulsionForce * Mathf.Sign(- transform.position.x));
				col.gameObject.rigidbody.AddTorque( Vector3.up * limitExpulsionTorque * Mathf.Sign(- transform.position.x));				
				lastTimeExpulsionOccured = Time.time;
			}
		}
	}
	
}
