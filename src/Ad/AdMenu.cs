/*
 * Ad subclass that survives scene loads and calls DisplayAd only when its current info is OK, the
 * level name contains "Menu", both GameManager and Menu exist, and Menu allows its type.
 */
using UnityEngine;


public class AdMenu : Ad {

	public enum TYPE{
		mainMenu,
		otherMenus
	}
	public TYPE type;
	
	void Awake () {
		DontDestroyOnLoad(gameObject);
		
	}
	
	void OnGUI () {
		
		if(currAdInfo.isOK && Application.loadedLevelName.Contains("Menu") && GameManager.manager!=null && Menu.manager!=null){
			
			switch(type){
			case TYPE.mainMenu:
				if(Menu.manager.canDisplayMainMenuAd)
					DisplayAd();
				break;
			case TYPE.otherMenus:
				if(Menu.manager.canDisplayOtherMenusAd)
					DisplayAd();
				break;
			}
			
		}
	}
}
