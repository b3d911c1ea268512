/*
 * Android credit-shop popup. Each CreditsNHasBeenHit handler starts a purchase of product index
 * N-1 through IABAndroid, shows a waiting message and hides the back button. Outcome events from
 * IABAndroidManager, subscribed in Start and removed in OnDestroy, reset the step, re-enable back
 * and replace the message text, which is then destroyed after three seconds. A success adds the
 * product's chips to CreditsManager and refreshes every open credit display.
 */
using UnityEngine;

public class MenuBuyCreditsANDROID : MonoBehaviour
{
	public static MenuBuyCreditsANDROID manager;
	public SpriteText sprTxtCredits;
	public GameObject messagePrefab;
	GameObject message;
	public GameObject backButton;
	
	/// <summary>
	/// Set to wait by StartPurchasing and back to ok by any outcome event.
	/// </summary>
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
	
	// Use this for initialization
	void Start ()
	{
		step = STEP.ok;
		IABAndroidManager.purchaseSucceededEvent += PurchaseSuccessful;
		IABAndroidManager.purchaseCancelledEvent += PurchaseCanceled;
		IABAndroidManager.purchaseFailedEvent += PurchaseFailed;
		
		SetCreditsText();
	}
	
	void OnDestroy()
	{
		// The events are static, so unsubscribing stops a destroyed popup from receiving later
		// outcomes. CancelInvoke drops a pending DestroyMessage.
		IABAndroidManager.purchaseCancelledEvent -= PurchaseCanceled;
		IABAndroidManager.purchaseFailedEvent -= PurchaseFailed;
		IABAndroidManager.purchaseSucceededEvent -= PurchaseSuccessful;
		CancelInvoke();
	}
	
	/// <summary>
	/// Blocks a new purchase while one is pending, while the store manager refuses, or while a
	/// message is still shown, which includes the three seconds after an outcome.
	/// </summary>
	bool canBuy{ get{ return step == STEP.ok && StoreKitANDROIDCustomManager.manager.canBuy && message == null; } }
	
	void DestroyMessage()
	{
		Destroy(message);
	}
		
	void PurchaseSuccessful(string productIdentifier)
	{
		int chipsNumberToAdd = StoreKitANDROIDCustomManager.manager.GetChipsNumber(productIdentifier);
		InAppPurchaseTracking.manager.TrackInAppBuy(productIdentifier, chipsNumberToAdd);
		CreditsManager.manager.credits += chipsNumberToAdd;
		
		step = STEP.ok;
		
		SetCreditsText();
		
		if(MenuPause.manager)
			MenuPause.manager.SetCredits();
		if(MenuMarket.manager)
			MenuMarket.manager.SetCredits();
		
		if(message) 
		{
			// Without a LANG manager the key itself is used as the format string. The chip count
			// fills placeholder {0}.
			message.GetComponent<SpriteText>().Text = string.Format(LANG.manager? LANG.manager.TEXT("CHIPS_ADDED_SUCCESS") : "CHIPS_ADDED_SUCCESS", chipsNumberToAdd);
			Invoke("DestroyMessage", 3);
		}		
		backButton.SetActiveRecursively(true);
		
		AdManager.manager.SendMessage("NoMorePubs");
		Debug.Log("PurchaseSuccessful: " + productIdentifier);
	}
	void PurchaseFailed(string productIdentifier)
	{
		step = STEP.ok;

		if(message) 
		{
			message.GetComponent<SpriteText>().Text = LANG.manager? LANG.manager.TEXT("ERROR_TRY_LATER") : "ERROR_TRY_LATER";
			Invoke("DestroyMessage", 3);
		}
		backButton.SetActiveRecursively(true);
		Debug.Log("PurchaseFailed: " + productIdentifier);
	}
	void PurchaseCanceled(string productIdentifier)
	{
		step = STEP.ok;

		if(message) 
		{
			message.GetComponent<SpriteText>().Text = LANG.manager? LANG.manager.TEXT("ERROR_TRY_LATER") : "ERROR_TRY_LATER";
			Invoke("DestroyMessage", 3);
		}
		backButton.SetActiveRecursively(true);
		Debug.Log("PurchaseCanceled: " + productIdentifier);
	}
	
	void StartPurchasing(int indexProd)
	{
		IABAndroid.purchaseProduct(StoreKitANDROIDCustomManager.manager.GetProdName(indexProd));
		
		message = Instantiate(messagePrefab) as GameObject;
		message.transform.parent = transform;
		message.transform.localPosition = new Vector3(0, 0, -1);
		message.GetComponent<SpriteText>().Text = LANG.manager.TEXT("WE_ADD_CHIPS_TO_YOUR_STACK");
		// In portrait the message is scaled by the short-to-long screen ratio divided by about
		// 2/3. For example, 640x960 gives 1.0 and 768x1024 gives about 1.125.
		if(Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown)
			message.transform.localScale *= (float)Mathf.Min(Screen.width, Screen.height)/(float)Mathf.Max(Screen.width, Screen.height)/0.666666f;
		
		// Back stays hidden until an outcome event re-enables it, so the popup cannot be closed
		// mid-purchase.
		backButton.SetActiveRecursively(false);
		step = STEP.wait;
	}
	
	void BackButtonHasBeenHit()
	{
		Destroy(gameObject);
	}
	void Credits1HasBeenHit()
	{
		// Credits1 to Credits6 map to product indices 0 to 5, and each does nothing unless canBuy
		// holds.
		if(canBuy)
			StartPurchasing(0);
	}
	void Credits2HasBeenHit()
	{
		if(canBuy)
			StartPurchasing(1);
	}
	void Credits3HasBeenHit()
	{
		if(canBuy)
			StartPurchasing(2);
	}
	void Credits4HasBeenHit()
	{
		if(canBuy)
			StartPurchasing(3);
	}
	void Credits5HasBeenHit()
	{
		if(canBuy)
			StartPurchasing(4);
	}
	void Credits6HasBeenHit()
	{
		if(canBuy)
			StartPurchasing(5);
	}
	
	public enum STEP
	{
		ok,
		wait
	}
}
