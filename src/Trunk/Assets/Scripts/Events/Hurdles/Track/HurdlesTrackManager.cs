/*
 * Builds the hurdles track graphics from media prefabs, sized to a length derived from
 * HurdlesVariables. Camera rails and fence flags are then recycled ahead of the main camera as it
 * moves along +x. CreateTrack destroys every piece from a previous build before rebuilding, so
 * Init and InstantiateGFX can both call it. The public trackArrival transform is placed 0.25 past
 * the arrival graphic.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class HurdlesTrackManager : MonoBehaviour
{
    public Transform trackArrival;

    GameObject trackStartGFX;
    GameObject trackArrivalGFX;

    List<GameObject> listTrackMiddlesGFX = new List<GameObject>();
    List<GameObject> listRailsCameraGFX = new List<GameObject>();
    List<GameObject> listFenceFlagsGFX = new List<GameObject>();

    #region Init
    void CreateTrack()
    {
        GameObject.Destroy(trackStartGFX);
        GameObject.Destroy(trackArrivalGFX);
        foreach(GameObject go in listTrackMiddlesGFX)
        {
            GameObject.Destroy(go);
        }
        this.listTrackMiddlesGFX.Clear();
        foreach (GameObject go in listRailsCameraGFX)
        {
            GameObject.Destroy(go);
        }
        this.listRailsCameraGFX.Clear();
        foreach (GameObject go in listFenceFlagsGFX)
        {
            GameObject.Destroy(go);
        }
        this.listFenceFlagsGFX.Clear();

        this.trackStartGFX = Instantiate(MediaManager.manager.GetMedia("TRACK_START")) as GameObject;
        this.trackArrivalGFX = Instantiate(MediaManager.manager.GetMedia("TRACK_ARRIVAL")) as GameObject;

        trackArrivalGFX.transform.position = Vector3.right * this.trackLength;
        trackArrival.position = trackArrivalGFX.transform.position + Vector3.right*0.25f;

        // The loop runs once per whole metre of (int)trackLength. For example, with a length of
        // 101.5 one middle piece is spawned at x=0 and stretched to 96 in x, and five
        // almost-arrival pieces sit at x=96 to 100. The list gets one entry per index, null where
        // nothing was spawned.
        for(int i=0;i < (int)trackLength; i++)
        {
            GameObject go = null;
            if(i<(int)trackLength-5)
            {
                if (i == 0)
                {
                    go = Instantiate(MediaManager.manager.GetMedia("TRACK_MIDDLE")) as GameObject;
                    go.transform.localScale = new Vector3((int)trackLength-5, go.transform.localScale.y, go.transform.localScale.z);
                }   
            }
            else
            {
                go = Instantiate(MediaManager.manager.GetMedia("TRACK_ALMOST_ARRIVAL")) as GameObject;
            }

            if (go != null)
            {
                go.transform.position = Vector3.right * i;
            }
            listTrackMiddlesGFX.Add(go);

            // A rail is placed every 4 metres, up to 6 rails, so they span 24. Update moves a rail
            // forward by exactly that span.
            if(i%4 == 0 && listRailsCameraGFX.Count < 6)
            {
                GameObject railGO = Instantiate(MediaManager.manager.GetMedia("RAIL_CAMERA")) as GameObject;
                railGO.transform.position = railGO.transform.position + Vector3.right*i;
                listRailsCameraGFX.Add(railGO);
            }

            // A flag is placed every 10 metres, up to 3 flags, so they span 30. This matches the
            // 30 step in Update.
            if (i % 10 == 0 && listFenceFlagsGFX.Count < 3)
            {
                GameObject fenceFlagGO = Instantiate(MediaManager.manager.GetMedia("FENCE_FLAG")) as GameObject;
                fenceFlagGO.transform.position = fenceFlagGO.transform.position + Vector3.right*i;
                listFenceFlagsGFX.Add(fenceFlagGO);
            }

        }
        
    }


    public void Init()
    {
        this.CreateTrack();
    }

    public void InstantiateGFX()
    {
        this.CreateTrack();
        GameObject.Instantiate(MediaManager.manager.GetMedia("GRASS"));
    }
    #endregion

    #region Life
    void Update()
    {
        foreach (GameObject go in listFenceFlagsGFX)
        {
            // A flag more than 18 behind the camera jumps forward by the full span of three flags,
            // keeping the spacing of 10.
            if (Camera.main.transform.position.x - go.transform.position.x > 18)
            {
                go.transform.position = go.transform.position + Vector3.right * 30;
            }
        }

        foreach (GameObject go in listRailsCameraGFX)
        {
            if (Camera.main.transform.position.x - go.transform.position.x > 14)
            {
                // A rail more than 14 behind the camera jumps 24 ahead, the span of six rails
                // spaced 4 apart.
                go.transform.position = go.transform.position + Vector3.right * 4*6;
            }
        }
    }
    #endregion

    #region Accessor
    /// <summary>
    /// Uses the same formula as HurdlesOpponent.trackLength, so the arrival graphic and the
    /// opponent's end clamp line up.
    /// </summary>
    public float trackLength {
        get {
            return HurdlesVariables.manager.offsetXPosHurdles + (int)(HurdlesVariables.manager.nHurdles-1) * HurdlesVariables.manager.spaceBetweenHurdles + HurdlesVariables.manager.spaceBetweenLastHurdleAndArrival;
        }
    }
    #endregion
}
