/*
 * On start, sets the sibling SpriteText to the LANG.manager text for textID, if both exist, then
 * removes itself.
 */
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
			sptText.Text = LANG.manager.TEXT(textID);
		}
		Destroy(this);
	}
	

}
