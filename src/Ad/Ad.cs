using UnityEngine;
using System.Collections;
using System.Xml;

// One ad place. FetchNextAD asks the ad server (AdManager.URL) for the next ad; the server answers:
//
//   <AD picture="http://server/pix/ad123.png" click="http://advertiser/page" displayTime="5" nextRefresh="60"/>
//
//   picture      the ad picture (PNG or JPG), kept in the cache of AdManager
//   click        the page opened when the player touches the ad (may be empty)
//   displayTime  seconds the ad stays on screen before it can be replaced (the splash screen waits that long)
//   nextRefresh  seconds before the next ad is asked (-1: AdManager.timeNextAttemptWhenError)
//
// An answer without picture (e.g. <AD nextRefresh="120"/>) means "no ad for now".
// The next ad is loaded into nextAdInfo while currAdInfo is on screen, then the two are swapped.
public class Ad : MonoBehaviour
{
	public enum STEP { start, loadingPicture, ok, error };
	
	public class AdInfo
	{
		public STEP			step = STEP.start;
		public string		pixURL;
		public Texture2D	pixAD;
		public string		adClickUrl;
		public float		adDisplayTime;
		public float		nextRefreshTime = -1;
		public float		receivedTime;
		
		public bool isOK {
			get { return step == STEP.ok && pixAD != null; }
		}
	}
	
	public delegate void AdNotification(Ad ad, float timeNext, string param);
	public event AdNotification onAdSucceededToLoadAD;
	public event AdNotification onAdFailedToLoadAD;
	
	public AdManager.PLACEID placeID;
	
	[HideInInspector]
	public AdInfo currAdInfo = new AdInfo();
	[HideInInspector]
	public AdInfo nextAdInfo = new AdInfo();
	[HideInInspector]
	public WWW wwwRetrieveInfos;
	
	private bool isFetching;
	
	// a new ad may be asked once the current one has been shown for its display time
	public bool currAdCanBeRefreshed {
		get { return !isFetching && (!currAdInfo.isOK || Time.time - currAdInfo.receivedTime >= currAdInfo.adDisplayTime); }
	}
	
	public void FetchNextAD(float delay)
	{
		if (isFetching || AdManager.manager.noMorePubs)
			return;
		
		isFetching = true;
		StartCoroutine(FetchNextADCoroutine(delay));
	}
	
	IEnumerator FetchNextADCoroutine(float delay)
	{
		if (delay > 0)
			yield return new WaitForSeconds(delay);
		
		nextAdInfo = new AdInfo();
		wwwRetrieveInfos = new WWW(AdManager.manager.URL(placeID, -1, -1));
		yield return wwwRetrieveInfos;
		
		if (!string.IsNullOrEmpty(wwwRetrieveInfos.error)) {
			AdFailed(-1, wwwRetrieveInfos.error);
			yield break;
		}
		
		if (!ReadAdInfos(wwwRetrieveInfos.text, nextAdInfo)) {
			AdFailed(nextAdInfo.nextRefreshTime, "no ad");
			yield break;
		}
		
		nextAdInfo.step = STEP.loadingPicture;
		// the first ad is on its way: the splash screen must wait for it
		if (currAdInfo.step == STEP.start)
			currAdInfo.step = STEP.loadingPicture;
		
		string cachePath = AdManager.manager.cachedFileFullPath(nextAdInfo.pixURL);
		bool inCache = !string.IsNullOrEmpty(cachePath) && AdManager.manager.fileExistsInCache(nextAdInfo.pixURL);
		
		WWW wwwPix = new WWW(inCache ? "file://" + cachePath : nextAdInfo.pixURL);
		yield return wwwPix;
		
		if (!string.IsNullOrEmpty(wwwPix.error)) {
			AdFailed(nextAdInfo.nextRefreshTime, wwwPix.error);
			yield break;
		}
		
		nextAdInfo.pixAD = wwwPix.texture;
		if (!inCache && !string.IsNullOrEmpty(cachePath)) {
			AdManager.manager.SavePictureInCache(nextAdInfo.pixURL, nextAdInfo.pixAD);
			AdManager.manager.StorePixSavingDate(nextAdInfo.pixURL);
		}
		
		nextAdInfo.step = STEP.ok;
		nextAdInfo.receivedTime = Time.time;
		if (currAdInfo.pixAD)
			Destroy(currAdInfo.pixAD);
		currAdInfo = nextAdInfo;
		nextAdInfo = new AdInfo();
		isFetching = false;
		
		if (AdManager.manager.debug) Debug.Log("Ad " + name + ": " + currAdInfo.pixURL);
		
		if (onAdSucceededToLoadAD != null)
			onAdSucceededToLoadAD(this, currAdInfo.nextRefreshTime, currAdInfo.pixURL);
	}
	
