/*
 * Singleton kept across scene loads that reports a UI scale factor: screen dpi over 326 when dpi
 * is known, otherwise height over 640 in landscape, over 960 in portrait, and 1 otherwise.
 */
using UnityEngine;

public class ScreenRatioManager:MonoBehaviour{

	public static ScreenRatioManager manager;

	void Awake()
	{
		if(!manager) 
		{
			manager = this;
			DontDestroyOnLoad(gameObject);
		}
	}
	
	public float screenRatio{
		get {
			if(Screen.dpi == 0) 
			{
				switch(Screen.orientation)
				{
				case ScreenOrientation.LandscapeLeft:
				case ScreenOrientation.LandscapeRight:
					return Screen.height / 640f;
				case ScreenOrientation.Portrait:
				case ScreenOrientation.PortraitUpsideDown:
					return Screen.height / 960f;
				default:
					return 1f;
				}
			}
			
			return Screen.dpi / 326;
		}
	}
}
