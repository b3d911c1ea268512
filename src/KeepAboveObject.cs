/*
 * Keeps this object at the offset from the target captured on the first LateUpdate that has a
 * target, optionally facing it. An offset of exactly zero counts as uncaptured, so it is measured
 * again. While there is no target, it looks one up by targetName every frame.
 */
using UnityEngine;

public class KeepAboveObject : MonoBehaviour {
	
	public Transform target;
	
	public string targetName;
	
	private Vector3 posDiffInit = Vector3.zero;
	
	public bool lookAtTarget = true;
	
	void LateUpdate()
	{
		if(target != null)
		{
			if(posDiffInit.Equals(Vector3.zero))
			{
				posDiffInit = transform.position  - target.position;
			}
			transform.position = target.position + posDiffInit;
			if(lookAtTarget) transform.LookAt(target);
		}
		else 
		{
			GameObject go = GameObject.Find(targetName);
			if(go)
			{
				target = go.transform;
			}
		}
	}
}
