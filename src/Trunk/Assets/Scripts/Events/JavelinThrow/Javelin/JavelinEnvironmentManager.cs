/*
 * Lays out a row of nElementsToDisplay recycled environment elements centred on the animation
 * camera and keeps the row endless. Each frame, when the camera (cameraAnimGO, or the main camera
 * if there is none) is more than four element widths past the first element, that element jumps to
 * the far end and moves to the back of the list. The static manager keeps the first instance to
 * wake.
 */
using UnityEngine;
using System.Collections.Generic;

public class JavelinEnvironmentManager : MonoBehaviour
{
    #region Singleton
    public static JavelinEnvironmentManager manager;
    #endregion


    public float elementWidth;
    public int nElementsToDisplay;

    #region Inits
    void Awake()
    {
        if (!manager)
        {
            manager = this;
        }
    }

    GameObject fencesFlagsGO;
    Vector3 fencesFlagsInitPos;    

    List<GameObject> listElements = new List<GameObject>();

    public void Init()
    {
        listElements.Clear();

        // Centres the row on the camera. For example, camera x 0, 5 elements and width 10 put the
        // elements at -20, -10, 0, 10 and 20.
        float deltaPosX = AthleticEvent.manager.cameraAnimGO.transform.position.x - (nElementsToDisplay-1)*(elementWidth/2);
        for (int i = 0; i < nElementsToDisplay; i++)
        {
            GameObject go = ObjectRecyclerManagement.manager.NextFree("ENVIRONMENT_ELEMENT");
            if (listElements.Count == 0)
            {
                go.transform.position = new Vector3(deltaPosX + i * elementWidth, go.transform.position.y, go.transform.position.z);
            }
            else
            {
                // Each later element is chained along the previous element's right axis, so the
                // row follows its rotation.
                go.transform.position = listElements[listElements.Count-1].transform.position + listElements[listElements.Count - 1].transform.right * elementWidth;
            }
            listElements.Add(go);
        }
    }    
    #endregion

    #region Managers
    
    void Update()
    {
        if (listElements.Count > 0)
        {
            if (AthleticEvent.manager.cameraAnimGO)
            {
                // At most one element is recycled per frame.
                if (AthleticEvent.manager.cameraAnimGO.transform.position.x - listElements[0].transform.position.x > 4 * elementWidth)
                {
                    // A jump of n·width puts the element one width past the last one; in the
                    // example, the element at -20 moves to 30.
                    listElements[0].transform.position = listElements[0].transform.position + nElementsToDisplay * elementWidth * listElements[0].transform.right;
                    listElements.Add(listElements[0]);
                    listElements.RemoveAt(0);
                }
            }
            else
            {
                if (Camera.main.transform.position.x - listElements[0].transform.position.x > 4 * elementWidth)
                {
                    listElements[0].transform.position = listElements[0].transform.position + nElementsToDisplay * elementWidth * listElements[0].transform.right;
                    listElements.Add(listElements[0]);
                    listElements.RemoveAt(0);
                }
            }
        }
    }
    #endregion
}
