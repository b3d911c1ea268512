/*
 * Forwards a buoy's wrong-way and right-way trigger events to the windsurf by message, switching
 * off every BoxCollider under the buoy so it stops reporting after its first event.
 */
using UnityEngine;

public class WindsurfBuoy : MonoBehaviour
{
    private void DisableTriggers()
    {
        BoxCollider[] cols = GetComponentsInChildren<BoxCollider>();
        foreach (BoxCollider col in cols)
        {
            col.enabled = false;
        }
    }

    public void EnteredWrongWayTrigger()
    {
        Debug.Log("EnteredWrongWayTrigger");
        DisableTriggers();
        Windsurf.manager.SendMessage("EnteredWrongWay");
    }

    public void EnteredRightWayTrigger()
    {
        Debug.Log("EnteredRightWayTrigger");
        Windsurf.manager.SendMessage("EnteredRightWay");
        DisableTriggers();
    }
}
