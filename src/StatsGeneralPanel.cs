/*
 * Shows the player's overall stats on Start: world rank, pseudo, global score, medal counts and
 * the current country's flag button. It exposes itself through a static manager so ResetCtryFlag
 * can be called again from elsewhere. The two button handlers forward to Menu.
 */
using UnityEngine;

public class StatsGeneralPanel : MonoBehaviour
{
		public static StatsGeneralPanel manager;

		public SpriteText sprTxtNMedalsBronze;
		public SpriteText sprTxtNMedalsSilver;
		public SpriteText sprTxtNMedalsGold;
		public SpriteText sprTxtNTotalMedals;
		public SpriteText sprTxtScoreTotal;
		public SpriteText sprTxtRank;
		public SpriteText sprTxtRecordSurvivalMode;
		public UIButton sprCurrentCtryFlagButton;
		public SpriteText sprTxtPseudo;
		public SpriteText sprTxtWorldRank;
		
		
		void Awake()
		{
				manager = this;
		}
		
		public void ResetCtryFlag ()
		{
			// ctry
			CountryManager.Country c_country = CountryManager.manager.GetCountry(PlayerManager.manager.currentCountry);
			// If the current country code does not resolve, the button keeps its previous text and
			// flag.
			if (c_country != null) {
				sprCurrentCtryFlagButton.Text = c_country.name;
				if (c_country.hasFlag) {
					sprCurrentCtryFlagButton.SetUVsFromPixelCoords(new Rect(
							c_country.posOnMap.x * 64.0f, 
							c_country.posOnMap.y * 64.0f,
							64.0f,
							64.0f));
				} else {
					sprCurrentCtryFlagButton.SetUVsFromPixelCoords(new Rect(
							961,
							961,
							63,
							63));
				}
			}
		}

		void Start ()
		{
				// player name
				sprTxtWorldRank.Text = PlayerManager.manager.worldRank;
				sprTxtPseudo.Text = PlayerManager.manager.pseudo;
				
				// score
				sprTxtScoreTotal.Text = PlayerManager.manager.globalScore.ToString() + " pts";

				// medals
				int nBronze = PlayerManager.manager.GetNumberOfMedalsOnce(EventResult.MEDAL_BRONZE);
				int nSilver = PlayerManager.manager.GetNumberOfMedalsOnce(EventResult.MEDAL_SILVER);
				int nGold = PlayerManager.manager.GetNumberOfMedalsOnce(EventResult.MEDAL_GOLD);
				int nTotal = nBronze + nSilver + nGold;
				sprTxtNMedalsBronze.Text = nBronze.ToString();
				sprTxtNMedalsSilver.Text = nSilver.ToString();
				sprTxtNMedalsGold.Text = nGold.ToString();
				// The total is shown against three medals per available event; e.g. 4 available
				// events gives a denominator of 12.
				sprTxtNTotalMedals.Text = nTotal.ToString() + "/" + (AthleticEventsSetup.manager.nEventsAvailable * 3).ToString();
				
				// ctry
				ResetCtryFlag ();
		}

		void ModifyPseudoButtonHasBeenHit ()
		{
			Menu.manager.ModifyPseudoButtonHasBeenHit();
		}

		void CountryFlagButtonHasBeenHit ()
		{
			Menu.manager.ChooseCountryHasBeenHit();
		}
}
