using UnityEngine;
using System.Collections.Generic;

// The texts shown to the player, in the device's language.
// Resources/LANG.txt: one key a line, KEY<TAB>English<TAB>French ; "\n" in a text is a new line ;
// empty lines and lines starting with # are skipped.
public class LANG : MonoBehaviour
{
	public static LANG manager;
	
	public enum LANGUAGE { EN, FR, FRENCH = FR };
	public LANGUAGE lang;
	
	private Dictionary<string, string[]> dicoTexts = new Dictionary<string, string[]>();
	
	void Awake ()
	{
		if (manager == null) {
			manager = this;
			DontDestroyOnLoad(gameObject);
			
			lang = (Application.systemLanguage == SystemLanguage.French) ? LANGUAGE.FR : LANGUAGE.EN;
			LoadTexts();
		} else {
			Destroy (gameObject);
		}
	}
	
	void LoadTexts()
	{
		TextAsset textAsset = Resources.Load("LANG") as TextAsset;
		if (textAsset == null) {
			Debug.LogError("LANG: no Resources/LANG text file");
			return;
		}
		
		foreach (string line in textAsset.text.Split('\n')) {
			string l = line.TrimEnd('\r');
			if (l.Length == 0 || l.StartsWith("#"))
				continue;
			
			string[] columns = l.Split('\t');
			if (columns.Length < 3)
				continue;
			
			dicoTexts[columns[0]] = new string[] { columns[1].Replace("\\n", "\n"), columns[2].Replace("\\n", "\n") };
		}
	}
	
	public string TEXT(string key)
	{
		string[] texts;
		if (key == null || !dicoTexts.TryGetValue(key, out texts))
			return key;
		
		return texts[(int)lang];
	}
}