	bool ReadAdInfos(string text, AdInfo adInfo)
	{
		XmlDocument doc = new XmlDocument();
		try {
			doc.LoadXml(text);
		} catch (XmlException) {
			return false;
		}
		
		XmlNode node = doc.DocumentElement;
		if (!node.Name.Equals("AD"))
			return false;
		
		if (node.Attributes["nextRefresh"] != null)
			adInfo.nextRefreshTime = float.Parse(node.Attributes["nextRefresh"].Value, System.Globalization.CultureInfo.InvariantCulture);
		
		if (node.Attributes["picture"] == null || node.Attributes["displayTime"] == null)
			return false;
		
		adInfo.pixURL = node.Attributes["picture"].Value;
		adInfo.adClickUrl = (node.Attributes["click"] != null) ? node.Attributes["click"].Value : string.Empty;
		adInfo.adDisplayTime = float.Parse(node.Attributes["displayTime"].Value, System.Globalization.CultureInfo.InvariantCulture);
		
		return !string.IsNullOrEmpty(adInfo.pixURL);
	}
	
	void AdFailed(float timeNext, string error)
	{
		nextAdInfo.step = STEP.error;
		if (currAdInfo.step == STEP.loadingPicture)
			currAdInfo.step = STEP.error;
		isFetching = false;
		
		if (AdManager.manager.debug) Debug.Log("Ad " + name + " failed: " + error);
		
		if (onAdFailedToLoadAD != null)
			onAdFailedToLoadAD(this, timeNext, error);
	}
	
	// AdManager invokes these after the next refresh delay: the ad goes back into its refresh lists
	void AddRefresh()
	{
		AdManager.manager.SendMessage("AddADToRefresh", this);
	}
	
	void AddRefreshERROR()
	{
		AdManager.manager.SendMessage("AddADToRefreshERROR", this);
	}
	
	// the splash screen ad (AdMenu has its own OnGUI)
	void OnGUI()
	{
		if (placeID == AdManager.PLACEID.SplashScreen && (Application.loadedLevelName.Contains("Intersticiel") || Application.loadedLevelName.Contains("Garlezo")))
			DisplayAd();
	}
	
	// full screen for the splash screen, else a banner at the bottom of the screen
	protected void DisplayAd()
	{
		if (!currAdInfo.isOK || AdManager.manager.noMorePubs)
			return;
		
		Rect rect;
		if (placeID == AdManager.PLACEID.SplashScreen) {
			rect = new Rect(0, 0, Screen.width, Screen.height);
		} else {
			float w = Mathf.Min(Screen.width, currAdInfo.pixAD.width);
			float h = currAdInfo.pixAD.height * w / currAdInfo.pixAD.width;
			rect = new Rect((Screen.width - w) / 2, Screen.height - h, w, h);
		}
		
		GUI.DrawTexture(rect, currAdInfo.pixAD);
		if (GUI.Button(rect, GUIContent.none, GUIStyle.none) && !string.IsNullOrEmpty(currAdInfo.adClickUrl))
			Application.OpenURL(currAdInfo.adClickUrl);
	}
}
