/*
 * Keeps a fast rigidbody from passing through colliders. Each physics step it measures how far the
 * collider moved; if that exceeds the smallest bounds extent, it raycasts along the move and pulls
 * the body back to just before any hit on the layer mask.
 */
using UnityEngine;

public class DontGoThroughThings : MonoBehaviour
{
	public float skinWidth = 0.1f; //probably doesn't need to be changed
	public LayerMask layerMask;
	private float minimumExtent;
	private float partialExtent;
	private float sqrMinimumExtent;
	private Vector3 previousPosition;
	private Rigidbody myRigidbody;
	public Collider collider;
	
	void Awake(){
		myRigidbody = rigidbody;
		previousPosition = myRigidbody.position;
		minimumExtent = Mathf.Min(Mathf.Min(collider.bounds.extents.x, collider.bounds.extents.y), collider.bounds.extents.z);
		// With an extent of 0.5 and a skin of 0.1, the body stops 0.45 short of the hit point.
		partialExtent = minimumExtent * (1.0f - skinWidth);
		sqrMinimumExtent = minimumExtent*minimumExtent;
	}
	
	void FixedUpdate() {
		//have we moved more than our minimum extent? 
		Vector3 movementThisStep = collider.transform.position - previousPosition;
		float movementSqrMagnitude = movementThisStep.sqrMagnitude;
		
		// Comparing squared values avoids a square root unless the move is large enough to matter.
		if (movementSqrMagnitude > sqrMinimumExtent) {
			float movementMagnitude = Mathf.Sqrt(movementSqrMagnitude);
			RaycastHit hitInfo;
			
			//check for obstructions we might have missed 
			if (Physics.Raycast(previousPosition, movementThisStep, out hitInfo, movementMagnitude, layerMask.value)){
				myRigidbody.position = hitInfo.point - (movementThisStep/movementMagnitude) * partialExtent;
				Debug.Log("REPOSITIONNING");
			}
		}
		
		previousPosition = collider.transform.position;
	}
}
