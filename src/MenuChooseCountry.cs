/*
 * Country-picker popup. Start builds a grid of letter buttons; a letter fills the scroll list with
 * the countries whose names start with it, and a country button updates the preview of name and
 * flag. Letter and country buttons report through a ProxyButton child that targets this popup with
 * the button as parameter, and the button's Data carries the letter or Country. OK stores the
 * previewed code in PlayerManager and refreshes open panels; Cancel just closes.
 */
using UnityEngine;

public class MenuChooseCountry : MonoBehaviour {
	
	public UIScrollList scrollListCountries;
	public GameObject listCountriesItemPrefab;
	public Transform positionFirstGroupOfLetters;
	public Transform positionSecondGroupOfLetters;
	public Vector2 deltaPosLetters;
	public GameObject letterPrefab;
	
	public SpriteText sprTxtChooseYourCountry;
	public SpriteText sprTxtYourCountryLabel;
	public SpriteText sprTxtYourCountryName;
	public PackedSprite sprYourCountryFlag;
	
	public GameObject buttonOK;
	public GameObject buttonCANCEL;
	
	public GameObject msgGOPrefab;
	GameObject msgGO;
	
	/// <summary>
	/// Code of the previewed country, set by Start and by ResetYourCountry with a known code. OK
	/// saves it.
	/// </summary>
	string currentCountryCode = string.Empty;
	
	public void ResetYourCountry(string countryCode)
	{
		// An empty code hides label, name and flag and keeps the prompt. An unknown code hides
		// them too, and in both cases currentCountryCode is left unchanged.
		if(string.IsNullOrEmpty(countryCode)) // Pour effacer
		{
			sprTxtYourCountryLabel.gameObject.SetActiveRecursively(false);
			sprTxtYourCountryName.gameObject.SetActiveRecursively(false);
			sprYourCountryFlag.gameObject.SetActiveRecursively(false);
		}
		else // Pour mettre à jour
		{
			sprTxtChooseYourCountry.gameObject.SetActiveRecursively(false);
			CountryManager.Country country = CountryManager.manager.GetCountry(countryCode);
			sprTxtYourCountryLabel.gameObject.SetActiveRecursively(country != null);
			sprTxtYourCountryName.gameObject.SetActiveRecursively(country != null);
			sprYourCountryFlag.gameObject.SetActiveRecursively(country != null);
			if(country != null)
			{
				currentCountryCode = countryCode;
				sprTxtYourCountryName.Text = country.name;
				// Flags sit on a 64-pixel grid, so posOnMap (3, 2) selects Rect(192, 128, 64, 64).
				// Countries without a flag use one fixed rectangle.
				if(country.hasFlag)
					sprYourCountryFlag.SetUVsFromPixelCoords(new Rect(country.posOnMap.x*64, country.posOnMap.y*64, 64, 64));
				else
					sprYourCountryFlag.SetUVsFromPixelCoords(new Rect(961, 961, 63, 63));
			}
		}
	}
	
