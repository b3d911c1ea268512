/*
 * Places the object once against an edge or corner of an orthographic GUI camera, then removes
 * this component. Half the view height is orthographicSize and half the width is that times
 * aspect, and the offsets move inward from the chosen edge.
 */
using UnityEngine;

public class PositionGUI : MonoBehaviour
{
	public enum SCREEN_REL_POS
	{
        bottomCenter,
        bottomRight,
        bottomLeft,
        topCenter,
        topRight,
        topLeft,
        middleCenter,
        middleRight,
        middleLeft,
	};

	public Camera cameraGUI;

	public SCREEN_REL_POS screenRelPos;
	public float offsetScreenX;
	public float offsetScreenY;
	public float offsetZ;

    void Start()
    {
        
        if (cameraGUI == null)
        {
            // Falls back to the object named CameraGUI when no camera was assigned.
            cameraGUI = GameObject.Find("CameraGUI").camera;
        }

        Vector3 pos = Vector3.zero;
        


        switch (screenRelPos)
        {
            case SCREEN_REL_POS.topLeft: case SCREEN_REL_POS.bottomLeft: case SCREEN_REL_POS.middleLeft:
                // e.g. size 5, aspect 1.5 and offset 1 give x = -6.5.
                pos.x = -cameraGUI.orthographicSize * cameraGUI.aspect + offsetScreenX;
                break;

            case SCREEN_REL_POS.topRight: case SCREEN_REL_POS.bottomRight: case SCREEN_REL_POS.middleRight:
                pos.x = cameraGUI.orthographicSize * cameraGUI.aspect - offsetScreenX;
                break;
        }

        // Middle rows and centre columns are left out of these switches, so that axis stays 0.
        switch (screenRelPos)
        {
            case SCREEN_REL_POS.topLeft: case SCREEN_REL_POS.topCenter: case SCREEN_REL_POS.topRight: 
                pos.y = cameraGUI.orthographicSize - offsetScreenY;
                break;

            case SCREEN_REL_POS.bottomLeft: case SCREEN_REL_POS.bottomCenter: case SCREEN_REL_POS.bottomRight: 
                pos.y = -cameraGUI.orthographicSize + offsetScreenY;
                break;
           
        }

        pos.z           = offsetZ;
        transform.localPosition = pos;

        Destroy(this);
        
    }
    
}
