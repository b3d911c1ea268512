/*
 * Builds a scrollable list with one row per country the player has, and exposes itself through a
 * static manager so ResetStats can be rerun from elsewhere. ResetStats clears the list and looks
 * each country code up in CountryManager. It picks the highlighted prefab for the player's current
 * country, fills in name, flag, medal counts and score from PlayerManager, and appends the row.
 * Start runs it once.
 */
using UnityEngine;

public class StatsCountriesPanel : MonoBehaviour
{
		public static StatsCountriesPanel manager;

		public UIScrollList		scrollListCountriesStats;
		public GameObject		listCountriesStatsItemPrefab;
		public GameObject		listCountriesStatsItemOrangePrefab;

		
		void Awake()
		{
				manager = this;
		}
		
		
		public void ResetStats ()
		{
				// reset each time the list of countries stats
				scrollListCountriesStats.ClearList(true);
				
				string[] c_playerCountries = PlayerManager.manager.countries;
				int[] c_playerCountriesScores = PlayerManager.manager.countriesScores;
				for (int i = 0; i < c_playerCountries.Length; i++) {
					// Empty slots and codes CountryManager cannot resolve are skipped, so the list
					// may hold fewer rows than the countries array.
					if (string.IsNullOrEmpty(c_playerCountries[i])) continue;

					CountryManager.Country c_country = CountryManager.manager.GetCountry(c_playerCountries[i]);
					if (c_country == null) continue;

						GameObject o;
						if (c_country.code.Equals(PlayerManager.manager.currentCountry)) {
								// main ctry
								o = Instantiate(listCountriesStatsItemOrangePrefab) as GameObject;
								// Only the current country's row is wired to
								// CurrentCountryButtonHasBeenHit, which opens the country chooser
								// through Menu.
								o.GetComponentInChildren<UIButton>().scriptWithMethodToInvoke = this;
								o.GetComponentInChildren<UIButton>().methodToInvoke = "CurrentCountryButtonHasBeenHit";
						}else{
								// normal ctry
								o = Instantiate(listCountriesStatsItemPrefab) as GameObject;
						}

						// get object components
						SpriteText sprTxtCountryName = o.transform.Find("countryName").GetComponent<SpriteText>();
						PackedSprite sprFlag = o.transform.Find("flag").GetComponent<PackedSprite>();

						// set values
						sprTxtCountryName.Text = c_country.name;
						if (c_country.hasFlag) {
							// Flags sit on a grid of 64-pixel cells, so posOnMap is a cell index;
							// e.g. (3, 2) selects the rect starting at pixels (192, 128).
							sprFlag.SetUVsFromPixelCoords(new Rect(
									c_country.posOnMap.x * 64.0f, 
									c_country.posOnMap.y * 64.0f,
									64.0f,
									64.0f));
						} else {
							sprFlag.SetUVsFromPixelCoords(new Rect(
									961,
									961,
									63,
									63));
						}

						o.transform.Find("nBronze").GetComponent<SpriteText>().Text = PlayerManager.manager.GetNumberOfMedalsByCountry(EventResult.MEDAL_BRONZE, c_country.code).ToString();
						o.transform.Find("nSilver").GetComponent<SpriteText>().Text = PlayerManager.manager.GetNumberOfMedalsByCountry(EventResult.MEDAL_SILVER, c_country.code).ToString();
						o.transform.Find("nGold").GetComponent<SpriteText>().Text = PlayerManager.manager.GetNumberOfMedalsByCountry(EventResult.MEDAL_GOLD, c_country.code).ToString();
						
						o.transform.Find("points").GetComponent<SpriteText>().Text = PlayerManager.manager.GetCountryScore(c_country.code).ToString();
						
						// add item to scrollist
						scrollListCountriesStats.AddItem(o);
				}

		}
		void Start ()
		{
			// update stats
			ResetStats();
		}

		void CurrentCountryButtonHasBeenHit () {
			Menu.manager.ChooseCountryHasBeenHit();
			Debug.Log("CurrentCountryButtonHasBeenHit");
		}
		

}
