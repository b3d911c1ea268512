/*
 * Keeps downloaded event media bundles in line with an XML media config, then loads the next
 * scene. Start clears the stored config date, loads the config seeded from defaultMediaConfigFile,
 * starts FetchMediaInfo to request a fresh config, and schedules AbortFetchMediaInfo as a timeout.
 * A valid response is saved under a file name built from its date and reloaded. If its MEDIA node
 * is marked available, FetchMediaManagerFiles downloads each bundle not yet on disk. These routes
 * end in Finish, which flags each event's bundle availability and loads the following level.
 */
using UnityEngine;
using System.Collections; 
using System.IO;
using System.Xml;
using System;

public class MediaAssetBundleManagement : MonoBehaviour 
{
	/// <summary>
	/// Phase marker, advanced as the fetch moves from config to bundles to done.
	/// </summary>
	private enum STEP
	{
		fetchConfig,
		fetchMediaFiles,
		over
	};
	
	private STEP step = STEP.fetchConfig;
	
	public static MediaAssetBundleManagement manager;

	public string mediaConfigBaseName;
	public string urlMediaRequest;
	public string formatStringParametersMediaRequest;
	public float timeOutFetchMediaConfig;
	
	private XmlDocument xmlDocMediaConfig;
	
	public TextAsset defaultMediaConfigFile;
	public bool useDefault = false;
	
	void Awake()
    {
        if(!manager)
        {
            manager = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            Destroy(this.gameObject);
        }
    }
    
    private WWW wwwMediaFile;
    
    private int nMediaFilesToFetch;
    
    private int indexCurrMediaFile;
    
    public GUIStyle debugGUIStyle;
    
    private string currMediaFile = string.Empty;
    
    private string debugStr = "Log:\n";
    
    public string currMediaConfigFileName
    {
    	get
		{
			// With no stored date, the default config's date is stored and its text is written to
			// the matching file, so the returned path exists.
			if(!PlayerPrefs.HasKey("CURRMEDIACONFIGFILEDATE"))
			{
				string date = GetDateFromConfigFile(defaultMediaConfigFile.text);
				
				PlayerPrefs.SetString("CURRMEDIACONFIGFILEDATE", date);
				File.WriteAllText(GetMediaConfigFileName(date), defaultMediaConfigFile.text);
			}
			
			return GetMediaConfigFileName(PlayerPrefs.GetString("CURRMEDIACONFIGFILEDATE"));
		}
    }
    
    private string stringParametersMediaRequest
    {
    	get
    	{
			// Fills the format string with ten values at indices 0 to 9. Platform, app name and
			// version are passed twice, at 0–2 and again at 3–5.
			return string.Format(formatStringParametersMediaRequest, AppSettings.manager.plateformName, AppSettings.manager.appName, AppSettings.manager.appVersion, AppSettings.manager.plateformName, AppSettings.manager.appName, AppSettings.manager.appVersion, LANG.manager.lang, AppSettings.manager.UDID, AppSettings.manager.UDID_old, AppSettings.manager.getMd5Hash(AppSettings.manager.UDID));
		}
    }
    
    public string ActionsBaseUrl
    {
    	get
    	{
    		// Each level is checked, so a missing document, MEDIA node or attribute yields an
    		// empty string instead of throwing.
    		if(xmlDocMediaConfig != null && xmlDocMediaConfig.FirstChild != null && xmlDocMediaConfig.FirstChild["MEDIA"] != null && xmlDocMediaConfig.FirstChild["MEDIA"].Attributes["ActionsBaseUrl"] != null)
			{
				return xmlDocMediaConfig.FirstChild["MEDIA"].Attributes["ActionsBaseUrl"].Value;
			}
			else
			{
				return string.Empty;
			}
    	}
    }

	string GetMediaConfigFileName(string date)
	{
		// For example, base name "media" and date "d" give persistentDataPath/mediad.txt.
		return Application.persistentDataPath + "/" + mediaConfigBaseName + date + ".txt";
	}

