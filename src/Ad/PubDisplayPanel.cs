/*
 * Shows a pub material in one slot of this object's renderer and keeps the renderer hidden until
 * that material has a texture. Start assigns it at once when it is ready or else subscribes to its
 * ready event; both the handler and OnDestroy unsubscribe.
 */
using UnityEngine;

public class PubDisplayPanel : MonoBehaviour {
	public int materialIndex;
	public string pubMaterialName;

	public void PubMaterialIsReady(PubMaterialsManager.PUBMATERIAL pubMaterial){
		// renderer.materials returns a copy of the array, so the array must be assigned back for
		// the change to apply; materialIndex must be within its range.
		Material[] materials = base.renderer.materials;
		materials[materialIndex] = pubMaterial.material;
		base.renderer.materials = materials;
		
		base.renderer.enabled = true;
		pubMaterial.onPubMaterialIsReady -= PubMaterialIsReady;
	}
	
	void OnDestroy(){
		PubMaterialsManager.PUBMATERIAL pubMaterial = PubMaterialsManager.manager.GetPubMaterial(pubMaterialName);
		
		if(pubMaterial != null)
			pubMaterial.onPubMaterialIsReady -= PubMaterialIsReady;
	}

	void Start () {
		base.renderer.enabled = false;
		Debug.Log("PubDisplayPanel - Start : "+ base.name);
		PubMaterialsManager.PUBMATERIAL pubMaterial = PubMaterialsManager.manager.GetPubMaterial(pubMaterialName);
		Debug.Log("PubDisplayPanel - Start : pubMaterial = "+ pubMaterial);
		
		
		if(pubMaterial != null){
			if(pubMaterial.isOK){
				Material[] materials = base.renderer.materials;
				materials[materialIndex] = pubMaterial.material;
				base.renderer.materials = materials;
				base.renderer.enabled = true;
			}
			else
				pubMaterial.onPubMaterialIsReady += PubMaterialIsReady;
		}
		
	
	}
	
	

}
