/*
 * Coordinates a set of Ad components kept across scene loads. Awake registers the shared instance,
 * indexes ads by name and loads wait textures. Start either destroys every Ad and moves on when
 * the no-more-ads preference is set, or subscribes to their success and failure events and fetches
 * the intersticial first under a timeout. A SplashScreen callback or that timeout prunes old
 * cached pictures, fetches every listed Ad and loads the next level; other placements get a
 * delayed refresh invoked on the Ad. The class also builds request URLs, caches pictures as PNG
 * files with a saving date in PlayerPrefs, and draws the wait screen and optional debug overlay.
 */
using UnityEngine;
using System.Collections.Generic;

public class AdManager : MonoBehaviour {
		
	public enum PLACEID	{
		SplashScreen,
		GameOver,
		Menu,
		InGame,
		MenuToGame
	}
	
	public enum SUPPORTCATEGORY	{
		App
	}
	
	/// <summary>
	/// The first instance to wake becomes the shared one; later instances are not destroyed and
	/// still run their own Awake.
	/// </summary>
	public static AdManager manager;
	
	[HideInInspector]
	public bool atLeastOneAdHasBeenReceived;
	
	public string baseURL;
	public string formatStringParametersAdRequest;
	public string key;
	public string applicationID;
	public string version;
	public SUPPORTCATEGORY supportCategory;
	public string adFormat;
	public bool debug;

	public bool displayDebugInfo;
	public GUIStyle guistyleDebugInfo;
	[HideInInspector]
	private string debugString = string.Empty;
	private Vector2 scrollDebug;
	/// <summary>
	/// The setter drops writes while displayDebugInfo is false, so text assigned with the overlay
	/// off is lost rather than kept for later.
	/// </summary>
	public string DebugString{
		get{
			return debugString;
		}
		set{
			if(displayDebugInfo)
				debugString = value;
		}
	}
	
	/// <summary>
	/// Whole days; a cached picture is deleted only when its saved date is strictly more than this
	/// many days old.
	/// </summary>
	public int nDaysPixFileIsObsolete;
	
	/// <summary>
	/// Fallback delay in seconds whenever a callback passes -1 as its next time, on success as well
	/// as on failure.
	/// </summary>
	public float timeNextAttemptWhenError;
	
	/// <summary>
	/// Seconds Start waits before PassIntersticielIfTimeOut checks whether the intersticial is
	/// still at its start step.
	/// </summary>
	public float limitTimeForIntersticielXMLRetrieval;
	
	public Ad adIntersticiel;
	public Ad[] ads;

	/// <summary>
	/// Keyed by each Ad's GameObject name, so two entries in ads with the same name make Awake
	/// throw on Add.
	/// </summary>
	private Dictionary<string, Ad> dicoAds = new Dictionary<string, Ad>();
	
	/// <summary>
	/// Returns null for a name that was not registered, or for any name asked for before Awake has
	/// filled the dictionary.
	/// </summary>
	public Ad GetAd(string name){
		if(debug) Debug.Log("GetAd: "+name);
		Ad ad = null;
		dicoAds.TryGetValue(name, out ad);
		return ad;
	}
	
	/// <summary>
	/// baseURL and the parameters are joined with no separator, so any separator must be part of
	/// baseURL or of the format string.
	/// </summary>
	public string URL(PLACEID placeID, int preferredAdWidth, int preferredAdHeight){
		return baseURL+stringParametersAdRequest(placeID, preferredAdWidth, preferredAdHeight);
	}


