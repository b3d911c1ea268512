using UnityEngine;

// Puts a GUI element at its own local x for landscape and for portrait screens.
public class XPositionGUIElement : MonoBehaviour
{
	public float xLandscape;
	public float xPortrait;
	
	ScreenOrientation screenOrientation;
	
	public void SetScreenOrientation(ScreenOrientation orientation)
	{
		screenOrientation = orientation;
	}
	
	public void Reposition()
	{
		Vector3 pos = transform.localPosition;
		
		switch (screenOrientation)
		{
			case ScreenOrientation.Portrait: case ScreenOrientation.PortraitUpsideDown:
				pos.x = xPortrait;
				break;
			
			default:
				pos.x = xLandscape;
				break;
		}
		
		transform.localPosition = pos;
	}
}