	string GetDateFromConfigFile(string xmlString)
	{
		XmlDocument xmldoc = new XmlDocument();
		xmldoc.XmlResolver = null;
		xmldoc.LoadXml(xmlString);
		// The date is read from the first child of the KLOOB root; if the root or the attribute is
		// missing, a NullReferenceException is thrown.
		return xmldoc["KLOOB"].FirstChild.Attributes["Date"].Value;
	}
	
	// return the number of missiong files
	int GetNumberOfMediaFilesToFetch()
	{
		int nFiles = 0;
		
		foreach (XmlNode package in xmlDocMediaConfig.FirstChild["MEDIA"])
		{					
			// The bundle name is the Media attribute up to its first dot plus ".assetbundle", so
			// "run.unity3d" becomes "run.assetbundle". With no dot, IndexOf returns -1 and
			// Substring throws.
			if(!File.Exists(Application.persistentDataPath + "/" + package.Attributes["Media"].Value.Substring(0, package.Attributes["Media"].Value.IndexOf('.')) + ".assetbundle"))
			{
				nFiles++;
			}
		}
		
		return nFiles;
	}
	
	bool MediaAssetBundleFileIsAvailable(string eventName)
	{
		XmlNode mediaXmlNode = null;
		
		foreach (XmlNode package in xmlDocMediaConfig.FirstChild["MEDIA"])
		{
			// Takes the first Package whose Name matches; if none matches, the method returns
			// false.
			if(package.Attributes["Name"].Value.Equals(eventName))
			{
				mediaXmlNode = package;
				break;
			}
		}
		
		if(mediaXmlNode != null)
		{
			return File.Exists(Application.persistentDataPath + "/" + mediaXmlNode.Attributes["Media"].Value.Substring(0, mediaXmlNode.Attributes["Media"].Value.IndexOf('.')) + ".assetbundle");
		}
		
		return false;
	}
	
	void Finish()
	{
		StopAllCoroutines();
		CancelInvoke();
		
		// Clears every flag first, then sets each listed event from whether its bundle file exists
		// on disk.
		AthleticEventsSetup.manager.SetAllEventsMediaAvailability(false);
		
		foreach(AthleticEventsSetup.EventSetup athleticEventSetup in AthleticEventsSetup.manager.listEventSetups)
		{
			athleticEventSetup.mediaAssetBundleIsAvailable = MediaAssetBundleFileIsAvailable(athleticEventSetup.eventName);
		}
		
		step = STEP.over;
		
		// Loads the scene that follows the current one in build order.
		Application.LoadLevel(Application.loadedLevel + 1);
	}
    
	IEnumerator FetchMediaManagerFiles()
	{
		Debug.Log("START FetchMediaManagerFiles");
		
		string baseUrl = xmlDocMediaConfig.FirstChild["MEDIA"].Attributes["MediaBaseUrl"].Value;
		
		nMediaFilesToFetch = GetNumberOfMediaFilesToFetch();
		
		if(nMediaFilesToFetch != 0)
		{		
			step = STEP.fetchMediaFiles;
			
			indexCurrMediaFile = 0;
			
			foreach (XmlNode package in xmlDocMediaConfig.FirstChild["MEDIA"])
			{					
				if(!File.Exists(Application.persistentDataPath + "/" + package.Attributes["Media"].Value.Substring(0, package.Attributes["Media"].Value.IndexOf('.')) + ".assetbundle"))
				{
					indexCurrMediaFile++;
					
					currMediaFile = package.Attributes["Name"].Value;
					
					string url = baseUrl + package.Attributes["Media"].Value;
					
					wwwMediaFile = new WWW(url);

		        	// Each download is awaited before the next starts, so bundles are fetched one
		        	// at a time.
		        	yield return wwwMediaFile;
			
					if (string.IsNullOrEmpty(wwwMediaFile.error))
					{ 
						Debug.Log("OK FetchMediaManagerFiles : " + url);
						debugStr += "OK " + package.Attributes["Media"].Value + "\n";
						// Failed downloads are only logged, so the file stays missing and is
						// counted again on a later run.
						File.WriteAllBytes(Application.persistentDataPath + "/" + package.Attributes["Media"].Value.Substring(0, package.Attributes["Media"].Value.IndexOf('.')) + ".assetbundle", wwwMediaFile.bytes);
					}
					else
					{  
		           		Debug.Log("NOK FetchMediaManagerFiles : " + url);
					}
				}
			}
		}
		
	    Finish();
	}

