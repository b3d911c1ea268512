/*
 * Keeps the iOS store's chip pack table and booster price, and stays alive across scene loads as
 * the static manager. BoostCost reads and writes the PlayerPrefs key BOOSTER_COST, writing
 * boostCostDefaultValue there first if the key is missing.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoreKitIPHONECustomManager : MonoBehaviour
{

		public static StoreKitIPHONECustomManager manager;
		
		private int				nTries;
		[HideInInspector]
		public 	bool 			productInfosHaveBeenFetched;
		public int boostCostDefaultValue;

		[System.Serializable]
				public class CHIPSLEVEL
		{
				public string prodName;
				public int nChips;
		}
		public List<CHIPSLEVEL> chipsLevels = new List<CHIPSLEVEL> ();
		private Dictionary<string, CHIPSLEVEL> dicoChipsLevels = new Dictionary<string, CHIPSLEVEL>();


		void Awake ()
		{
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
			return dicoChipsLevels [prodName].nChips;
		}
		public string GetProdName (int index)
		{
			// index is a position in chipsLevels, and out-of-range values throw
			// ArgumentOutOfRangeException.
			return chipsLevels[index].prodName;
		}
}
