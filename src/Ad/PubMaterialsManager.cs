/*
 * Maps named materials to Ads and puts each Ad's loaded picture on its materials. Start looks up
 * each entry's Ad through AdManager by adName and subscribes to its success event. On success,
 * each material with a matching adName gets the picture and its scale and raises its ready event,
 * which PubDisplayPanel listens for.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class PubMaterialsManager : MonoBehaviour {
	[System.Serializable]
	public class PUBMATERIAL{
		public string name;
		public string adName;
		[HideInInspector]
		public Ad ad;
		public Material material;
		public Vector2 textureScale;
		
		/// <summary>
		/// True as soon as the material has any main texture, whoever set it.
		/// </summary>
		public bool isOK{
			get{
				return material.mainTexture != null;
			}
		}
		
		public event PubMaterialNotification onPubMaterialIsReady;
		
		public void MaterialIsReady(){
			
			if(onPubMaterialIsReady != null)
				onPubMaterialIsReady(this);
		}
	}
	
	public delegate void PubMaterialNotification(PubMaterialsManager.PUBMATERIAL pubMaterial);
	
	public List<PUBMATERIAL> pubMaterials;
	public static PubMaterialsManager manager;
	
	
	private Dictionary<string, PUBMATERIAL> dicoPubMaterials = new Dictionary<string, PUBMATERIAL>();
	
	public PUBMATERIAL GetPubMaterial(string name){
		
		PUBMATERIAL pubMaterial = null;
		dicoPubMaterials.TryGetValue(name, out pubMaterial);
		return pubMaterial;
	}
	
	
	
	/// <summary>
	/// The first instance becomes shared; a duplicate material name in pubMaterials makes Add
	/// throw.
	/// </summary>
	void Awake () {
		if(manager == null)
			manager = this;
		
		
		DontDestroyOnLoad(gameObject);
		foreach(PUBMATERIAL pubMaterial in pubMaterials)
			dicoPubMaterials.Add(pubMaterial.name, pubMaterial);
	}
	
	/// <summary>
	/// Returns the Ad of the first entry in dictionary order whose material equals mat, or null if
	/// none does.
	/// </summary>
	public Ad GetAdFromMaterial(Material mat){
		var matches = (from item in dicoPubMaterials  where item.Value.material.Equals(mat) select item);
		if(matches.Count() > 0)
			return matches.ElementAt(0).Value.ad;
		
		return null;
	}
	
	public void AdSucceededToLoadAD(Ad ad,float timeNext,string param){
		Debug.Log("PubMaterialsManager: "+ad.name+"    "+ name);
		
		// Matches by ad name rather than by reference, so every entry that shares the name is
		// updated.
		var matches = (from item in dicoPubMaterials  where item.Value.adName.Equals(ad.name) select item);
		foreach (var item in matches) {
			item.Value.material.mainTexture = ad.currAdInfo.pixAD;
			item.Value.material.mainTextureScale = item.Value.textureScale;
			item.Value.MaterialIsReady();
		}
		
	}
	
	void Start(){
		foreach(PUBMATERIAL pubMaterial in pubMaterials){
			// Depends on AdManager.Awake having filled its dictionary first; an unregistered
			// adName leaves ad null and the subscription throws.
			pubMaterial.ad = AdManager.manager.GetAd(pubMaterial.adName);
			pubMaterial.ad.onAdSucceededToLoadAD += AdSucceededToLoadAD;
		}
	}
}