	IEnumerator FetchMediaInfo()
	{
		string url = urlMediaRequest + stringParametersMediaRequest;
		
		Debug.Log("MediaAssetBundleManagement - FetchMediaInfo: url = " + url);
		
		WWW www = new WWW(url);
		
        yield return www;

		// The response is accepted only without an error and with all three markers present.
		// Otherwise Finish runs on the config loaded in Start and cancels the pending timeout.
		if (string.IsNullOrEmpty(www.error) && www.text.Contains("KLOOB") && www.text.Contains("MEDIA") && www.text.Contains("JO2012"))
		{ 
			// Cancelling the timeout keeps it from stopping the bundle downloads that may follow.
			CancelInvoke("AbortFetchMediaInfo");
			
			Debug.Log("MediaAssetBundleManagement - FetchMediaInfo: www.text = \n" + www.text);

			string date = GetDateFromConfigFile(www.text);
			
			string mediaConfigName = GetMediaConfigFileName(date);
			
			// A config already saved for this date is kept as is.
			if(!File.Exists(mediaConfigName))
			{
	           	File.WriteAllText(mediaConfigName, www.text);
			}
	    		
	           	PlayerPrefs.SetString("CURRMEDIACONFIGFILEDATE", date);
	
				// The property resolves to the file for the date just stored, so this loads the
				// newly saved config.
				xmlDocMediaConfig.Load(currMediaConfigFileName);
			
			if(xmlDocMediaConfig.FirstChild["MEDIA"].Attributes["Available"].Value.Equals("1"))
			{
          		// Waits for the nested coroutine, which ends by calling Finish.
          		yield return StartCoroutine(FetchMediaManagerFiles());
			}
			else
			{
				Finish();
			}
		}
		else
		{
			Debug.LogError("ERROR - " + www.error + " : " + url);
			
			Finish();
		}
	}
	
	public string GetEventMediaName(string eventName)
	{
		// Walks the children of the first node under KLOOB and matches Package elements by Name;
		// returns empty when none match.
		foreach(XmlNode childNode in xmlDocMediaConfig["KLOOB"].FirstChild)
		{
			if(childNode.Name.Equals("Package") && childNode.Attributes["Name"].Value.Equals(eventName))
			{
				return childNode.Attributes["Media"].Value;
			}
		}
		
		return string.Empty;
	}
	
	/// <summary>
	/// On timeout, stops the config request and downloads the bundles still missing from the config
	/// loaded in Start.
	/// </summary>
	void AbortFetchMediaInfo()
	{
		StopAllCoroutines();
		
		step = STEP.fetchMediaFiles;
		
		StartCoroutine(FetchMediaManagerFiles());
	}

	// Use this for initialization
	void Start () 
	{
		// Deleting the stored date makes currMediaConfigFileName rewrite the default config and
		// point to it on every launch.
		PlayerPrefs.DeleteKey("CURRMEDIACONFIGFILEDATE");
		
		xmlDocMediaConfig = new XmlDocument();
		// With no resolver, external resources referenced by the XML are not fetched during
		// parsing.
		xmlDocMediaConfig.XmlResolver = null;
		
		if(useDefault)
		{
			xmlDocMediaConfig.LoadXml(defaultMediaConfigFile.text);
			Finish();
		}
		else
		{
			xmlDocMediaConfig.Load(currMediaConfigFileName);
			
			step = STEP.fetchConfig;
			
			StartCoroutine("FetchMediaInfo");
			
			// Fires after timeOutFetchMediaConfig seconds unless a valid response or Finish
			// cancels it first.
			Invoke("AbortFetchMediaInfo", timeOutFetchMediaConfig);
		}
	}
}
