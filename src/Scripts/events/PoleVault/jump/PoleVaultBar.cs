/*
 * Switches the bar to the pole layer after touching any collider whose name contains collider, in
 * any case.
 */
using UnityEngine;

public class PoleVaultBar : MonoBehaviour {

	void OnCollisionEnter(Collision col) {
		Debug.Log("PoleVaultBar entered "+col.collider.name);
		if(col.collider.name.ToUpper().Contains("COLLIDER")) {
			gameObject.layer = LayerMask.NameToLayer("pole");
		}
	}
}
