using UnityEngine;

// Keeps the in-app purchases: how many times each product was bought (PlayerPrefs INAPP_<productId>).
public class InAppPurchaseTracking : MonoBehaviour
{
	public static InAppPurchaseTracking manager;
	
	void Awake ()
	{
		if (manager == null) {
			manager = this;
			DontDestroyOnLoad(gameObject);
		} else {
			Destroy (gameObject);
		}
	}
	
	public void TrackInAppBuy(string productId, int chips)
	{
		int n = PlayerPrefs.GetInt("INAPP_" + productId) + 1;
		PlayerPrefs.SetInt("INAPP_" + productId, n);
		Debug.Log("InAppPurchaseTracking: " + productId + " bought (" + chips + " credits), " + n + " time(s)");
	}
}
