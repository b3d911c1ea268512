using System.Runtime.CompilerServices;
using UnityEngine;

public class AppSettings : MonoBehaviour
{
	public	static	AppSettings manager;
	
	public 	string	appName;
	public 	string	appVersion;
	public 	string	hmacMd5Key; // used to compute checksum in "moreGames" redirect url request.
	public 	string  commonParametersFormatString;
	public 	string	moreGamesParametersFormatString;
	public	string	urlWorldChallenge;
	public	string	urlOtherGames;
	public	int		targetFrameRate = 30;
	
	public	string moreGamesParametersString { get {return string.Format ( moreGamesParametersFormatString, new object[]
			{
				plateformName, appName, appVersion, LANG.manager.lang, UDID, UDID_old, getMd5Hash ( UDID )
			}
			);}}
	
	public	string	commonParametersString	{get {return string.Format(commonParametersFormatString, UDID, UDID_old);}}
	
	public	string	plateformName	
	{
		get
		{
			string s = string.Empty;
#if UNITY_ANDROID && !UNITY_EDITOR
			s = "ANDROID";
#elif UNITY_IPHONE && !UNITY_EDITOR
			s = "IPHONE";
#endif
			return s;
		}
	}
	
	public	string	UDID	
	{
		get{
			string s = string.Empty;
#if UNITY_ANDROID && !UNITY_EDITOR
			s = SystemInfo.deviceUniqueIdentifier;
#elif UNITY_IPHONE && !UNITY_EDITOR
			s = ((iPhoneSettings)iPhone.settings).uniqueIdentifier;
#endif
				return s;}
	}
	
	public	string	UDID_old	
	{
		get
		{
			string	s = string.Empty;
#if UNITY_ANDROID && !UNITY_EDITOR
			s = SystemInfo.deviceUniqueIdentifier;
#elif UNITY_IPHONE && !UNITY_EDITOR
			s = ((iPhoneSettings)iPhone.settings).uniqueIdentifier;
#endif
				return s;
		}
	}
	
	void Awake()
	{
		Application.targetFrameRate = targetFrameRate;
		Debug.Log("AppSettings targetFrameRate = "+Application.targetFrameRate);
		if(manager)
		{
			Destroy(gameObject);
		}else
		{
			DontDestroyOnLoad(gameObject);
			manager = this;
		}
	} // Awake
	
	// -----------------------------------------------------------
	
	public string getMd5Hash(string input)
	{
		MD5.MD5 md5 = new MD5.MD5 ();
		md5.init();
		string saltedString = input + "_" + hmacMd5Key;
		md5.update(saltedString.ToCharArray(), (ulong)saltedString.Length);
		md5.md5final();
		return md5.toHexString();
	}
} // AppSettings
