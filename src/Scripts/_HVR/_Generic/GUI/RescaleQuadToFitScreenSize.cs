/*
 * Scales a quad once to cover the view of the first orthographic camera found, then removes this
 * component. Height is twice orthographicSize, and width is the height times a ratio chosen from
 * the orientation given to SetScreenOrientation before Start.
 */
using UnityEngine;

public class RescaleQuadToFitScreenSize : MonoBehaviour
{
    ScreenOrientation screenOrientation;

    public void SetScreenOrientation(ScreenOrientation orientation)
    {
        screenOrientation = orientation;
    }

	void Start ()
    {
        Camera orthoCamera = null;
        for (int i = 0; i < Camera.allCameras.Length; i++)
            if (Camera.allCameras[i].isOrthoGraphic)
            {
                orthoCamera = Camera.allCameras[i];
                break;
            }

        // Stays 1 for orientations not listed; e.g. 1920x1080 gives 1.778 in landscape and 0.5625
        // in portrait.
        float ratio = 1;

        switch (screenOrientation)
        {
            case ScreenOrientation.LandscapeLeft:
                ratio = (float)Mathf.Max(Screen.width, Screen.height) / (float)Mathf.Min(Screen.width, Screen.height);
                break;

            case ScreenOrientation.Portrait:
                ratio = (float)Mathf.Min(Screen.width, Screen.height) / (float)Mathf.Max(Screen.width, Screen.height);
                break;

            case ScreenOrientation.Unknown:
                ratio = (float)Mathf.Max(Screen.width, Screen.height) / (float)Mathf.Min(Screen.width, Screen.height);
                break;
        }


        transform.localScale = new Vector3(orthoCamera.orthographicSize * ratio * 2, orthoCamera.orthographicSize * 2, 1);

        // Only this component is destroyed, so later SetScreenOrientation calls do not rescale the
        // quad.
        Destroy(this);
    }
}
