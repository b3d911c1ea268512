/*
 * Stretches a full-screen texture over the GUI each frame, using the iPhone texture below 1024
 * pixels wide when it is set, and otherwise the iPad texture if that is set.
 */
using UnityEngine;

public class DisplayGUITexture : MonoBehaviour {
	
	public Texture2D waitTextureIPhone;
	public Texture2D waitTextureIPad;
	
	void OnGUI()
	{
		if(Screen.width < 1024 && waitTextureIPhone != null) {
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), waitTextureIPhone, ScaleMode.StretchToFill);
		} else if(waitTextureIPad != null) {
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), waitTextureIPad, ScaleMode.StretchToFill);
		}
	}	
}
