using UnityEngine;

public class SetLabelText : MonoBehaviour 
{
	public string textID;

	// Use this for initialization
	void Start () 
	{
		SpriteText sptText = GetComponent<SpriteText>();
		if (sptText && LANG.manager)
		{
			string text = LANG.manager.TEXT(textID);
			sptText.Text = text;
		}
		Destroy(this);
	}
	

}