	/// <summary>
	/// Arguments are positional from 0 to 16 (networkType is 16); the format string chooses which
	/// ones appear, and an index above 16 makes string.Format throw.
	/// </summary>
	private string stringParametersAdRequest(PLACEID placeID, int preferredAdWidth, int preferredAdHeight){
		
		string networkType = string.Empty;
		// "c" for carrier data, "w" for local network, and an empty string when the device is
		// unreachable.
		switch (Application.internetReachability) {
			case NetworkReachability.NotReachable:
				break;
			case NetworkReachability.ReachableViaCarrierDataNetwork:
				networkType= "c";
				break;
			case NetworkReachability.ReachableViaLocalAreaNetwork:
				networkType= "w";
				break;	        
		}

		
		// A preferred size of -1 means the screen size; for example URL(PLACEID.Menu, -1, 50) on a
		// 640-wide screen passes 640 as {9} and 50 as {10}.
		return string.Format(formatStringParametersAdRequest,
			applicationID,                      //0
			placeID.ToString(),                 //1
			version,                            //2
			supportCategory,                    //3
			string.Empty,                       //4
			AppSettings.manager.UDID,           // 5
			AppSettings.manager.UDID_old,       // 6
			Screen.width,                       // 7
			Screen.height,                      // 8
			preferredAdWidth==-1 ?
				Screen.width : preferredAdWidth,// 9
			preferredAdHeight==-1 ?
			 	Screen.height : preferredAdHeight,// 10
			string.Empty,                       // 11
			string.Empty,                       // 12
			LANG.manager.lang.ToString(),       // 13
			key,                                // 14
			adFormat,                            // 15
			networkType
			
			);
		
	}
	
	

	
	
	private void AddADToRefreshERROR(Ad ad){
		adsToRefreshError.Add(ad);
	}
	
	private void AddADToRefresh(Ad ad){
		adsToRefresh.Add(ad);
	}
	
	/// <summary>
	/// On SplashScreen failure, the steps are those of success except the next level loads at once.
	/// Other placements get AddRefreshERROR invoked on the Ad after timeNext seconds, or after
	/// timeNextAttemptWhenError when timeNext is -1.
	/// </summary>
	public void AdFailedToLoadAD(Ad ad,float timeNext,string param){
		switch(ad.placeID){
		case PLACEID.SplashScreen:
			{
				ErasePictureFileIfOldEnough(nDaysPixFileIsObsolete);
				LoadAds();
				if(!displayDebugInfo)
					LoadNextLevel();
				
				break;
			}
			
		default:
			
			ad.Invoke("AddRefreshERROR", timeNext==-1f? timeNextAttemptWhenError : timeNext);
			
			break;
		}
	}
	
	/// <summary>
	/// On SplashScreen success, the next level loads after the ad's display time. With
	/// displayDebugInfo on, neither callback loads a level, which leaves that to the NEXT button.
	/// </summary>
	public void AdSucceededToLoadAD(Ad ad,float timeNext,string param){
		switch(ad.placeID){
		case PLACEID.SplashScreen:
			{
				ErasePictureFileIfOldEnough(nDaysPixFileIsObsolete);
				LoadAds();
				if(!displayDebugInfo)
					Invoke("LoadNextLevel",ad.currAdInfo.adDisplayTime);
				
				break;
			}
			
		default:
			
			if(debug) Debug.Log("NEXT TIME AD REFRESH: "+timeNext);
			
			ad.Invoke("AddRefresh", timeNext==-1f? timeNextAttemptWhenError : timeNext);
			
			break;
		}

		atLeastOneAdHasBeenReceived = true;
	}

	private void Awake () {
		
		if(!manager)
		{
			manager = this;
			
		}
		
		// The object must survive LoadNextLevel, because Update and OnGUI act on the names of the
		// scenes that follow.
		DontDestroyOnLoad(gameObject);
		
		foreach(Ad ad in ads)
			dicoAds.Add(ad.name, ad);

		if(!string.IsNullOrEmpty(waitTextureNameIPhone)){
			waitTextureIPhone =  Resources.Load(waitTextureNameIPhone) as Texture2D;
		}

		
		if(!string.IsNullOrEmpty(waitTextureNameIPad)){
			waitTextureIPad =  Resources.Load(waitTextureNameIPad) as Texture2D;
		}

		
		// Stores an explicit 0 when the key is missing, so the flag exists in PlayerPrefs from the
		// first run.
		if(!PlayerPrefs.HasKey("NO_MORE_PUBS")){
			noMorePubs = false;
		}
	}
	
