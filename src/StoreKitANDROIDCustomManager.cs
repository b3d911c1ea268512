/*
 * Holds the Android in-app billing setup and the chip pack table across scene loads. Start indexes
 * chipsLevels by product name, subscribes to billing events and initializes billing with key. step
 * stays wait until the billing-supported callback sets ok or nok, and canBuy reports ok. BoostCost
 * persists the booster price in PlayerPrefs, seeding it from boostCostDefaultValue on first read,
 * and OnDestroy stops billing and unsubscribes.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoreKitANDROIDCustomManager : MonoBehaviour
{
		
		public enum STEP {
			wait,
			ok,
			nok
		}
		[HideInInspector]
		public STEP step;
	

		public static StoreKitANDROIDCustomManager manager;
		
	
		public string key;
		public int boostCostDefaultValue;

		[System.Serializable]
				public class CHIPSLEVEL
		{
				public string prodName;
				public int nChips;
		}
		public List<CHIPSLEVEL> chipsLevels = new List<CHIPSLEVEL> ();
		private Dictionary<string, CHIPSLEVEL> dicoChipsLevels = new Dictionary<string, CHIPSLEVEL>();

		public bool canBuy
		{
			get { return step == STEP.ok; }
		}

		void Awake ()
		{
				// The first instance becomes manager and survives scene loads.
				if (!manager) {
						manager = this;
						DontDestroyOnLoad (gameObject);
				} else
						Destroy (manager);
		}
	
		public int BoostCost
		{
			get {
				if (!PlayerPrefs.HasKey ("BOOSTER_COST")) {
					PlayerPrefs.SetInt ("BOOSTER_COST", boostCostDefaultValue);
				}
				return PlayerPrefs.GetInt ("BOOSTER_COST");
			}
			set {
				PlayerPrefs.SetInt ("BOOSTER_COST", value);
			}
		}

		public int GetChipsNumber (string prodName)
		{
			// Throws KeyNotFoundException for a product name not in chipsLevels, and Start must
			// have run to fill the dictionary.
			return dicoChipsLevels [prodName].nChips;
		}
		public string GetProdName (int index)
		{
			return chipsLevels[index].prodName;
		}

		void Start ()
		{
			
			step = STEP.wait;
				
			foreach (CHIPSLEVEL chips in chipsLevels) {
				// Duplicate prodName entries make Add throw.
				dicoChipsLevels.Add (chips.prodName, chips);
			}
			
			// IN APP
			IABAndroidManager.billingSupportedEvent += BillingIsSupportedOrNot;
			IABAndroidManager.purchaseRefundedEvent += PurchaseRefunded;
			IABAndroid.init(key);
		}

		void BillingIsSupportedOrNot (bool supported)
		{
				if (supported) {
						Debug.Log ("Android Billing Is Supported ... ");
			    		step = STEP.ok;
				} else {
						Debug.Log ("Android Billing Is Not Supported");
			    		step = STEP.nok;
				}

		}
		void PurchaseRefunded (string productID)
		{
				Debug.Log (productID + " has been refunded... ");
		}
		void OnDestroy ()
		{
				// IN APP
				IABAndroid.stopBillingService();
				IABAndroidManager.billingSupportedEvent -= BillingIsSupportedOrNot;
				IABAndroidManager.purchaseRefundedEvent -= PurchaseRefunded;
				CancelInvoke ();
		}


}
