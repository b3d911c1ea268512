/*
 * Keeps a list of numbered setups, each a dictionary of named float variables with min, max and
 * value, and moves them between XML files, bundled default text and the fields of this component.
 * InitSetups builds nSetups empty setups, writes the default XML to a setup's file when
 * forceDefaultFile is set or the file is absent, and then calls LoadSetup for it. LoadSetup
 * refills a setup's dictionary from that default text or from the file, and SaveSetup writes it
 * back. AffectVariables copies one setup's values by reflection onto public fields whose names
 * match the variable names.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;

public class EventVariables : MonoBehaviour
{
	/// <summary>
	/// Set to the first instance on which awake is called; later instances leave it unchanged.
	/// </summary>
	public static EventVariables manager;
	/// <summary>
	/// While true, LoadSetup reads the bundled default text instead of the per-setup file, and
	/// InitSetups overwrites every setup file with that default.
	/// </summary>
	public static bool forceDefaultFile = true;

	public string eventName;
	public int nSetups;
	public TextAsset setupXMLdefault_SAMSUNG_GT_I9100;
	public TextAsset setupXMLdefault;
	public GUIStyle guiStyleAreas;
	public GUIStyle guiStyleTextes;
	public GUIStyle guiStyleRedText;
	public GUISkin guiSkinScrollView;

	private int indexCurrSetup;
	private int indexCopySetup;
	private bool showSetup;
	private Vector2 scrollViewPosition = Vector2.zero;
	
	//-----------------
	
	public List<Setup> listSetups = new List<Setup>();
	
	[System.Serializable]
	public class Setup {
		public bool setupNotSavedYet;
		/// <summary>
		/// Keyed by variable name, which is also the XML element name and the field name
		/// AffectVariables looks for.
		/// </summary>
		public Dictionary<string, Variable> dicoVariables = new Dictionary<string, Variable>();
	}

	public class Variable {
		public string name;
		public float value;
		public float min;
		public float max;

		public Variable(string name, float min, float max, float value) {
			this.name = name;
			this.min = min;
			this.max = max;
			this.value = value;
		}
	}
	
	//-----------------
	
	internal void awake()
	{
		if (!manager)
			manager = this;
	}

	public bool isDisplayingSetup {
		get {
			return showSetup;
		}
	}
	
	internal void AffectVariables(int indexSetup)
	{
		indexCurrSetup = indexSetup;
		// DeclaredOnly limits the search to members declared on the runtime type itself, so
		// members inherited from a base type are not matched.
		MemberInfo[] listVariables = this.GetType().GetMembers(BindingFlags.DeclaredOnly
				| BindingFlags.Instance | BindingFlags.Public);
			foreach(var info in listVariables)
			{
				Variable variable;
				// Only members whose name is a key of the chosen setup are written, and the float
				// value is passed boxed to the field setter.
				if (listSetups.Count > 0 && listSetups[indexSetup].dicoVariables.TryGetValue(info.Name, out variable))
				{
					this.GetType().InvokeMember(variable.name,
						BindingFlags.SetField | BindingFlags.DeclaredOnly | BindingFlags.Instance
						| BindingFlags.Public | BindingFlags.NonPublic,
						null,
						this,
						new object[]{variable.value});
				}
			}
	}
	
	//-----------------
	
	internal void SaveSetup(int indexSetup)
	{
		XmlWriterSettings settings = new XmlWriterSettings();
        settings.Encoding = System.Text.Encoding.ASCII;
        settings.OmitXmlDeclaration = true;
        settings.Indent = true;
        settings.IndentChars = "    ";
		// The file has one root element carrying the event name and one child element per
		// variable, named after it, with min, max and value attributes.
		using (XmlWriter writer = XmlWriter.Create(SetupFileName(indexSetup), settings)) {

			writer.WriteStartElement("EVENTVARIABLES");
			writer.WriteAttributeString("name", this.eventName);
			foreach (KeyValuePair<string, Variable> pair in listSetups[indexSetup].dicoVariables) {
				writer.WriteStartElement(pair.Value.name);
				// Invariant culture keeps the decimal point as '.', so 0.5 is written as "0.5" on
				// any device locale, matching the parse in LoadSetup.
				writer.WriteAttributeString("min", pair.Value.min.ToString(System.Globalization.CultureInfo.InvariantCulture));
				writer.WriteAttributeString("max", pair.Value.max.ToString(System.Globalization.CultureInfo.InvariantCulture));
				writer.WriteAttributeString("value", pair.Value.value.ToString(System.Globalization.CultureInfo.InvariantCulture));
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
			
			writer.Flush();
		}
		listSetups[indexSetup].setupNotSavedYet = false;
	}
	
	internal void LoadSetup(int indexSetup)
	{
		XmlDocument xmldoc = new XmlDocument();
		// With no resolver, no external resources are fetched while parsing.
		xmldoc.XmlResolver = null;
		if (forceDefaultFile) {
			// The device-specific default is used only when the upper-cased model string contains
			// both tokens and that asset is assigned; otherwise the generic default is used.
			if ((SystemInfo.deviceModel.ToUpper().Contains("SAMSUNG")
			&& SystemInfo.deviceModel.ToUpper().Contains("GT-I9100"))
			&& setupXMLdefault_SAMSUNG_GT_I9100 != null) {
				xmldoc.LoadXml((setupXMLdefault_SAMSUNG_GT_I9100).text);
			} else {
				xmldoc.LoadXml((setupXMLdefault).text);
			}
		} else {
			xmldoc.Load(SetupFileName(indexSetup));
		}
		
		// Clearing first lets a reload replace the variables, since Add throws on a name already
		// present.
		listSetups[indexSetup].dicoVariables.Clear();
		
		// FirstChild is taken as the root element; files written by SaveSetup have no XML
		// declaration before it.
		XmlNode list = xmldoc.FirstChild;
		foreach(XmlNode nodeVar in list.ChildNodes) 
		{
			listSetups[indexSetup].dicoVariables.Add(nodeVar.Name, new Variable(nodeVar.Name, float.Parse(nodeVar.Attributes["min"].Value, System.Globalization.CultureInfo.InvariantCulture), float.Parse(nodeVar.Attributes["max"].Value, System.Globalization.CultureInfo.InvariantCulture), float.Parse(nodeVar.Attributes["value"].Value, System.Globalization.CultureInfo.InvariantCulture)));
		}
		
		listSetups[indexSetup].setupNotSavedYet = false;
	}
	
	private string SetupFileName(int indexSetup)
	{
		// Numbering is one-based: index 0 with eventName "Run" gives persistentDataPath +
		// "/Run_Setup_1.xml".
		return Application.persistentDataPath + "/" + this.eventName + "_Setup_" + (indexSetup + 1).ToString() + ".xml";
	}
	
	internal void InitSetups()
	{
		listSetups.Clear();
		for (int i = 0; i < nSetups; i++) {
			// The setup is added before LoadSetup(i), which indexes listSetups[i].
			listSetups.Add(new Setup());

			string filePath = SetupFileName(i);
			// When forced, any file saved earlier is replaced by the default text.
			if (forceDefaultFile || !System.IO.File.Exists(filePath)) {
				if ((SystemInfo.deviceModel.ToUpper().Contains("SAMSUNG")
				&& SystemInfo.deviceModel.ToUpper().Contains("GT-I9100"))
				&& setupXMLdefault_SAMSUNG_GT_I9100 != null) {
					System.IO.File.WriteAllText(filePath, setupXMLdefault_SAMSUNG_GT_I9100.text);
				} else {
					System.IO.File.WriteAllText(filePath, setupXMLdefault.text);
				}
			}
			
			LoadSetup(i);
		}
	}
}