	void ResetScrollingList(char character)
	{
		scrollListCountries.ClearList(true);
		
		System.Collections.Generic.List<CountryManager.Country> listCountries = CountryManager.manager.listCountries;
		// Walks backwards and inserts each match at index 0, so the list ends up in listCountries
		// order. Names must be non-empty, because their first character is read.
		for(int i=listCountries.Count-1;i>=0;i--)
		{
			CountryManager.Country country = listCountries[i];
			if(country.name[0].Equals(character))
			{
				UIListItemContainer content = scrollListCountries.CreateItem(listCountriesItemPrefab, 0) as UIListItemContainer;
				UIButton button = content.transform.Find("button").GetComponent<UIButton>();
				button.Data = country;
				
				SpriteText label = content.transform.Find("label").GetComponent<SpriteText>();
				label.Text = country.name;
				
				PackedSprite flag = content.transform.Find("flag").GetComponent<PackedSprite>();
				if(country.hasFlag)
					flag.SetUVsFromPixelCoords(new Rect(country.posOnMap.x*64, country.posOnMap.y*64, 64, 64));
				else
					flag.SetUVsFromPixelCoords(new Rect(961, 961, 63, 63));
				
				GameObject buttonProxy = new GameObject("buttonProxy");
				buttonProxy.transform.parent = button.transform;
				ProxyButton proxyButton = buttonProxy.AddComponent<ProxyButton>();
				proxyButton.messageToSend = "CountryButtonHasBeenHit";
				proxyButton.objectToSendMessageTo = transform;
				proxyButton.parameter = button;
				button.scriptWithMethodToInvoke = proxyButton;
				button.methodToInvoke = "ButtonHasBeenHit";
			}
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		int maxDisplayed1 = 12;
		int currentIndex = 0;
		// Skipping indices 22 to 24 ('W' to 'Y') leaves 23 letters: the first 12 go to the first
		// group and the other 11 to the second.
		for(int i=0;i<26;i++)
		{
			if(i==22 || i==23 || i==24)
				continue;
			
			char c = (char)('A'+i);
			
			GameObject letterGO = Instantiate(letterPrefab) as GameObject;
			letterGO.transform.parent = transform;
			// Column is currentIndex%2, and row is the index within the group divided by 2,
			// stepping down. Index 13 lands in the second group at column 1, row 0; index 5 lands
			// in the first group at column 1, row 2.
			letterGO.transform.position = (currentIndex<maxDisplayed1?positionFirstGroupOfLetters.position:positionSecondGroupOfLetters.position) + new Vector3((currentIndex%2) * deltaPosLetters.x, -((currentIndex<maxDisplayed1?currentIndex:currentIndex-maxDisplayed1)/2) * deltaPosLetters.y, 0);
			SpriteText label = letterGO.GetComponentInChildren<SpriteText>();
			label.Text = c.ToString();
			
			UIButton button = letterGO.GetComponentInChildren<UIButton>();
			button.Data = c;
			
			GameObject buttonProxy = new GameObject("buttonProxy");
			buttonProxy.transform.parent = button.transform;
			ProxyButton proxyButton = buttonProxy.AddComponent<ProxyButton>();
			proxyButton.messageToSend = "LetterButtonHasBeenHit";
			proxyButton.objectToSendMessageTo = transform;
			proxyButton.parameter = button;
			button.scriptWithMethodToInvoke = proxyButton;
			button.methodToInvoke = "ButtonHasBeenHit";
			
			currentIndex++;
		}
		
		currentCountryCode = PlayerManager.manager.currentCountry;
		ResetYourCountry(currentCountryCode);
		
		// With no saved country, Cancel is removed, OK is centred and a large black backdrop goes
		// behind the popup, so it closes only through OK.
		if(string.IsNullOrEmpty(PlayerManager.manager.currentCountry))
		{
			Destroy(buttonCANCEL);
			buttonOK.transform.localPosition = new Vector3(0, buttonOK.transform.localPosition.y, buttonOK.transform.localPosition.z);
			GameObject blackBckg = Instantiate(GlobalMediaManager.manager.GetMedia("BLACK_BCKG")) as GameObject;
			blackBckg.transform.parent = transform;
			blackBckg.transform.localPosition = Vector3.forward*0.2f;
			blackBckg.transform.localScale = Vector3.one * 1000;
		}
	}
	
	void LetterButtonHasBeenHit(UIButton button)
	{
		char character = (char)button.Data;
		ResetScrollingList(character);
	}
	
	void CountryButtonHasBeenHit(UIButton button)
	{
		CountryManager.Country country = button.Data as CountryManager.Country;
		ResetYourCountry(country.code);
	}
	
	void OkButtonHasBeenHit()
	{
		if(!currentCountryCode.Equals(string.Empty))
		{
			// Once ten countries are recorded, a new code is refused with a message that is
			// destroyed after four seconds; an already chosen code is still accepted.
			if(PlayerManager.manager.nCountries == 10 && !PlayerManager.manager.CountryHasAlreadyBeenChosen(currentCountryCode))
			{
				msgGO = Instantiate(msgGOPrefab) as GameObject;
				msgGO.transform.parent = transform;
				msgGO.transform.localPosition = new Vector3(0, 0, -1.5f);
				msgGO.GetComponent<SpriteText>().Text = LANG.manager.TEXT("YOU_CANT_SUPPORT_MORE_THAN_COUNTRIES");
				Destroy(msgGO, 4);
			}
			else
			{
				PlayerManager.manager.currentCountry = currentCountryCode;
				// Only the panels that currently exist are refreshed.
				if(StatsCountriesPanel.manager)
					StatsCountriesPanel.manager.ResetStats();
				if(StatsGeneralPanel.manager)
					StatsGeneralPanel.manager.ResetCtryFlag();
				if(MenuGameModes.manager)
					MenuGameModes.manager.ResetCtryFlag();
				Destroy(gameObject);
			}
		}
	}
	
	void CancelButtonHasBeenHit()
	{
		Destroy(gameObject);
	}
}
