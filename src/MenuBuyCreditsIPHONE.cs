/*
 * Holds the iPhone credit popup's singleton and purchase step; Menu checks this manager before
 * showing ads over other menus.
 */
using UnityEngine;

public class MenuBuyCreditsIPHONE : MonoBehaviour
{
	public static MenuBuyCreditsIPHONE manager;
	public SpriteText sprTxtCredits;
	public GameObject messagePrefab;
	GameObject message;
	public GameObject backButton;
	
	STEP step;
	
	void Awake()
	{
		if(manager == null)
			manager = this;
	}
	
	void SetCreditsText()
	{
		sprTxtCredits.Text = CreditsManager.manager.credits.ToString();
	}
	
	public enum STEP
	{
		ok,
		wait
	}
}
