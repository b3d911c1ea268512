/*
 * Labels itself with its one-based index. While a single touch moves or rests over its collider,
 * as seen from the GUI camera, it messages PatternManager every frame.
 */
using UnityEngine;

public class PatternPoint : MonoBehaviour
{
	public Camera cameraGUI;
	public SpriteText sprTxt;
	public int index;
	
	void Start()
	{
		sprTxt.Text = (index+1).ToString();
	}
	
	void Update()
	{
		if (Input.touchCount == 1)
		{
			if (Input.touches[0].phase == TouchPhase.Moved || Input.touches[0].phase == TouchPhase.Stationary)
			{
				// send touch to PatternManager
				Ray ray = cameraGUI.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
				if (collider.Raycast (ray, out hit, Mathf.Infinity))
				{
					PatternManager.manager.SendMessage("PointHasBeenTouched",this);
				}
				
			}
		}
	}
}
