/*
 * Opens an ad's click URL when a single touch begins and ends on the same child box collider
 * within half a second. The touched collider's PubDisplayPanel names a pub material, and that
 * material's Ad supplies the URL.
 */
using UnityEngine;

public class ManageClicksOnPub : MonoBehaviour {
	
	public BoxCollider[] pubColliders;
	float touchStartTime;
	BoxCollider touchCollider;
	int fingerId = -1;
	
	void RetrievePubBoxColliders(){
		pubColliders = GetComponentsInChildren<BoxCollider>();
	}
	
	/// <summary>
	/// pubColliders stays null for 0.3 s, and Update treats that as not ready and ignores touches
	/// until then.
	/// </summary>
	void Start(){
		pubColliders = null;
		touchCollider = null;
		fingerId = -1;
		touchStartTime = Time.time;
		Invoke("RetrievePubBoxColliders", 0.3f);
		
		
	}
	
	/// <summary>
	/// Returns the first collider in array order that the main camera ray hits, which is not
	/// necessarily the nearest one.
	/// </summary>
	BoxCollider FindTouchedCollider(Vector2 fingerPos){
		Ray ray = Camera.main.ScreenPointToRay(fingerPos);
		for(int i = 0; i < pubColliders.Length; ++i){
			RaycastHit hit;
			if(pubColliders[i].Raycast(ray, out hit, Mathf.Infinity)){
				return pubColliders[i]  ;
			}
		}
		return null ;
	}
	
	void OpenWebView(){
		if(touchCollider){
			PubDisplayPanel pubDisplayPanel = touchCollider.GetComponent<PubDisplayPanel>();
			
			if(pubDisplayPanel){
				// pubMaterialName must be registered in PubMaterialsManager, since the lookup
				// result is used directly.
				Ad ad=  PubMaterialsManager.manager.GetPubMaterial(pubDisplayPanel.pubMaterialName).ad;
				
				if(ad!=null){
					string url = ad.currAdInfo.adClickUrl;
					if(!string.IsNullOrEmpty(url))
						Application.OpenURL(url);
					else
						Debug.Log("NO clickURL");
				}
				else
					Debug.Log("NO ad");
				
			}
			else
				Debug.Log("NO disableRendererIfTextureNotPresent");
		}
	}
	
	
	void Update(){
		if(pubColliders == null) return;
		
		// Any touch count other than one clears the pending tap, so a second finger cancels it.
		if(Input.touchCount == 1){
			
			
			if(Input.touches[0].phase == TouchPhase.Began){
				touchCollider = FindTouchedCollider(Input.touches[0].position);
				if(touchCollider != null){
					fingerId = Input.touches[0].fingerId;
					touchStartTime = Time.time;
				}else
					fingerId = -1;
			}
			else if(Input.touches[0].phase == TouchPhase.Ended){
				
				
				// Release
				if(Input.touches[0].fingerId == fingerId
				   && touchCollider != null
				   && touchCollider == FindTouchedCollider(Input.touches[0].position)
				   && Time.time - touchStartTime < 0.5f
				   ){
					Debug.Log("OPEN WEB VIEW "+Time.time);
					OpenWebView();
					fingerId = -1;
					touchCollider = null ;
				}
				else{
					fingerId = -1;
					touchCollider = null ;
				}
				
				
				
			}
			
		}
		else{
			fingerId = -1;
			touchCollider = null;
			
		}
	}
}