	public void LoadAds(){
		
		foreach(Ad ad  in ads){
			ad.SendMessage("FetchNextAD", 0f, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary>
	/// Scans the '/'-separated segments from the last and cuts the first one that holds a dot at
	/// its first dot. "a/b/banner.v2.jpg" gives "banner"; "dir.x/file" gives "dir"; with no dot
	/// anywhere the result is empty.
	/// </summary>
	public  string fileNameWithoutExtensionFromOriginalFullPath(string origFullPath){
		string[] list =  origFullPath.Split('/');
		for(int i = list.Length-1; i>=0; --i){
			
			if(list[i].IndexOf('.') >= 0)
				return  list[i].Substring(0, list[i].IndexOf('.'));
		}
		return string.Empty;
	}
	
	/// <summary>
	/// The name always gets ".png", whatever the source extension, because SavePictureInCache
	/// always encodes PNG.
	/// </summary>
	private  string cacheFileNameFromOriginalFullPath(string origFullPath){
		
		// we get the name without extension
		string filename = fileNameWithoutExtensionFromOriginalFullPath(origFullPath);
		if(string.IsNullOrEmpty(filename)) return string.Empty;
		
		
		// and add the png extension 
		return filename +".png";
	}
	
	
	
	public string cachedFileFullPath(string origFilename){
		string filename = cacheFileNameFromOriginalFullPath(origFilename);
		if(string.IsNullOrEmpty(filename)) return string.Empty;
		return Application.persistentDataPath+"/"+filename;
		
	}
	
	public bool fileExistsInCache(string origFilename){
		string path = cachedFileFullPath(origFilename);
		// An empty path (no dotted segment) counts as already cached, so SavePictureInCache writes
		// nothing for it.
		if(string.IsNullOrEmpty(path)) return true;
		return System.IO.File.Exists(path);
	}
	

	/// <summary>
	/// Writes only when no file with that base name exists, so a later picture with the same base
	/// name does not replace the earlier one.
	/// </summary>
	public void SavePictureInCache(string origFilename, Texture2D texture){
		if(!fileExistsInCache(origFilename)){
			byte[] bytes = texture.EncodeToPNG();
			System.IO.FileStream file = new System.IO.FileStream(cachedFileFullPath(origFilename),System.IO.FileMode.Create);
			file.Write(bytes, 0, bytes.Length);
			file.Close();
		}
	}
	
	
	public void StorePixSavingDate(string origFilename){
		System.DateTime now = System.DateTime.Now.ToUniversalTime();
		// Eight digits in UTC, four for the year and then two each for month and day;
		// ErasePictureFileIfOldEnough reads back these fixed positions.
		string nowString = string.Format("{0:D04}{1:D02}{2:D02}", now.Year, now.Month, now.Day);
		PlayerPrefs.SetString(fileNameWithoutExtensionFromOriginalFullPath(origFilename), nowString);
	}
	
	
	/// <summary>
	/// Covers every file in persistentDataPath whose base name has a PlayerPrefs key. A stored
	/// value shorter than eight characters or not numeric makes the parse throw. Days is truncated,
	/// so with nDays 7 a file saved 7 days and 20 hours ago stays and one saved 8 days ago goes.
	/// </summary>
	private void ErasePictureFileIfOldEnough(int nDays){
		System.DateTime now = System.DateTime.Now.ToUniversalTime();
		System.IO.FileInfo[] files = new System.IO.DirectoryInfo(Application.persistentDataPath).GetFiles();
		foreach(System.IO.FileInfo file in files){
			string filenameKey = fileNameWithoutExtensionFromOriginalFullPath(file.FullName);
			if(PlayerPrefs.HasKey(filenameKey)){
				string savedDate = PlayerPrefs.GetString(filenameKey);
				
				System.DateTime savedtime = new System.DateTime(int.Parse(savedDate.Substring(0,4)),int.Parse(savedDate.Substring(4,2)),int.Parse(savedDate.Substring(6,2)));

				System.TimeSpan dif = now - savedtime;
				if(dif.Days > nDays){
					System.IO.File.Delete(file.FullName);
					PlayerPrefs.DeleteKey(filenameKey);
				}
				
				
			}
			
		}
	}

	/// <summary>
	/// Acts only while the intersticial's current info is still at STEP.start, and then takes the
	/// same steps as a splash callback.
	/// </summary>
	private void PassIntersticielIfTimeOut(){
		
		if(adIntersticiel.currAdInfo.step == Ad.STEP.start){
			ErasePictureFileIfOldEnough(nDaysPixFileIsObsolete);
			LoadAds();
			if(!displayDebugInfo)
				LoadNextLevel();
		}
			
	}
	

	
	/// <summary>
	/// Needs adIntersticiel and every Ad in ads to be set. The intersticial also routes through the
	/// shared callbacks, where its placeID picks the branch.
	/// </summary>
	private void Start () {
		if(noMorePubs){
			Destroy(adIntersticiel.gameObject);
			foreach(Ad ad in ads){
				Destroy(ad.gameObject);
			}
			LoadNextLevel();
		}
		else{
			adIntersticiel.onAdSucceededToLoadAD += AdSucceededToLoadAD;
			adIntersticiel.onAdFailedToLoadAD += AdFailedToLoadAD;
			foreach(Ad ad in ads){
				ad.onAdSucceededToLoadAD += AdSucceededToLoadAD;
				ad.onAdFailedToLoadAD += AdFailedToLoadAD;
				
			}
			
			adIntersticiel.SendMessage("FetchNextAD", 0f, SendMessageOptions.DontRequireReceiver);
			Invoke("PassIntersticielIfTimeOut",limitTimeForIntersticielXMLRetrieval);
		}
		

		// Runs in both branches and halves the icon size on screens 480 pixels wide.
		if(Screen.width == 480)
			loadingIconSize *= 0.5f;
	} 
	
	/// <summary>
	/// Cancelling the pending timeout stops it from loading a second level after a callback has
	/// already moved on.
	/// </summary>
	public void LoadNextLevel(){
		CancelInvoke("PassIntersticielIfTimeOut");
		Application.LoadLevel(Application.loadedLevel+1);

	}

	// NO MORE  ADS

	public bool noMorePubs{
		get{
			// A missing key reads as 0 and so as false.
			return PlayerPrefs.GetInt("NO_MORE_PUBS") == 1;
		}
		set{
			PlayerPrefs.SetInt("NO_MORE_PUBS", value? 1 : 0);
		}
	}


	
	/// <summary>
	/// Only sets the persisted flag; the ads are destroyed at the next Start that reads it.
	/// </summary>
	private void NoMorePubs(){
		noMorePubs = true;

	} 



	
	/// <summary>
	/// Entries leave these lists only once they have been fetched.
	/// </summary>
	private List<Ad> adsToRefresh = new List<Ad>();
	private List<Ad> adsToRefreshError = new List<Ad>();

	/// <summary>
	/// Works only while the loaded level is named exactly "Menu"; elsewhere queued Ads wait. Copies
	/// are iterated because removing from a list inside its own foreach throws.
	/// </summary>
	private void Update () {
		if(Application.loadedLevelName.Equals("Menu")){
			if(adsToRefresh.Count > 0){
				List<Ad> newList = new List<Ad>(adsToRefresh);
				foreach(Ad ad in newList)
					if(ad.currAdCanBeRefreshed){
						ad.SendMessage("FetchNextAD", 0f, SendMessageOptions.DontRequireReceiver);
						adsToRefresh.Remove(ad);
					}
			}
			
			if(adsToRefreshError.Count > 0){
				List<Ad> newList = new List<Ad>(adsToRefreshError);
				foreach(Ad ad in newList)
					if(ad.currAdCanBeRefreshed){
						ad.SendMessage("FetchNextAD", 0f, SendMessageOptions.DontRequireReceiver);
						adsToRefreshError.Remove(ad);
					}
			}
			
		}
		
	}

	public Texture2D waitTextureIPhone;
	public Texture2D waitTextureIPad;

	/// <summary>
	/// When a name is set, Awake replaces the texture assigned in the inspector with the one loaded
	/// from Resources, or with null if no such texture is found.
	/// </summary>
	public string waitTextureNameIPhone;
	public string waitTextureNameIPad;
	
	/// <summary>
	/// Must hold at least one texture whenever the wait screen is drawn, because the frame index is
	/// taken modulo its length.
	/// </summary>
	public Texture2D[] texturesLoadingIcon;

	public float loadingIconSize;
	
	void OnGUI() {

		if(Application.loadedLevelName.Contains("Intersticiel") || Application.loadedLevelName.Contains("Garlezo")){
			
			// The wait screen stays up while the intersticial is missing or its current info is
			// not OK. Widths below 1024 use the iPhone texture when it is loaded; otherwise the
			// iPad texture is used if present.
			if(!adIntersticiel || !adIntersticiel.currAdInfo.isOK){
				// DISPLAY WAIT ICON		
				if(Screen.width < 1024 && (waitTextureIPhone != null))
					GUI.DrawTexture(new Rect(0f,0f,Screen.width,Screen.height),waitTextureIPhone);
				else if(waitTextureIPad != null)
					GUI.DrawTexture(new Rect(0f,0f,Screen.width,Screen.height),waitTextureIPad);
				
				
				// Changes icon every three frames; with 8 icons, frame 30 gives 10 % 8 = 2.
				GUI.DrawTexture(new Rect((Screen.width-loadingIconSize)/2,(Screen.height-loadingIconSize)/2.0f,loadingIconSize, loadingIconSize),texturesLoadingIcon[Time.frameCount/3%texturesLoadingIcon.Length]);
			}
		}
		
		
		// The top half scrolls the debug text. The bottom lines show one Ad each: the intersticial
		// on the last line and ads[i] at i+2 lines from the bottom.
		if(displayDebugInfo){
			GUILayout.BeginArea(new Rect(0f,0f,Screen.width,Screen.height/2));
			scrollDebug = GUILayout.BeginScrollView(scrollDebug);
			GUILayout.Box(new GUIContent(DebugString), guistyleDebugInfo);
			GUILayout.EndScrollView();
			GUILayout.EndArea();
			
			// AFFICHAGE DES ADS
			float lineHeight = 20;
			
			if(adIntersticiel != null)
				GUI.Label(new Rect(0,Screen.height-lineHeight,Screen.width,lineHeight),new GUIContent(adIntersticiel.name+" : "+adIntersticiel.currAdInfo.step+" - "+adIntersticiel.nextAdInfo.step+" - "+(adIntersticiel.wwwRetrieveInfos!=null ? adIntersticiel.wwwRetrieveInfos.error : "wwwRetrieveInfos null" )));
			for(int i = 0; i<ads.Length; i++){
				if(ads[i] != null)
					GUI.Label(new Rect(0,Screen.height-lineHeight*(i+2),Screen.width,lineHeight),new GUIContent(ads[i].name+" : "+ads[i].currAdInfo.step+" - "+ads[i].nextAdInfo.step+" - "+(ads[i].wwwRetrieveInfos!=null ? ads[i].wwwRetrieveInfos.error : "wwwRetrieveInfos null" )));
			}
			
			
			// With displayDebugInfo on, this button is the only way this class leaves the current
			// level.
			if(GUI.Button(new Rect((Screen.width-200)/2,Screen.height-50,200,50),new GUIContent("NEXT"))){
				
				
				LoadNextLevel();
				
			}

		}

	}
}
