// Stand-in for the Unity scene file of scene 1 "Intersticiel": AdManager and its ads (splash, menus,
// billboards), and PubMaterialsManager with the billboards' material.
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	public static class IntersticielScene
	{
		public const string Billboard = "BILLBOARD";   // the PUBMATERIAL a PubDisplayPanel names

		public static void Build()
		{
			// The ad server the host started (Servers); none started: the requests fail and the menu comes.
			GameObject adManagerGO = Kit.Obj("AdManager", null);
			AdManager adManager = adManagerGO.AddComponent<AdManager>();
			adManager.baseURL = Servers.AdURL;
			adManager.debug = true;
			adManager.formatStringParametersAdRequest = "?app={0}&place={1}&v={2}&cat={3}&id={5}&id2={6}&sw={7}&sh={8}&w={9}&h={10}&lg={13}&key={14}&fmt={15}&net={16}";
			adManager.key = "";
			adManager.applicationID = "JO2012";
			adManager.version = "1.0";
			adManager.supportCategory = AdManager.SUPPORTCATEGORY.App;
			adManager.adFormat = "";
			adManager.nDaysPixFileIsObsolete = 7;
			adManager.timeNextAttemptWhenError = 30f;
			adManager.limitTimeForIntersticielXMLRetrieval = 5f;
			adManager.waitTextureNameIPhone = "";
			adManager.waitTextureNameIPad = "";
			adManager.texturesLoadingIcon = new Texture2D[] { Kit.Texture("LOADING_ICON", 64, 64) };
			adManager.loadingIconSize = 64f;

			// The ads are children of the persistent AdManager object.
			adManager.adIntersticiel = Ad<Ad>("AD_INTERSTICIEL", adManagerGO.transform, AdManager.PLACEID.SplashScreen);
			AdMenu adMain = Ad<AdMenu>("AD_MENU_MAIN", adManagerGO.transform, AdManager.PLACEID.Menu);
			adMain.type = AdMenu.TYPE.mainMenu;
			AdMenu adOthers = Ad<AdMenu>("AD_MENU_OTHERS", adManagerGO.transform, AdManager.PLACEID.Menu);
			adOthers.type = AdMenu.TYPE.otherMenus;
			Ad adPub = Ad<Ad>("AD_PUB", adManagerGO.transform, AdManager.PLACEID.InGame);
			adManager.ads = new Ad[] { adMain, adOthers, adPub };

			// The billboards' material: it gets AD_PUB's picture; the stadiums' PubDisplayPanels show it.
			PubMaterialsManager pubs = Kit.Comp<PubMaterialsManager>("PubMaterialsManager", null);
			PubMaterialsManager.PUBMATERIAL billboard = new PubMaterialsManager.PUBMATERIAL();
			billboard.name = Billboard;
			billboard.adName = adPub.name;
			billboard.material = new Material(Shader.Find("Diffuse"));
			billboard.textureScale = Vector2.one;
			pubs.pubMaterials = new List<PubMaterialsManager.PUBMATERIAL> { billboard };
		}

		static T Ad<T>(string name, Transform parent, AdManager.PLACEID placeID) where T : Ad
		{
			T ad = Kit.Comp<T>(name, parent);
			ad.placeID = placeID;
			return ad;
		}
	}
}
