/*
 * Lays out the pole-vault bar, its supports, pillars, pit and success trigger from the event
 * settings, and tracks whether the bar has moved. Init places the pillars at distanceBar on x and
 * stretches them to the bar height plus heightPillarsAboveBar. It puts the supports at bar height
 * and the bar on them, stores that rest spot and hands the bar to physics. Each frame a virtual
 * bar stays at the bar's x and follows the jumper: first its centre height, then, once the success
 * trigger reports entry, the jumper's Performance value.
 */
using UnityEngine;

public class PoleVaultBarManager : MonoBehaviour {
	
	public static PoleVaultBarManager manager;
	
	public Transform bar;
	public Transform virtualBar;
	public Transform barSupports;
	public Transform pillars;
	
	public Vector3 offsetPosBarOnSupports;
	
	public Vector3 offsetPosPit;
	
	private Vector3 barPosition;
	
	public Vector3 offsetPosColliderSuccess;
	
	public Transform colliderSuccess;
	
	void Awake() {
		if(!manager) {
			manager = this;
		}
	}
	
	public float distanceBar {
		get { return PoleVaultVariables.manager.distanceBar; }
	}
	
	public float heightBar {
		get { return AthleticEvent.manager.objective; }
	}
	
	public float heightPillarsAboveBar {
		get { return PoleVaultVariables.manager.heightPillarsAboveBar; }
	}
	
	/// <summary>
	/// The bar counts as in place while it is within 1 unit of the position stored by Init.
	/// </summary>
	public bool barStillInPlace {
		get { return (bar.position-barPosition).magnitude < 1f; }
	}
	
	public void Init() {
		pillars.position = new Vector3(distanceBar, 0, 0);
		
		pillars.localScale = new Vector3(pillars.localScale.x, heightBar+heightPillarsAboveBar, pillars.localScale.z);
		
		barSupports.position = pillars.position+Vector3.up*heightBar;
		
		barPosition = barSupports.position+offsetPosBarOnSupports;
		bar.position = barPosition;
		bar.rigidbody.isKinematic = false;
		
		colliderSuccess.position = bar.position+offsetPosColliderSuccess;
	}
	
	public void InstantiateGFX() {
		GameObject pitGO = Instantiate(MediaManager.manager.GetMedia("PIT")) as GameObject;
		pitGO.transform.position = new Vector3(distanceBar+offsetPosPit.x, 0, 0);
			
		foreach(Transform pillarCollider in pillars) {
			GameObject pillarGO = Instantiate(MediaManager.manager.GetMedia("PILLAR")) as GameObject;
			pillarGO.transform.parent = pillarCollider;
			pillarGO.transform.localPosition = Vector3.zero;
		}
	}
	
	void Update() {
		if(!PoleVaultSuccessCollider.manager.jumperEnteredCollider) {
			virtualBar.position = new Vector3(barPosition.x, PoleVaultManager.manager.jumper.centerPoint.position.y, virtualBar.position.z);
		} else {
			virtualBar.position = new Vector3(barPosition.x, PoleVaultManager.manager.jumper.Performance, virtualBar.position.z);
		}
	}
}
