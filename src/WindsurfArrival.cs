/*
 * Spawns the arrival graphics under this object, turned 180° and scaled 3.3, and ends the race
 * when a collider whose name contains WINDSURF, in any case, enters its trigger.
 */
using UnityEngine;

public class WindsurfArrival : MonoBehaviour
{
    public void InstantiateGFX ()
    {
        GameObject go = Instantiate(MediaManager.manager.GetMedia("ARRIVAL")) as GameObject;
        go.transform.parent = transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localEulerAngles = new Vector3(0, 180, 0);
        go.transform.localScale = Vector3.one * 3.3f;
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.name.ToUpper().Contains("WINDSURF"))
        {
            Windsurf.manager.SurfHasCrossedArrival();
        }
    }
}
