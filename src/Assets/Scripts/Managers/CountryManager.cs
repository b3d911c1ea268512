/*
 * Keeps one persistent instance that, on Awake, parses a country list from an XML text asset,
 * skips entries whose jo attribute is "0", and stores the rest by code. Each name is taken in
 * French or English according to the current language. A name-sorted list is then built from the
 * dictionary for ordered display, and GetCountry looks countries up by code, returning null for
 * unknown codes.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class CountryManager : MonoBehaviour
{		
	static public CountryManager manager ;
	
	[System.Serializable] // Pour affichage dans l'inspector
	public class Country {
		public string name;
		public string code;
		public Vector2 posOnMap;
		
		public Country(string name, string code, int x, int y) {
			this.name = name;
			this.code = code;
			this.posOnMap = new Vector2(x, y);
		}
		
		public bool hasFlag {
			// Positions are read from the XML minus one, so a stored 0 becomes -1 and marks a
			// country without a flag.
			get { return posOnMap.x >= 0 && posOnMap.y >= 0; }
		}
	}
	
	public Dictionary<string, Country> dicoCountries = new Dictionary<string, Country>();
	[HideInInspector]
	public List<Country> listCountries = new List<Country>();
	public TextAsset countriesXML;
	
	public Country GetCountry(string code){
		Country country = null;
		dicoCountries.TryGetValue(code, out country);
		return country;
	}
	
	public class CountryComparer : IComparer<Country> {
		public int Compare(Country x, Country y){
			// Orders by name using the current culture's string comparison.
			return x.name.CompareTo(y.name);
		}
	}
	
	public void CreateOrderedCountriesList(){
		// The list is not cleared first; Awake calls this once after filling the dictionary.
		foreach (KeyValuePair<string, Country> cur in dicoCountries)
		{
			listCountries.Add(cur.Value);
		}
		
		listCountries.Sort(new CountryComparer());
	}
	
	void Awake ()
	{		
		if (manager == null) {
			manager = this;
			DontDestroyOnLoad(gameObject);
			
			XmlDocument countriesXmlDoc = new XmlDocument();
			countriesXmlDoc.LoadXml(countriesXML.text);
			
			foreach (XmlNode nodeCountry in countriesXmlDoc.FirstChild.ChildNodes) {
				// Each child node needs a jo attribute, and a missing one throws here.
				if(nodeCountry.Attributes["jo"].Value.Equals("0")){
					continue;
				}
				
				string name = string.Empty;
			
				switch(LANG.manager.lang) {
				case LANG.LANGUAGE.FR: name = nodeCountry.Attributes["fr"].Value.Replace('?', 'c'); break;
				default: name = nodeCountry.Attributes["en"].Value; break;
				}
				// Add throws on a duplicate code; x and y are shifted down by one, so x=3 becomes
				// 2.
				dicoCountries.Add(nodeCountry.Attributes["code"].Value, new Country(name, nodeCountry.Attributes["code"].Value, int.Parse(nodeCountry.Attributes["x"].Value)-1, int.Parse(nodeCountry.Attributes["y"].Value)-1));
			}
			
			CreateOrderedCountriesList();
			
			Debug.Log("nCountries JO = " + dicoCountries.Count);
		} else {
			// A later copy destroys itself, so only the first instance and its data survive scene
			// loads.
			Destroy (gameObject);
		}		
	}
};
